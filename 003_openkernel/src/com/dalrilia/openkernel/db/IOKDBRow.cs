/*
 * Declares typed reads of one row's columns, each available by int index and by column name. The
 * types are int, string, float, XPDateTime, byte[] blob, char[] clob and untyped object.
 */
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openkernel.db
{
	public interface IOKDBRow
	{
		int GetInt(int index);
		int GetInt(string colName);
		string GetString(int index);
		string GetString(string colName);
		float GetFloat(int index);
		float GetFloat(string colName);
		XPDateTime GetDate(int index);
		XPDateTime GetDate(string colName);
		byte[] GetBlob(string colName);
		byte[] GetBlob(int index);
		char[] GetClob(string colName);
		char[] GetClob(int index);
		int GetNumColumns();
		object GetColumn(int index);
		object GetColumn(string colName);
	}
}
