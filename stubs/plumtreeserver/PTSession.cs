// Stand-in for the AquaLogic portal server's objects (PTSession and what it opens), read from the stand-in portal's database.
using System;
using System.Collections.Generic;
using com.dalrilia.openfoundation.util;
using com.dalrilia.openkernel.db;
using com.dalrilia.server.impl.directory;
using com.dalrilia.server.treeiterator;

namespace com.dalrilia.server.impl.core
{
	public class PTSession : IPTSession
	{
		internal static IOKDBResultSet Select(string sql) { return new PTCursor(sql).Open(-1); }

		// a wrong login fails with the portal's error code in the message: -2147204095 no such user, -2147204094 wrong password
		public void Connect(string userName, string password, object options)
		{
			IOKDBResultSet user = Select("SELECT password FROM ptusers WHERE loginname = '" + userName.Replace("'", "''") + "'");
			if (user.IsEmpty())
				throw new Exception("Invalid user name '" + userName + "' (error -2147204095).");
			if (user.GetRow(0).GetString(0) != password)
				throw new Exception("Invalid password for user '" + userName + "' (error -2147204094).");
		}

		public IPTCatalog GetCatalog() { return new PTCatalog(); }
		public PTBaseObjectManager GetUserGroups() { return new PTBaseObjectManager("ptusergroups", id => new PTUserGroup(id)); }
		public PTBaseObjectManager GetProperties() { return new PTBaseObjectManager("ptproperties", id => new PTProperty(id)); }
		public PTBaseObjectManager GetDataSources() { return new PTDataSourceManager(); }
		public InternalSession GetInternalSession() { return new InternalSession(); }
	}

	// the objects of one table
	public class PTBaseObjectManager
	{
		private readonly string m_table;
		private readonly Func<int, object> m_open;

		public PTBaseObjectManager(string table, Func<int, object> open) { m_table = table; m_open = open; }

		public object Open(int objectID, bool lockObject) { return m_open(objectID); }

		public IPTQueryResult Query(int propIDs, int sortProperty, int ascending, int skipRows, int maxRows, object[][] filters)
		{
			return new PTQueryResult(propIDs, m_table + " ORDER BY objectid", skipRows, maxRows);
		}
	}

	// the columns asked for by property id, from the rows of a FROM clause
	internal class PTQueryResult : IPTQueryResult
	{
		private static readonly int[] s_propIDs = { 1, 4, 8, 16, 32, 64, 128, 512, 32768 };
		private static readonly string[] s_columns = { "objectid", "ownerid", "islocalized", "name", "description", "created", "lastmodified", "language", "lastmodifiedby" };
		private readonly IOKDBResultSet m_rows;

		internal PTQueryResult(int propIDs, string from, int skipRows, int maxRows)
		{
			List<string> columns = new List<string>();
			for (int i = 0; i < s_propIDs.Length; i++)
				if ((propIDs & s_propIDs[i]) != 0)
					columns.Add(s_columns[i] + " AS p" + s_propIDs[i]);
			m_rows = new PTCursor("SELECT " + string.Join(", ", columns) + " FROM " + from).Open(maxRows, skipRows);
		}

		public int RowCount() { return m_rows.GetNumRows(); }
		public int ItemAsInt(int row, int propID) { return m_rows.GetRow(row).GetInt("p" + propID); }
		public string ItemAsString(int row, int propID) { return m_rows.GetRow(row).GetString("p" + propID); }
		public XPDateTime ItemAsXPDateTime(int row, int propID) { return m_rows.GetRow(row).GetDate("p" + propID); }
	}

	internal class PTCatalog : IPTCatalog
	{
		public IPTFolder OpenFolder(int folderID, bool lockObject)
		{
			IOKDBResultSet folder = PTSession.Select("SELECT name FROM ptfolders WHERE objectid = " + folderID);
			return folder.IsEmpty() ? null : new PTFolder(folderID, folder.GetRow(0).GetString(0));
		}

		public IPTCard OpenCard(int cardID, bool lockObject)
		{
			IOKDBResultSet card = PTSession.Select("SELECT * FROM ptcards WHERE objectid = " + cardID);
			return card.IsEmpty() ? null : new PTCard(cardID, card.GetRow(0));
		}
	}

	internal class PTFolder : IPTFolder
	{
		private readonly int m_id;
		private readonly string m_name;

		internal PTFolder(int id, string name) { m_id = id; m_name = name; }

		public string GetName() { return m_name; }

		public IPTQueryResult QuerySubfolders(int propIDs, int sortProperty, int ascending, int skipRows, int maxRows, object[][] filters)
		{
			return new PTQueryResult(propIDs, "ptfolders WHERE parentfolderid = " + m_id + " ORDER BY objectid", skipRows, maxRows);
		}

		// this folder, when it implements the interface named
		public object GetInterfaces(string interfaceName) { return GetType().GetInterface(interfaceName) != null ? this : null; }

		public IPTAccessList GetACL() { return new PTAccessList(17, m_id); }
	}

	internal class PTAccessList : IPTAccessList
	{
		private readonly List<PTAccessListEntry> m_entries = new List<PTAccessListEntry>();

		internal PTAccessList(int classID, int objectID)
		{
			IOKDBResultSet rows = PTSession.Select("SELECT memberclassid, memberid, accesslevel FROM ptobjectsecurity WHERE classid = " + classID
				+ " AND objectid = " + objectID + " ORDER BY memberclassid, memberid, accesslevel");
			for (int i = 0; i < rows.GetNumRows(); i++)
				m_entries.Add(new PTAccessListEntry(rows.GetRow(i)));
		}

		public IXPEnumerator GetEnumerator() { return new XPEnumerator(m_entries.GetEnumerator()); }

		public bool IsDifferent(IPTAccessList acl) { return string.Join(";", m_entries) != string.Join(";", ((PTAccessList)acl).m_entries); }
	}

	internal class PTAccessListEntry : IPTAccessListEntry
	{
		private readonly IOKDBRow m_row;

		internal PTAccessListEntry(IOKDBRow row) { m_row = row; }

		public int GetClassID() { return m_row.GetInt(0); }
		public int GetObjectID() { return m_row.GetInt(1); }
		public int GetAccessLevel() { return m_row.GetInt(2); }
		public override string ToString() { return GetClassID() + "/" + GetObjectID() + "/" + GetAccessLevel(); }
	}

	internal class PTCard : IPTCard
	{
		private readonly int m_id;
		private readonly IOKDBRow m_row;

		internal PTCard(int id, IOKDBRow row) { m_id = id; m_row = row; }

		public IXPPropertyBag GetDocumentLocation()
		{
			XPPropertyBag location = new XPPropertyBag();
			foreach (string name in new[] { "PTC_UNIQUE", "PTC_DOC_ID" })
				if (m_row.GetString(name) != null)
					location.Write(name, m_row.GetString(name));
			return location;
		}

		public IPTCardPropertyValues GetPropertyValues() { return new PTCardPropertyValues(m_id); }
		public int GetDataSourceID() { return m_row.GetInt("datasourceid"); }
		public string GetDocumentURL() { return m_row.GetString("url"); }
		public string GetCrawlerTag() { return m_row.GetString("crawlertag"); }
	}

	internal class PTCardPropertyValues : IPTCardPropertyValues
	{
		private readonly List<PTCardPropertyValue> m_values = new List<PTCardPropertyValue>();

		internal PTCardPropertyValues(int cardID)
		{
			IOKDBResultSet rows = PTSession.Select("SELECT v.propertyid, p.valuetype, v.value, v.overridevalue FROM ptcardproperties v"
				+ " LEFT JOIN ptproperties p ON p.objectid = v.propertyid WHERE v.cardid = " + cardID + " ORDER BY v.propertyid");
			for (int i = 0; i < rows.GetNumRows(); i++)
				m_values.Add(new PTCardPropertyValue(rows.GetRow(i)));
		}

		public object[] GetPropertyIDs() { return m_values.ConvertAll(value => (object)value.GetPropertyID()).ToArray(); }
		public IPTCardPropertyValue GetItem(int propertyID) { return m_values.Find(value => value.GetPropertyID() == propertyID); }
		public IXPEnumerator GetEnumerator() { return new XPEnumerator(m_values.GetEnumerator()); }
	}

	// a row (property id, value type, value, override value)
	internal class PTCardPropertyValue : IPTCardPropertyValue
	{
		private readonly IOKDBRow m_row;

		internal PTCardPropertyValue(IOKDBRow row) { m_row = row; }

		public int GetPropertyID() { return m_row.GetInt(0); }
		public int GetPropertyType() { return m_row.GetInt(1); }
		public string GetFieldValueAsString() { return m_row.GetString(2); }
		public int GetFieldValueAsInt() { return m_row.GetInt(2); }
		public float GetFieldValueAsFloat() { return m_row.GetFloat(2); }
		public XPDateTime GetFieldValueAsXPDateTime() { return m_row.GetDate(2); }
		public string GetOverrideValueAsString() { return m_row.GetString(3); }
		public object GetOverrideValueAsObject() { return m_row.GetColumn(3); }
	}

	internal class PTUserGroup : IPTUserGroup
	{
		private readonly int m_id;

		internal PTUserGroup(int id) { m_id = id; }

		// the users that are members of this group
		public IPTQueryResult QueryUsers()
		{
			return new PTQueryResult(1, "ptusers WHERE objectid IN (SELECT memberid FROM ptgroupmembership WHERE memberclassid = 1 AND groupid = "
				+ m_id + ") ORDER BY objectid", 0, -1);
		}

		// the groups that this group is a member of
		public IPTQueryResult QueryDirectParentGroups()
		{
			return new PTQueryResult(1, "ptusergroups WHERE objectid IN (SELECT groupid FROM ptgroupmembership WHERE memberclassid = 2 AND memberid = "
				+ m_id + ") ORDER BY objectid", 0, -1);
		}
	}

	internal class PTProperty : IPTProperty, IPTTreeIterator
	{
		private readonly int m_id;

		internal PTProperty(int id) { m_id = id; }

		public IPTTreeIterator GetPickList() { return this; }

		// the pick list's values
		public object[][] Children(int nodeID, int maxRows)
		{
			return new PTCursor("SELECT objectid, propertyid, pickdata FROM ptpicklistdata WHERE propertyid = " + m_id + " ORDER BY objectid").OpenAsInverted2DArray(maxRows);
		}
	}
}

namespace com.dalrilia.server.impl.directory
{
	public class PTDataSourceManager : com.dalrilia.server.impl.core.PTBaseObjectManager
	{
		public PTDataSourceManager() : base("ptdatasources", null) { }
	}
}
