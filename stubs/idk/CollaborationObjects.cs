// Stand-in for the AquaLogic portal's remote API (Plumtree.Remote.PRC.Collaboration, idk.dll): the collaboration server's documents, task lists, tasks and discussions, on the stand-in portal's database (schema collab) and document repository.
using System;
using System.Collections.Generic;
using System.IO;
using com.dalrilia.xpshared.config;
using Plumtree.Remote.PRC.Collaboration.Calendar;
using Plumtree.Remote.PRC.Collaboration.Project;
using Plumtree.Remote.PRC.Collaboration.Security;

namespace Plumtree.Remote.PRC.Collaboration.Document
{
	public interface IDocumentManager
	{
		IDocumentFolder GetTopLevelFolder(IProject project);
		IDocumentFolder GetDocumentFolder(int folderID);
		IDocumentFolderFilter CreateDocumentFolderFilter();
		IDocumentFolder[] QueryFolders(IDocumentFolder folder, IDocumentFolderFilter filter);
		IDocument GetDocument(int documentID);
		IDocumentFilter CreateDocumentFilter();
		IDocument[] QueryDocuments(IDocumentFolder folder, IDocumentFilter filter);
	}

	public interface IDocumentFolderFilter { }

	public interface IDocumentFilter { }

	public interface IDocumentFolder : IProjectObject
	{
		string DetailsURL { get; }
	}

	public interface IDocument : IProjectObject
	{
		string Author { get; }
		string ContentURL { get; }
		Stream GetContentAsInputStream();
	}

	internal class CollabFolder : ProjectObject, IDocumentFolder
	{
		internal CollabFolder(CollaborationFactory factory, Dictionary<string, object> row) : base(factory, row, FunctionalAreas.MyPlaceDocManDotFolder) { }

		public string DetailsURL { get { return Factory.Url + "do/document/summary?folderID=" + ID; } }
	}

	internal class CollabDocument : ProjectObject, IDocument
	{
		internal CollabDocument(CollaborationFactory factory, Dictionary<string, object> row) : base(factory, row, FunctionalAreas.MyPlaceDocManDotDocument) { }

		public string Author { get { return (string)Row["author"]; } }
		public string ContentURL { get { return Factory.Url + "docman/download/" + ID + "/0/0/0/" + Name; } }

		// the file at the document's location in the document repository (<install folder>/ptdr/documents/PTCollab/Active);
		// a shortcut (imagefileid > 0) has the file of the document it points to
		public Stream GetContentAsInputStream()
		{
			int target = Convert.ToInt32(Row["imagefileid"]);
			if (target > 0)
				return Factory.GetDocument(target).GetContentAsInputStream();
			string repository = Path.Combine(Path.GetDirectoryName(ConfigPathResolver.GetProductPath("dr")), "documents", "PTCollab", "Active");
			return File.OpenRead(Path.Combine(repository, (string)Row["location"]));
		}
	}
}

namespace Plumtree.Remote.PRC.Collaboration.Calendar
{
	public interface ICalendarItem
	{
		DateTime StartTime { get; }
		DateTime EndTime { get; }
	}
}

namespace Plumtree.Remote.PRC.Collaboration.Tasklist
{
	public interface ITaskListManager
	{
		ITaskList GetTaskList(int taskListID);
		ITaskListFilter CreateTaskListFilter();
		ITaskList[] QueryTaskLists(IProject project, ITaskListFilter filter);
		ITaskFilter CreateTaskFilter();
		ITask[] QueryTasks(ITaskList taskList, ITaskFilter filter);
	}

	public enum TaskListCompletionFilterTypes { All }

	public enum TaskCompletionFilterTypes { FilterIgnored }

	public enum TaskListAttributes { Name }

	public enum TaskAttributes { Name }

	// cscalendaritems.risk
	public enum TaskRisks { None = 0, Moderate = 1, High = 2 }

	public class TaskListQueryOrder : QueryOrder
	{
		public TaskListQueryOrder(TaskListAttributes attribute, bool ascending) : base(attribute, ascending) { }
	}

	public class TaskQueryOrder : QueryOrder
	{
		public TaskQueryOrder(TaskAttributes attribute, bool ascending) : base(attribute, ascending) { }
	}

	// completion: all the task lists or tasks; MaximumResults 0: all
	public interface ITaskListFilter
	{
		TaskListCompletionFilterTypes CompletionType { get; set; }
		int MaximumResults { get; set; }
		bool RestoreSecurity { get; set; }
		TaskListQueryOrder[] QueryOrders { get; set; }
	}

	public interface ITaskFilter
	{
		TaskCompletionFilterTypes CompletionType { get; set; }
		int MaximumResults { get; set; }
		bool RestoreSecurity { get; set; }
		TaskQueryOrder[] QueryOrders { get; set; }
	}

	public interface ITaskList : IProjectObject { }

	public interface ITask : ICollaborationObject, ICalendarItem
	{
		ITaskList ContainingTaskList { get; }
		TaskRisks Risk { get; }
		int[] GetAssignedUserIDs();
	}

	internal class TaskListFilter : CollabFilter, ITaskListFilter
	{
		public TaskListCompletionFilterTypes CompletionType { get; set; }
		public TaskListQueryOrder[] QueryOrders { get; set; }
	}

	internal class TaskFilter : CollabFilter, ITaskFilter
	{
		public TaskCompletionFilterTypes CompletionType { get; set; }
		public TaskQueryOrder[] QueryOrders { get; set; }
	}

	internal class CollabTaskList : ProjectObject, ITaskList
	{
		internal CollabTaskList(CollaborationFactory factory, Dictionary<string, object> row) : base(factory, row, FunctionalAreas.TaskMgtDotTaskList) { }
	}

	internal class CollabTask : CollabObject, ITask
	{
		internal CollabTask(CollaborationFactory factory, Dictionary<string, object> row, ITaskList taskList) : base(factory, row) { ContainingTaskList = taskList; }

		public ITaskList ContainingTaskList { get; }
		public TaskRisks Risk { get { return (TaskRisks)Convert.ToInt32(Row["risk"]); } }
		public DateTime StartTime { get { return Date("startdate"); } }
		public DateTime EndTime { get { return Date("enddate"); } }
		public int[] GetAssignedUserIDs() { return Db.Ints("SELECT userid FROM collab.cstaskassignment WHERE taskid = @p0", ID); }
	}
}

namespace Plumtree.Remote.PRC.Collaboration.Discussion
{
	public interface IDiscussionManager
	{
		IDiscussion GetDiscussion(int discussionID);
		IDiscussionFilter CreateDiscussionFilter();
		IDiscussion[] QueryDiscussions(IProject project, IDiscussionFilter filter);
		IDiscussionMessageFilter CreateDiscussionMessageFilter();
		IDiscussionMessage[] QueryDiscussionMessages(IDiscussion discussion, IDiscussionMessageFilter filter);
	}

	public interface IDiscussionFilter { }

	public interface IDiscussionMessageFilter { }

	public interface IDiscussion : IProjectObject
	{
		int[] GetModeratorIDs();
	}

	public interface IDiscussionMessage : ICollaborationObject
	{
		string Subject { get; }
		string Body { get; }
		bool Approved { get; }
	}

	internal class CollabDiscussion : ProjectObject, IDiscussion
	{
		internal CollabDiscussion(CollaborationFactory factory, Dictionary<string, object> row) : base(factory, row, FunctionalAreas.ConferenceDotThread) { }

		public int[] GetModeratorIDs() { return Db.Ints("SELECT userid FROM collab.csdiscussionmoderators WHERE discussionid = @p0", ID); }
	}

	internal class CollabMessage : CollabObject, IDiscussionMessage
	{
		internal CollabMessage(CollaborationFactory factory, Dictionary<string, object> row) : base(factory, row) { }

		public string Subject { get { return Name; } }
		public string Body { get { return (string)Row["body1"] + Row["body2"] + Row["body3"]; } }
		public bool Approved { get { return Convert.ToInt32(Row["approved"]) == 1; } }
	}
}
