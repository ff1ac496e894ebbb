/*
 * Extends IOKDBResultSet with typed reads of output parameters by index, and GetDBResultSet
 * returns a plain result set.
 */
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openkernel.db
{
	public interface IOKDBSPResultSet : IOKDBResultSet
	{
		int GetOPInt(int index);
		float GetOPFloat(int index);
		string GetOPString(int index);
		XPDateTime GetOPDate(int index);
		IOKDBResultSet GetDBResultSet();
	}
}
