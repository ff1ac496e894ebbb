// Stand-in for the AquaLogic portal server API (com.dalrilia.server): sessions, catalog, folders, cards, groups, properties.
using com.dalrilia.openfoundation.util;
using com.dalrilia.openkernel.config;
using com.dalrilia.openkernel.db;
using com.dalrilia.server.impl.core;
using com.dalrilia.server.treeiterator;

namespace com.dalrilia.server
{
	public static class PortalObjectsFactory
	{
		// the stand-in portal reads its database from PortalDatabase: nothing to load from the configuration
		public static void InitLight(IOKContext context) { }
		public static IPTSession CreateSession() { return new PTSession(); }
	}

	public interface IPTSession
	{
		void Connect(string userName, string password, object options);
		IPTCatalog GetCatalog();
		PTBaseObjectManager GetUserGroups();
		PTBaseObjectManager GetProperties();
		PTBaseObjectManager GetDataSources();
	}

	public interface IPTCatalog
	{
		IPTFolder OpenFolder(int folderID, bool lockObject);
		IPTCard OpenCard(int cardID, bool lockObject);
	}

	public interface IPTServerContext
	{
		IPTAccessList GetACL();
	}

	public interface IPTFolder : IPTServerContext
	{
		string GetName();
		IPTQueryResult QuerySubfolders(int propIDs, int sortProperty, int ascending, int skipRows, int maxRows, object[][] filters);
		object GetInterfaces(string interfaceName);
	}

	public interface IPTAccessList
	{
		IXPEnumerator GetEnumerator();
		bool IsDifferent(IPTAccessList acl);
	}

	public interface IPTAccessListEntry
	{
		int GetClassID();
		int GetObjectID();
		int GetAccessLevel();
	}

	// rows of objects; a column is named by its property id (1 id, 4 owner, 8 localized, 16 name, 32 description,
	// 64 created, 128 modified, 512 language, 32768 modified by)
	public interface IPTQueryResult
	{
		int RowCount();
		int ItemAsInt(int row, int propID);
		string ItemAsString(int row, int propID);
		XPDateTime ItemAsXPDateTime(int row, int propID);
	}

	public interface IPTCard
	{
		IXPPropertyBag GetDocumentLocation();
		IPTCardPropertyValues GetPropertyValues();
		int GetDataSourceID();
		string GetDocumentURL();
		string GetCrawlerTag();
	}

	public interface IPTCardPropertyValues
	{
		object[] GetPropertyIDs();
		IPTCardPropertyValue GetItem(int propertyID);
		IXPEnumerator GetEnumerator();
	}

	public interface IPTCardPropertyValue
	{
		int GetPropertyID();
		int GetPropertyType();
		string GetFieldValueAsString();
		int GetFieldValueAsInt();
		float GetFieldValueAsFloat();
		XPDateTime GetFieldValueAsXPDateTime();
		string GetOverrideValueAsString();
		object GetOverrideValueAsObject();
	}

	public interface IPTUserGroup
	{
		IPTQueryResult QueryUsers();
		IPTQueryResult QueryDirectParentGroups();
	}

	public interface IPTProperty
	{
		IPTTreeIterator GetPickList();
	}

	public interface IPTCursor : IOKDBCursor
	{
	}
}

namespace com.dalrilia.server.treeiterator
{
	public interface IPTTreeIterator
	{
		// the children of a node, as columns (object id, property id, value) of rows
		object[][] Children(int nodeID, int maxRows);
	}
}
