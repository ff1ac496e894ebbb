// Stand-in for the AquaLogic portal's remote API (Plumtree.Remote.PRC.Collaboration, idk.dll): the collaboration server's projects, roles and their security, on the stand-in portal's database (schema collab).
using System;
using System.Collections.Generic;
using Plumtree.Remote.PRC.Collaboration.Discussion;
using Plumtree.Remote.PRC.Collaboration.Document;
using Plumtree.Remote.PRC.Collaboration.Project;
using Plumtree.Remote.PRC.Collaboration.Security;
using Plumtree.Remote.PRC.Collaboration.Tasklist;

namespace Plumtree.Remote.PRC.Collaboration
{
	public interface ICollaborationFactory
	{
		IProjectManager GetProjectManager();
		ITaskListManager GetTaskListManager();
		IDiscussionManager GetDiscussionManager();
		Document.IDocumentManager GetDocumentManager();
	}

	public class CollaborationException : Exception
	{
		public CollaborationException(string message) : base(message) { }
	}

	// what the collaboration objects have in common
	public interface ICollaborationObject
	{
		int ID { get; }
		string Name { get; }
		string Description { get; }
		DateTime CreatedDate { get; }
		bool HasCreatedDate();
		DateTime LastModifiedDate { get; }
		bool HasLastModifiedDate();
		int OwnerUserID { get; }
	}

	// an object of a project with its own role access levels
	public interface IProjectObject : ICollaborationObject
	{
		IProject ContainingProject { get; }
		bool DefaultSecurity { get; }
		AccessLevels GetAccessLevel(RoleTypes roleType);
	}

	// a row of a collaboration table
	internal class CollabObject : ICollaborationObject
	{
		internal readonly CollaborationFactory Factory;
		internal readonly Dictionary<string, object> Row;

		internal CollabObject(CollaborationFactory factory, Dictionary<string, object> row)
		{
			Factory = factory;
			Row = row;
		}

		internal DateTime Date(string column) { return Row[column] is DateTime date ? date : DateTime.MinValue; }

		public int ID { get { return (int)Row["objectid"]; } }
		public string Name { get { return (string)Row["name"]; } }
		public string Description { get { return (string)Row["description"]; } }
		public DateTime CreatedDate { get { return Date("created"); } }
		public bool HasCreatedDate() { return Row["created"] != null; }
		public DateTime LastModifiedDate { get { return Date("modified"); } }
		public bool HasLastModifiedDate() { return Row["modified"] != null; }
		public int OwnerUserID { get { return Convert.ToInt32(Row["ownerid"]); } }
	}

	internal class ProjectObject : CollabObject, IProjectObject
	{
		private readonly FunctionalAreas _area;

		internal ProjectObject(CollaborationFactory factory, Dictionary<string, object> row, FunctionalAreas area) : base(factory, row) { _area = area; }

		private int ProjectID { get { return (int)Row["projectid"]; } }

		public IProject ContainingProject { get { return Factory.GetProject(ProjectID); } }

		// isdefault 1: the object inherits its container's security
		public bool DefaultSecurity
		{
			get { return 1.Equals(Db.Value("SELECT isdefault FROM collab." + Access.Table(_area) + " WHERE objectid = @p0", ID)); }
		}

		public AccessLevels GetAccessLevel(RoleTypes roleType) { return Access.Level(_area, ID, CollabRole.RoleID(ProjectID, roleType)); }
	}

	internal class CollabFilter : IProjectFilter, IDocumentFolderFilter, IDocumentFilter, IDiscussionFilter, IDiscussionMessageFilter
	{
		public int MaximumResults { get; set; }
		public bool RestoreSecurity { get; set; }
	}

	// the managers of projects, task lists, discussions and documents
	internal class CollaborationFactory : ICollaborationFactory, IProjectManager, ITaskListManager, IDiscussionManager, Document.IDocumentManager
	{
		internal readonly string Url;

		internal CollaborationFactory(string url) { Url = url; }

		public IProjectManager GetProjectManager() { return this; }
		public ITaskListManager GetTaskListManager() { return this; }
		public IDiscussionManager GetDiscussionManager() { return this; }
		public Document.IDocumentManager GetDocumentManager() { return this; }

		private static T[] Query<T>(Func<Dictionary<string, object>, T> make, string sql, params object[] args)
		{
			return Db.Rows(sql, args).ConvertAll(row => make(row)).ToArray();
		}

		private static T First<T>(T[] found) where T : class { return found.Length == 0 ? null : found[0]; }

		private T Get<T>(Func<Dictionary<string, object>, T> make, string table, int id) where T : class
		{
			return First(Query(make, "SELECT * FROM collab." + table + " WHERE objectid = @p0", id));
		}

		// ORDER BY the orders (else by id) and LIMIT maximum (0: all)
		private static string OrderAndLimit(QueryOrder[] orders, int maximum)
		{
			string sql = orders == null || orders.Length == 0 ? "objectid" : string.Join(", ", Array.ConvertAll(orders, order => order.Sql));
			return " ORDER BY " + sql + (maximum > 0 ? " LIMIT " + maximum : "");
		}

		public IProject GetProject(int projectID) { return Get(row => new CollabProject(this, row), "csprojects", projectID); }
		public IProjectFilter CreateProjectFilter() { return new CollabFilter(); }

		public IProject[] QueryProjects(IProjectFilter filter)
		{
			return Query(row => new CollabProject(this, row), "SELECT * FROM collab.csprojects" + OrderAndLimit(null, filter.MaximumResults));
		}

		public ITaskList GetTaskList(int taskListID) { return Get(row => new CollabTaskList(this, row), "csschedules", taskListID); }
		public ITaskListFilter CreateTaskListFilter() { return new TaskListFilter(); }

		public ITaskList[] QueryTaskLists(IProject project, ITaskListFilter filter)
		{
			return Query(row => new CollabTaskList(this, row), "SELECT * FROM collab.csschedules WHERE projectid = @p0"
				+ OrderAndLimit(filter.QueryOrders, filter.MaximumResults), project.ID);
		}

		public ITaskFilter CreateTaskFilter() { return new TaskFilter(); }

		// the tasks are those in the task list's history
		public ITask[] QueryTasks(ITaskList taskList, ITaskFilter filter)
		{
			return Query(row => new CollabTask(this, row, taskList), "SELECT * FROM collab.cscalendaritems WHERE tid = 2 AND objectid IN "
				+ "(SELECT taskid FROM collab.cstasklisthistory WHERE tasklistid = @p0)" + OrderAndLimit(filter.QueryOrders, filter.MaximumResults), taskList.ID);
		}

		public IDiscussion GetDiscussion(int discussionID) { return Get(row => new CollabDiscussion(this, row), "csforum", discussionID); }
		public IDiscussionFilter CreateDiscussionFilter() { return new CollabFilter(); }

		public IDiscussion[] QueryDiscussions(IProject project, IDiscussionFilter filter)
		{
			return Query(row => new CollabDiscussion(this, row), "SELECT * FROM collab.csforum WHERE projectid = @p0 ORDER BY objectid", project.ID);
		}

		public IDiscussionMessageFilter CreateDiscussionMessageFilter() { return new CollabFilter(); }

		public IDiscussionMessage[] QueryDiscussionMessages(IDiscussion discussion, IDiscussionMessageFilter filter)
		{
			return Query(row => new CollabMessage(this, row), "SELECT * FROM collab.csforummessage WHERE forumid = @p0 AND tid = 2 ORDER BY objectid", discussion.ID);
		}

		// the project's folder without a parent
		public IDocumentFolder GetTopLevelFolder(IProject project)
		{
			return First(Query(row => new CollabFolder(this, row), "SELECT * FROM collab.csfolders WHERE projectid = @p0 AND parentid = 0", project.ID));
		}

		public IDocumentFolder GetDocumentFolder(int folderID) { return Get(row => new CollabFolder(this, row), "csfolders", folderID); }
		public IDocumentFolderFilter CreateDocumentFolderFilter() { return new CollabFilter(); }

		public IDocumentFolder[] QueryFolders(IDocumentFolder folder, IDocumentFolderFilter filter)
		{
			return Query(row => new CollabFolder(this, row), "SELECT * FROM collab.csfolders WHERE parentid = @p0 ORDER BY name", folder.ID);
		}

		public IDocument GetDocument(int documentID) { return First(Query(row => new CollabDocument(this, row), "SELECT * FROM collab.csfiles WHERE objectid = @p0 AND tid = 2", documentID)); }
		public IDocumentFilter CreateDocumentFilter() { return new CollabFilter(); }

		public IDocument[] QueryDocuments(IDocumentFolder folder, IDocumentFilter filter)
		{
			return Query(row => new CollabDocument(this, row), "SELECT * FROM collab.csfiles WHERE parentid = @p0 AND tid = 2 ORDER BY name", folder.ID);
		}
	}

	// an ORDER BY term: the attribute's column
	public abstract class QueryOrder
	{
		internal readonly string Sql;

		internal QueryOrder(Enum attribute, bool ascending) { Sql = attribute.ToString().ToLowerInvariant() + (ascending ? "" : " DESC"); }
	}
}

namespace Plumtree.Remote.PRC.Collaboration.Security
{
	// role types: csroles.type
	public enum RoleTypes { ProjectLeader = 0, OwnerAdministratorTeam = 1, ContributorTeam = 2 }

	public enum MemberQueryTypes { User, Group }

	// collaboration access levels, in the order of the cs*security tables' accesslevel codes 0, 1, 3, 7, 15
	public enum AccessLevels { NONE = 0, READ = 1, WRITE = 2, EDIT = 3, ADMIN = 4 }

	public enum FunctionalAreas
	{
		ProjectDotElement = 100, ConferenceDotThread = 200, TaskMgtDotTaskList = 300, MyPlaceDocManDotDocument = 400,
		MyPlaceDocManDotFolder = 500, CalendarDotEvent = 600
	}

	public interface IRole
	{
		int ID { get; }
		IProject BelongingProject { get; }
		int[] GetMemberIDs(MemberQueryTypes memberType);
		AccessLevels GetAccessLevel(FunctionalAreas area);
	}

	internal static class Access
	{
		internal static string Table(FunctionalAreas area)
		{
			switch (area)
			{
				case FunctionalAreas.ProjectDotElement: return "csprojectsecurity";
				case FunctionalAreas.ConferenceDotThread: return "csforumsecurity";
				case FunctionalAreas.TaskMgtDotTaskList: return "csschedsecurity";
				case FunctionalAreas.MyPlaceDocManDotDocument: return "csfilesecurity";
				case FunctionalAreas.MyPlaceDocManDotFolder: return "csfoldersecurity";
				default: return "cscalitemsecurity";
			}
		}

		// the role's access level to the object; NONE without a row
		internal static AccessLevels Level(FunctionalAreas area, int objectID, int roleID)
		{
			return (AccessLevels)Array.IndexOf(new[] { 0, 1, 3, 7, 15 }, Convert.ToInt32(Db.Value("SELECT accesslevel FROM collab." + Table(area) + " WHERE objectid = @p0 AND roleid = @p1", objectID, roleID)));
		}
	}

	internal class CollabRole : IRole
	{
		private readonly IProject _project;

		internal CollabRole(IProject project, RoleTypes type)
		{
			_project = project;
			ID = RoleID(project.ID, type);
		}

		// a project's roles have the ids after the project's
		internal static int RoleID(int projectID, RoleTypes type) { return projectID + 1 + (int)type; }

		public int ID { get; }
		public IProject BelongingProject { get { return _project; } }

		// members: csrolemembership.ptgroupid, a group id or minus a user id
		public int[] GetMemberIDs(MemberQueryTypes memberType)
		{
			if (Db.Value("SELECT objectid FROM collab.csroles WHERE objectid = @p0", ID) == null)
				throw new CollaborationException("Project " + _project.ID + " has no role " + ID + ".");
			return Db.Ints("SELECT abs(ptgroupid) FROM collab.csrolemembership WHERE objectid = @p0 AND ptgroupid "
				+ (memberType == MemberQueryTypes.Group ? "> 0" : "< 0"), ID);
		}

		// the role's access level to the area in its project
		public AccessLevels GetAccessLevel(FunctionalAreas area) { return Access.Level(area, _project.ID, ID); }
	}
}

namespace Plumtree.Remote.PRC.Collaboration.Project
{
	public interface IProjectManager
	{
		IProject GetProject(int projectID);
		IProjectFilter CreateProjectFilter();
		IProject[] QueryProjects(IProjectFilter filter);
	}

	public interface IProjectFilter
	{
		int MaximumResults { get; set; }
	}

	// csprojects.status
	public enum ProjectStatus { NotStarted = 0, TwentyFivePercentCompleted = 1, FiftyPercentCompleted = 2, SeventyFivePercentCompleted = 3, Completed = 4 }

	public interface IProject : ICollaborationObject
	{
		DateTime StartDate { get; }
		bool HasStartDate();
		ProjectStatus Status { get; }
		string DetailsURL { get; }
		IRole GetRole(RoleTypes roleType);
	}

	internal class CollabProject : CollabObject, IProject
	{
		internal CollabProject(CollaborationFactory factory, Dictionary<string, object> row) : base(factory, row) { }

		public DateTime StartDate { get { return Date("startdate"); } }
		public bool HasStartDate() { return Row["startdate"] != null; }
		public ProjectStatus Status { get { return (ProjectStatus)Convert.ToInt32(Row["status"]); } }
		public string DetailsURL { get { return Factory.Url + "do/project/initialize?projID=" + ID; } }
		public IRole GetRole(RoleTypes roleType) { return new CollabRole(this, roleType); }
	}
}
