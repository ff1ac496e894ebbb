/*
 * Declares the entry point for database work. It creates transactions, and it creates cursors,
 * commands and stored procedure commands from query text with an optional int timeout. LOB update
 * commands are built from a table name, a key clause, a column, the data as an object and an
 * isBlob flag. The service also restarts a named pool with minimum and maximum connection counts,
 * registers and unregisters an SQL callback listener, reports the database type and time, and
 * exposes its log service.
 */
using com.dalrilia.openfoundation.util;
using com.dalrilia.openkernel.log;

namespace com.dalrilia.openkernel.db
{
    public interface IOKDatabaseService
    {
        void RestartConnectionPool(string poolID, int minConnections, int maxConnections);
        IOKDBTransaction CreatePTTransaction();
        IOKDBCursor CreatePTCursor(string queryText);
        IOKDBCursor CreatePTCursor(string queryText, int timeout);
        IOKDBCommand CreatePTCommand(string queryText);
        IOKDBCommand CreatePTCommand(string queryText, int timeout);
        IOKDBStoredProcedureCommand CreatePTStoredProcedureCommand(string queryText);
        IOKDBStoredProcedureCommand CreatePTStoredProcedureCommand(string queryText, int timeout);
        IOKDBLOBUpdateCommand CreatePTLOBCommand(string tableName, string keyClause, string lobColumnName,
                                                 object lobData, bool isBlob);
        void RegisterSQLCallbackListener(IOKSQLCallbackListener listener);
        void UnRegisterSQLCallbackListener();
        int GetDatabaseType();
        bool IsMSSQL();
        bool IsOracle();
        XPDateTime GetDatabaseTime();
        IOKLogService GetLogService();
    }
}
