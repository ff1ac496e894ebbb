// Stand-in for the AquaLogic portal's internal session: cursors that run SQL on the stand-in portal's PostgreSQL database.
using System;
using System.Collections.Generic;
using System.Globalization;
using com.dalrilia.openfoundation.util;
using com.dalrilia.openkernel.db;
using Npgsql;

namespace com.dalrilia.server.impl.core
{
	public class InternalSession
	{
		public static DatabaseService GetDatabaseService() { return new DatabaseService(); }
		public IPTCursor CreateCursor(string sql) { return new PTCursor(sql); }
	}

	// the stand-in portal's database is PostgreSQL: neither SQL Server nor Oracle
	public class DatabaseService
	{
		public bool IsMSSQL() { return false; }
		public bool IsOracle() { return false; }
	}

	internal class PTCursor : IPTCursor
	{
		private readonly string m_sql;

		internal PTCursor(string sql) { m_sql = sql; }

		public IOKDBResultSet Open(int maxRows) { return Open(maxRows, 0); }

		// maxRows -1: all rows
		public IOKDBResultSet Open(int maxRows, int rowsToSkip)
		{
			using (NpgsqlConnection connection = PortalDatabase.Open())
			using (NpgsqlCommand command = new NpgsqlCommand(m_sql, connection))
			using (NpgsqlDataReader reader = command.ExecuteReader())
			{
				string[] names = new string[reader.FieldCount];
				for (int i = 0; i < names.Length; i++)
					names[i] = reader.GetName(i);
				List<object[]> rows = new List<object[]>();
				while ((maxRows < 0 || rows.Count < maxRows) && reader.Read())
				{
					if (rowsToSkip-- > 0)
						continue;
					object[] row = new object[names.Length];
					for (int i = 0; i < row.Length; i++)
						row[i] = reader.IsDBNull(i) ? null : reader.GetValue(i);
					rows.Add(row);
				}
				return new PTDBResultSet(names, rows);
			}
		}

		public object[][] OpenAsInverted2DArray(int maxRows) { return OpenAsInverted2DArray(maxRows, 0); }

		// the result by columns: [column][row]
		public object[][] OpenAsInverted2DArray(int maxRows, int rowsToSkip)
		{
			PTDBResultSet rows = (PTDBResultSet)Open(maxRows, rowsToSkip);
			object[][] columns = new object[rows.m_names.Length][];
			for (int c = 0; c < columns.Length; c++)
			{
				columns[c] = new object[rows.m_rows.Count];
				for (int r = 0; r < columns[c].Length; r++)
					columns[c][r] = rows.m_rows[r][c];
			}
			return columns;
		}

		// transactions, readers and parameters: not used by the stand-in portal's callers
		public IOKDBResultSet Open(IOKDBTransaction ptt, int maxRows) { throw new NotSupportedException(); }
		public IOKDBResultSet Open(IOKDBTransaction ptt, int maxRows, int rowsToSkip) { throw new NotSupportedException(); }
		public object[][] OpenAsInverted2DArray(IOKDBTransaction ptt, int maxRows) { throw new NotSupportedException(); }
		public object[][] OpenAsInverted2DArray(IOKDBTransaction ptt, int maxRows, int rowsToSkip) { throw new NotSupportedException(); }
		public IOKDBForwardOnlyResultSet OpenReader(IOKDBTransaction ptt) { throw new NotSupportedException(); }
		public IOKDBForwardOnlyResultSet OpenReader(IOKDBTransaction ptt, int rowsToSkip) { throw new NotSupportedException(); }
		public void SetInt(int index, int x) { throw new NotSupportedException(); }
		public void SetFloat(int index, float x) { throw new NotSupportedException(); }
		public void SetString(int index, string x) { throw new NotSupportedException(); }
		public void SetDate(int index, XPDateTime x) { throw new NotSupportedException(); }
	}

	internal class PTDBResultSet : IOKDBResultSet
	{
		internal readonly string[] m_names;
		internal readonly List<object[]> m_rows;

		internal PTDBResultSet(string[] names, List<object[]> rows) { m_names = names; m_rows = rows; }

		public IOKDBRow GetRow(int index) { return new PTDBRow(m_names, m_rows[index]); }
		public bool IsEmpty() { return m_rows.Count == 0; }
		public int GetNumRows() { return m_rows.Count; }
	}

	// a row's values (SQL NULL: null); column names without regard to case
	internal class PTDBRow : IOKDBRow
	{
		private readonly string[] m_names;
		private readonly object[] m_values;

		internal PTDBRow(string[] names, object[] values) { m_names = names; m_values = values; }

		private int Index(string colName)
		{
			return Array.FindIndex(m_names, name => string.Equals(name, colName, StringComparison.OrdinalIgnoreCase));
		}

		public int GetInt(int index) { return Convert.ToInt32(m_values[index], CultureInfo.InvariantCulture); }
		public int GetInt(string colName) { return GetInt(Index(colName)); }
		public string GetString(int index) { return m_values[index] == null ? null : Convert.ToString(m_values[index], CultureInfo.InvariantCulture); }
		public string GetString(string colName) { return GetString(Index(colName)); }
		public float GetFloat(int index) { return Convert.ToSingle(m_values[index], CultureInfo.InvariantCulture); }
		public float GetFloat(string colName) { return GetFloat(Index(colName)); }
		public XPDateTime GetDate(int index) { return m_values[index] == null ? null : new XPDateTime(Convert.ToDateTime(m_values[index], CultureInfo.InvariantCulture)); }
		public XPDateTime GetDate(string colName) { return GetDate(Index(colName)); }
		public byte[] GetBlob(string colName) { return GetBlob(Index(colName)); }
		public byte[] GetBlob(int index) { return (byte[])m_values[index]; }
		public char[] GetClob(string colName) { return GetClob(Index(colName)); }
		public char[] GetClob(int index) { return GetString(index)?.ToCharArray(); }
		public int GetNumColumns() { return m_values.Length; }
		public object GetColumn(int index) { return m_values[index]; }
		public object GetColumn(string colName) { return GetColumn(Index(colName)); }
	}
}
