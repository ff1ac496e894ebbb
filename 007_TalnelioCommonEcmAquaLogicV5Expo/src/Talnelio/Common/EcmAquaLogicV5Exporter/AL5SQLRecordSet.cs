/*
 * Reads the rows of one SQL Server query through a forward-only data reader over a connection the
 * caller supplies and keeps. Callers open the set, step with MoveNext, read the current row
 * through the typed getters, then close and dispose it. GetNumRows counts rows by running the same
 * query again on a copy of the connection. The blob, clob, float, column and column-count getters
 * only throw.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Talnelio.Common.EcmAquaLogic;

namespace Talnelio.Common.EcmAquaLogicV5Exporter
{
    /// <summary>
    /// RecordSet - SQL Server, read through a data reader
    /// </summary>
    internal class AL5SQLRecordSet : IALRecordSet
    {
        private readonly string _sql;
        private readonly SqlConnection _connection;
        /// <summary>
        /// Set by OpenRecordSet; the getters, MoveNext and CloseRecordSet rely on it being set.
        /// </summary>
        private SqlDataReader _reader;
        private SqlCommand _command;
        private bool _disposed;
        public AL5SQLRecordSet(SqlConnection cnn, string strSQL)
        {
            _connection = cnn;
            _sql = strSQL;
        }

        #region IRecordSet Members

        public bool OpenRecordSet()
        {
            // Passing -1 reads every row, since only a limit of 1 changes how the reader is run.
            return OpenRecordSet(-1);
        }

        /// <summary>
        /// ExecuteReader needs the connection already open. Any exception is turned into false, so
        /// callers must check the result before calling MoveNext.
        /// </summary>
        public bool OpenRecordSet(int intMaxRow)
        {
            try
            {
                _command = new SqlCommand(_sql, _connection);
                // Only a limit of exactly 1 is applied, as a SingleRow hint; any other value, such
                // as 5, reads all rows.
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


        public void CloseRecordSet()
        {
            _reader.Close();
        }

        /// <summary>
        /// Fill opens and closes the copied connection itself and loads every row, so the count
        /// costs a full second run of the query.
        /// </summary>
        public int GetNumRows()
        {
            // counted on a copy of the connection, as this one stays busy with the open reader
            using (SqlConnection connection = (SqlConnection)((ICloneable)_connection).Clone())
            using (SqlCommand command = new SqlCommand(_sql, connection))
            {
                using (SqlDataAdapter adapter = new SqlDataAdapter(command))
                {
                    DataTable dataTable = new DataTable();
                    adapter.Fill(dataTable);
                    int count = dataTable.Rows.Count;
                    dataTable.Clear();
                    return count;
                }
            }
        }

        public bool MoveNext()
        {
            // Returns false once the rows run out; the first call moves onto the first row.
            return _reader.Read();
        }

        public Byte[] GetBlob(int index)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public Byte[] GetBlob(string colName)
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

        public DateTime GetDate(int index, out bool dateExist)
        {
            object o = _reader[index];
            // A SQL NULL arrives as DBNull, whose ToString is empty, so it reports dateExist false
            // and returns the current time instead.
            if (o == null || string.IsNullOrEmpty(o.ToString()))
            {
                dateExist = false;
                return DateTime.Now;
            }

            dateExist = true;
            // The cast throws if the column holds anything but a DateTime.
            return (DateTime)o;
        }

        public DateTime GetDate(string colName, out bool dateExist)
        {
            object o = _reader[colName];
            if (o == null || string.IsNullOrEmpty(o.ToString()))
            {
                dateExist = false;
                return DateTime.Now;
            }

            dateExist = true;
            return (DateTime)o;
        }

        public float GetFloat(int index)
        {
            throw new Exception("The method or operation is not implemented.");
        }


        public float GetFloat(string colName)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public int GetInt(int index)
        {
            // GetInt32 needs an exact int column and throws on NULL, while the name overload
            // converts other types, for example a decimal 7 becomes 7.
            return _reader.GetInt32(index);
        }

        public int GetInt(string colName)
        {
            return Convert.ToInt32(_reader[colName]);
        }

        public int GetNumColumns()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public string GetString(int index)
        {
            return _reader.GetString(index);
        }

        public string GetString(string colName)
        {
            // Unlike the index overload, a NULL here gives an empty string rather than an
            // exception.
            return _reader[colName].ToString();
        }

        public void Dispose()
        {
            Dispose(true);
            // Tells the runtime not to finalize this object, since its cleanup has already run
            // here.
            GC.SuppressFinalize(this);
        }

        #endregion

        private void Dispose(bool disposing)
        {
            // The flag makes a second Dispose do nothing.
            if (!_disposed)
            {
                // The reader is closed even when not disposing; the connection is left open for
                // its owner.
                if (_reader != null && !_reader.IsClosed)
                {
                    _reader.Close();
                }

                if (disposing)
                {
                    //cleanup manage resources
                    if (_reader != null) _reader.Dispose();

                    try
                    {
                        _command.Dispose();
                    }
                    catch
                    {
                    }
                }

                _disposed = true;
            }
        }
    }
}
