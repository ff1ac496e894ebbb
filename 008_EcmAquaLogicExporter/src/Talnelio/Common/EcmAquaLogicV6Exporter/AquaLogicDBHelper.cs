/*
 * Wraps one Oracle connection that is opened when the object is built and shared by every
 * statement it runs. ExecuteNonQuery runs statements that return no rows, and Dispose closes and
 * releases the connection once.
 */
using System;
using System.Data;
using System.Data.OracleClient;

namespace Talnelio.Common.EcmAquaLogicV6Exporter
{
    public class AL6OracleDBHandler : IDisposable
    {
        #region Constructor/ Destructor

        /// <summary>
        /// The connection opens at once, so a bad connection string or an unreachable server throws
        /// from the constructor and no object is created.
        /// </summary>
        public AL6OracleDBHandler(String cnnString)
        {
            _connection = new OracleConnection(cnnString);
            _connection.Open();
        }

        #endregion

        #region Execute Query

        /// <summary>
        /// Each call builds a new command on the shared connection and disposes it in the finally
        /// block. Errors from execution still reach the caller.
        /// </summary>
        public void ExecuteNonQuery(String strQuery)
        {
            try
            {
                _command = new OracleCommand(strQuery, _connection);
                _command.ExecuteNonQuery();
            }
            finally
            {
                _command.Dispose();
            }
        }

        #endregion

        #region Private Datamembers

        private OracleCommand _command;
        private readonly OracleConnection _connection;

        #endregion

        #region Closing Database Connection/ Destructor

        private void CloseConnection()
        {
            if (_connection != null)
            {
                //close connection
                if (_connection.State == ConnectionState.Open)
                {
                    _connection.Close();
                }
                _connection.Dispose();
            }
        }

        #region Dispose Context Function

        private bool _disposed;
        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// _disposed makes repeated Dispose calls do nothing. Errors raised while closing are
        /// swallowed, so Dispose itself does not throw.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if(!_disposed)
            {
                if (disposing)
                {
                    try
                    {
                        CloseConnection();
                    }
                    catch
                    {
                    }
                }
                _disposed = true;
            }
        }

        #endregion

        #endregion

        #endregion
    }
}
