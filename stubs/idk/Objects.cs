// Stand-in for the AquaLogic portal's remote API (Plumtree.Remote.PRC, idk.dll): portal objects (users, groups, properties) and their queries, on the stand-in portal's database.
using System;
using System.Collections.Generic;

namespace Plumtree.Remote.PRC
{
	// the portal's class ids
	public enum ObjectClass { USER = 1, USERGROUP = 2, PROPERTY }

	// a property of portal objects: a column of the object's table
	public class ObjectProperty
	{
		internal readonly string Column;

		internal ObjectProperty(string column) { Column = column; }

		public static readonly ObjectProperty ObjectID = new ObjectProperty("objectid"), Name = new ObjectProperty("name"),
			OwnerID = new ObjectProperty("ownerid"), LastModifiedBy = new ObjectProperty("lastmodifiedby"),
			IsLocalized = new ObjectProperty("islocalized"), Language = new ObjectProperty("language"),
			UUID = new ObjectProperty("uuid"), ClassID = new ObjectProperty("classid");
	}

	public static class DocumentProperty
	{
		public static readonly ObjectProperty URL = new ObjectProperty("url"), DocumentTypeID = new ObjectProperty("documenttypeid"),
			DatasourceID = new ObjectProperty("datasourceid"), ContentLanguage = new ObjectProperty("contentlanguage");
	}

	public static class UserProperty
	{
		public static readonly ObjectProperty LoginName = new ObjectProperty("loginname");
	}

	public static class PropertyProperty
	{
		public static readonly ObjectProperty CardProperty = new ObjectProperty("cardproperty"), ValueType = new ObjectProperty("valuetype"),
			Href = new ObjectProperty("href"), Mandatory = new ObjectProperty("mandatory"), PickType = new ObjectProperty("picktype");
	}

	public sealed class Operator
	{
		public static readonly Operator NotEqualTo = new Operator("<>");

		internal readonly string Sql;

		private Operator(string sql) { Sql = sql; }
	}

	public abstract class QueryFilter
	{
		internal abstract string Sql(List<object> args);

		// the filters as conditions to append to a WHERE clause; their values go to args
		internal static string Where(QueryFilter[] filters, List<object> args)
		{
			string sql = "";
			foreach (QueryFilter filter in filters)
				sql += " AND " + filter.Sql(args);
			return sql;
		}
	}

	public class IntQueryFilter : QueryFilter
	{
		private readonly ObjectProperty _property;
		private readonly Operator _operator;
		private readonly int _value;

		public IntQueryFilter(ObjectProperty property, Operator op, int value)
		{
			_property = property;
			_operator = op;
			_value = value;
		}

		internal override string Sql(List<object> args)
		{
			args.Add(_value);
			return _property.Column + " " + _operator.Sql + " @p" + (args.Count - 1);
		}
	}

	public class PropertyNotRequestedException : Exception
	{
		public PropertyNotRequestedException(string message) : base(message) { }
	}

	public interface IObjectManager
	{
		IObjectQueryRow QuerySingleObject(int objectID);
		IObjectQuery QueryObjects();
		IObjectQuery QueryObjects(int folderID, int startRow, int maxRows, ObjectProperty sortProperty, bool ascending,
			ObjectProperty[] propsToReturn, QueryFilter[] filters);
	}

	public interface IUserGroupManager : IObjectManager { }

	public interface IObjectQuery
	{
		int GetRowCount();
		IObjectQueryRow GetRow(int row);
	}

	public interface IObjectQueryRow
	{
		int GetID();
		string GetName();
		string GetDescription();
		DateTime GetCreated();
		DateTime GetLastModified();
		int GetOwner();
		object GetValue(ObjectProperty property);
		string GetStringValue(ObjectProperty property);
		int GetIntegerValue(ObjectProperty property);
	}

	// the objects of one class: users, groups or properties
	internal class ObjectManager : IUserGroupManager
	{
		private readonly string _select;

		internal ObjectManager(ObjectClass objectClass)
		{
			string table = objectClass == ObjectClass.USER ? "ptusers" : objectClass == ObjectClass.USERGROUP ? "ptusergroups" : "ptproperties";
			_select = "SELECT *, " + (int)objectClass + " AS classid FROM portal." + table + " WHERE true";
		}

		public IObjectQueryRow QuerySingleObject(int objectID)
		{
			IObjectQuery query = new ObjectQuery(_select + " AND objectid = @p0", objectID);
			return query.GetRowCount() == 0 ? null : query.GetRow(0);
		}

		public IObjectQuery QueryObjects() { return new ObjectQuery(_select + " ORDER BY objectid"); }

		// the objects are in no folder; maxRows -1: all; every property is returned
		public IObjectQuery QueryObjects(int folderID, int startRow, int maxRows, ObjectProperty sortProperty, bool ascending,
			ObjectProperty[] propsToReturn, QueryFilter[] filters)
		{
			List<object> args = new List<object>();
			string sql = _select + QueryFilter.Where(filters, args) + " ORDER BY " + sortProperty.Column + (ascending ? "" : " DESC")
				+ " OFFSET " + startRow + (maxRows < 0 ? "" : " LIMIT " + maxRows);
			return new ObjectQuery(sql, args.ToArray());
		}
	}

	internal class ObjectQuery : IObjectQuery
	{
		private readonly List<Dictionary<string, object>> _rows;

		internal ObjectQuery(string sql, params object[] args) { _rows = Db.Rows(sql, args); }

		public int GetRowCount() { return _rows.Count; }
		public IObjectQueryRow GetRow(int row) { return new ObjectQueryRow(_rows[row]); }
	}

	internal class ObjectQueryRow : IObjectQueryRow
	{
		private readonly Dictionary<string, object> _row;

		internal ObjectQueryRow(Dictionary<string, object> row) { _row = row; }

		private object Value(string column)
		{
			object value;
			if (!_row.TryGetValue(column, out value))
				throw new PropertyNotRequestedException("The object has no property '" + column + "'.");
			return value;
		}

		public int GetID() { return Convert.ToInt32(Value("objectid")); }
		public string GetName() { return Convert.ToString(Value("name")); }
		public string GetDescription() { return Convert.ToString(Value("description")); }
		public DateTime GetCreated() { return Convert.ToDateTime(Value("created")); }
		public DateTime GetLastModified() { return Convert.ToDateTime(Value("lastmodified")); }
		public int GetOwner() { return Convert.ToInt32(Value("ownerid")); }
		public object GetValue(ObjectProperty property) { return Value(property.Column); }
		public string GetStringValue(ObjectProperty property) { return Convert.ToString(Value(property.Column)); }
		public int GetIntegerValue(ObjectProperty property) { return Convert.ToInt32(Value(property.Column)); }
	}
}
