// Stand-in for the AquaLogic portal's remote API (Plumtree.Remote.PRC, idk.dll): the Knowledge Directory's folders, documents (cards) and their ACLs, on the stand-in portal's database.
using System.Collections.Generic;

namespace Plumtree.Remote.PRC
{
	// the portal's access levels (portal.ptobjectsecurity.accesslevel)
	public enum AccessLevel { READ = 1, SELECT = 3, EDIT = 7, ADMIN = 15 }

	public interface IDocumentFolderManager
	{
		IObjectQueryRow GetRootFolder();
		IObjectQuery GetSubFolders(int folderID);
	}

	public interface IDocumentManager
	{
		IDocumentQuery CreateQuery(int folderID);
		IACL QueryACL(int documentID);
	}

	public interface IDocumentQuery
	{
		void SetFilters(QueryFilter[] filters);
		IObjectQuery Execute();
	}

	public interface IACL
	{
		IACLEntry[] Entries();
	}

	public interface IACLEntry
	{
		ObjectClass GetPrincipalObjectClass();
		int GetPrincipalID();
		AccessLevel GetAccessLevel();
	}

	internal class KDDocumentFolderManager : IDocumentFolderManager
	{
		private const string Folders = "SELECT *, 17 AS classid FROM portal.ptfolders WHERE ";

		// the folder without a parent
		public IObjectQueryRow GetRootFolder() { return new ObjectQuery(Folders + "coalesce(parentfolderid, 0) = 0 ORDER BY objectid LIMIT 1").GetRow(0); }
		public IObjectQuery GetSubFolders(int folderID) { return new ObjectQuery(Folders + "parentfolderid = @p0 ORDER BY name", folderID); }
	}

	internal class KDDocumentManager : IDocumentManager
	{
		public IDocumentQuery CreateQuery(int folderID) { return new KDDocumentQuery(folderID); }

		public IACL QueryACL(int documentID)
		{
			return new ACL(Db.Rows("SELECT memberclassid, memberid, accesslevel FROM portal.ptobjectsecurity WHERE classid = 18 AND objectid = @p0", documentID));
		}
	}

	// the cards filed in a folder
	internal class KDDocumentQuery : IDocumentQuery
	{
		private readonly int _folderID;
		private QueryFilter[] _filters = new QueryFilter[0];

		internal KDDocumentQuery(int folderID) { _folderID = folderID; }

		public void SetFilters(QueryFilter[] filters) { _filters = filters; }

		public IObjectQuery Execute()
		{
			List<object> args = new List<object> { _folderID };
			string sql = "SELECT *, 18 AS classid FROM portal.ptcards WHERE objectid IN (SELECT cardid FROM portal.ptfoldercards WHERE folderid = @p0)"
				+ QueryFilter.Where(_filters, args) + " ORDER BY name";
			return new ObjectQuery(sql, args.ToArray());
		}
	}

	internal class ACL : IACL
	{
		private readonly List<Dictionary<string, object>> _rows;

		internal ACL(List<Dictionary<string, object>> rows) { _rows = rows; }

		public IACLEntry[] Entries() { return _rows.ConvertAll(row => (IACLEntry)new ACLEntry(row)).ToArray(); }
	}

	internal class ACLEntry : IACLEntry
	{
		private readonly Dictionary<string, object> _row;

		internal ACLEntry(Dictionary<string, object> row) { _row = row; }

		public ObjectClass GetPrincipalObjectClass() { return (ObjectClass)(int)_row["memberclassid"]; }
		public int GetPrincipalID() { return (int)_row["memberid"]; }
		public AccessLevel GetAccessLevel() { return (AccessLevel)(int)_row["accesslevel"]; }
	}
}
