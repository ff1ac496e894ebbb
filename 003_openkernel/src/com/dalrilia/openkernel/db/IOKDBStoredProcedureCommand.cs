/*
 * Declares a stored procedure call whose inputs are set by index and whose outputs are declared
 * with RegisterOutParameter and an SQL type code. Execute returns nothing. ExecuteQuery and
 * ExecuteQueryRS return an IOKDBSPResultSet, and the RS forms add maxRows and an optional
 * rowsToSkip. Every form can run inside an IOKDBTransaction.
 */
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openkernel.db
{
	public interface IOKDBStoredProcedureCommand
	{
		void Execute();
		void Execute(IOKDBTransaction ptt);
		IOKDBSPResultSet ExecuteQuery();
		IOKDBSPResultSet ExecuteQuery(IOKDBTransaction ptt);
		IOKDBSPResultSet ExecuteQueryRS(int maxRows);
		IOKDBSPResultSet ExecuteQueryRS(IOKDBTransaction ptt, int maxRows);
		IOKDBSPResultSet ExecuteQueryRS(IOKDBTransaction ptt, int maxRows, int rowsToSkip);
		IOKDBSPResultSet ExecuteQueryRS(int maxRows, int rowsToSkip);
		void SetNull(int index, int sqlType);
		void SetInt(int index, int x);
		void SetFloat(int index, float x);
		void SetString(int index, string x);
		void SetDate(int index, XPDateTime x);
		void RegisterOutParameter(int index, int sqlType);
	}
}
