/*
 * Holds one SqlConnection, opened in the constructor, that serves two uses. ExecuteNonQuery runs
 * statements that return no rows, and the IALRecordSet members read rows forward through a
 * SqlDataReader. OpenRecordSet runs the stored query, MoveNext advances the reader, GetInt and
 * GetString read the current row, and CloseRecordSet closes the reader. _sql and _command are
 * shared by both paths, so ExecuteNonQuery replaces the query that a later OpenRecordSet will run.
 * Dispose releases the reader, the command and the connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Talnelio.Common.EcmAquaLogic;

namespace Talnelio.Common.EcmAquaLogicV6Exporter
{
    public class AL6SQLDBHandler : IALRecordSet, IDisposable
    {
        #region Constructor/ Destructor

        /// <summary>
        /// This constructor stores an empty query. OpenRecordSet then fails, because a command with
        /// empty text throws on execution, and it returns false unless ExecuteNonQuery has since
        /// replaced _sql.
        /// </summary>
        public AL6SQLDBHandler(String cnnString) : this(cnnString, String.Empty)
        {
            
        }

        public AL6SQLDBHandler(String cnnString, String strQuery)
        {
            _connection = new SqlConnection(cnnString);
            _connection.Open();
            _sql = strQuery;
        }

        #endregion

        #region Execute Query

        /// <summary>
        /// The statement is stored in _sql before it runs, so it also becomes the query for the
        /// next OpenRecordSet.
        /// </summary>
        public void ExecuteNonQuery(String strQuery)
        {
            try
            {
                _sql = strQuery;
                _command = new SqlCommand(_sql, _connection);
                _command.ExecuteNonQuery();
            }
            finally
            {
                _command.Dispose();
            }
        }

        #endregion

        #region Private Datamembers

        private String _sql;
        private readonly SqlConnection _connection;
        private SqlDataReader _reader;
        private SqlCommand _command;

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
        /// The reader is closed even when disposing is false. The reader, the command and the
        /// connection are disposed only on the disposing path, and the connection is closed last.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if(!_disposed)
            {
                if (_reader != null && !_reader.IsClosed)
                {
                    _reader.Close();
                }

                if (disposing)
                {
                    // Free managed objects.
                    if (_reader != null)
                    {
                        _reader.Dispose();
                    }

                    if (_command != null)
                    {
                        _command.Dispose();
                    }

                    CloseConnection();
                }
                _disposed = true;
            }
        }

        #endregion

        #endregion

        #endregion

        #region IALRecordSet Members

        public bool OpenRecordSet()
        {
            return OpenRecordSet(-1);
        }

        /// <summary>
        /// Only intMaxRow == 1 changes the behaviour, by asking the server for a single row. Any
        /// other value, including -1, reads every row. An exception leaves _reader as it was and
        /// returns false.
        /// </summary>
        public bool OpenRecordSet(int intMaxRow)
        {
            try
            {
                _command = new SqlCommand(_sql, _connection);
                if (intMaxRow == 1)
                {
                    _reader = _command.ExecuteReader(CommandBehavior.SingleRow);
                }
                else
                {
                    _reader = _command.ExecuteReader();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Without multiple active result sets, a SqlConnection allows one open reader at a time.
        /// The reader must therefore be closed before ExecuteNonQuery or another OpenRecordSet runs
        /// on the same connection.
        /// </summary>
        public void CloseRecordSet()
        {
            _reader.Close();
        }

        public int GetNumRows()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Read moves to the first row on its first call and returns false once the rows run out.
        /// </summary>
        public bool MoveNext()
        {
            return _reader.Read();
        }

        public byte[] GetBlob(int index)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public byte[] GetBlob(string colName)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public char[] GetClob(int index)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public char[] GetClob(string colName)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public object GetColumn(int index)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public object GetColumn(string colName)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public DateTime GetDate(int index,out bool dateExist)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public DateTime GetDate(string colName, out bool dateExist)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public float GetFloat(int index)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public float GetFloat(string colName)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// GetInt32 does no conversion. A column that is not an int, such as bigint, or a DBNull
        /// value throws InvalidCastException.
        /// </summary>
        public int GetInt(int index)
        {
            return _reader.GetInt32(index);
        }

        public int GetInt(string colName)
        {
            // Convert.ToInt32 converts other numeric types and numeric strings, so a bigint 7
            // gives 7. DBNull still throws InvalidCastException.
            return Convert.ToInt32(_reader[colName]);
        }

        public int GetNumColumns()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public String GetString(int index)
        {
            // GetString throws when the column is not a string type or holds DBNull.
            return _reader.GetString(index);
        }

        public String GetString(string colName)
        {
            // ToString turns DBNull into an empty string and formats numbers with the current
            // culture, so this overload accepts any column type.
            return _reader[colName].ToString();
        }
        #endregion
    }
}
