/*
 * Runs one SQL query against an Oracle connection and exposes its rows through the IALRecordSet
 * interface, loading the whole result into an in-memory DataTable. OpenRecordSet must succeed
 * before any other member is used, because it creates the command and adapter and fills
 * _dataTable. After that, MoveNext walks the table by index and the getters read from _currentRow.
 * Since every row is already in memory, GetNumRows is a plain count and the reader methods never
 * touch the connection. CloseRecordSet empties the table, and Dispose releases the table, the
 * adapter and the command.
 */
using System;
using System.Data;
using System.Data.OracleClient;
using Talnelio.Common.EcmAquaLogic;

namespace Talnelio.Common.EcmAquaLogicV5Exporter
{
    /// <summary>
    /// RecordSet - ALOraRecordSet
    /// </summary>
    internal class AL5OracleAdaptorRecordSet : IALRecordSet
    {
        /// <summary>
        /// The query text and the connection come from the caller, and this class never disposes
        /// the connection.
        /// </summary>
        private readonly string _sql;
        private readonly OracleConnection _connection;
        private OracleDataAdapter _dataAdaptor;
        private OracleCommand _command;
        private DataTable _dataTable;
        private DataRow _currentRow;
        /// <summary>
        /// Position of _currentRow within _dataTable. It starts at -1 so that the first MoveNext
        /// lands on row 0.
        /// </summary>
        private int _currentRowIndex;
        private bool _disposed;

        public AL5OracleAdaptorRecordSet(OracleConnection cnn, string strSQL)
        {
            _connection = cnn;
            _sql = strSQL;
            _currentRowIndex = -1;
        }

        #region IRecordSet Members

        public bool OpenRecordSet()
        {
            return OpenRecordSet(-1);
        }

        /// <summary>
        /// Any exception from building the command or filling the table is caught and reported only
        /// as false, so the caller gets no error details.
        /// </summary>
        public bool OpenRecordSet(int intMaxRow)
        {
            try
            {
                _command = new OracleCommand(_sql, _connection);
                _dataAdaptor = new OracleDataAdapter(_command);
               
                _dataTable = new DataTable();
                // Fill opens the connection itself if it is closed and restores its state
                // afterwards. It pulls every row before returning.
                _dataAdaptor.Fill(_dataTable);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        public void CloseRecordSet()
        {
            // Removes the rows but keeps the table, so GetNumRows then returns 0 and MoveNext
            // returns false until Dispose.
            _dataTable.Clear();
        }

        public int GetNumRows()
        {
            return _dataTable.Rows.Count;
        }

        /// <summary>
        /// Advances before reading, so a loop of the form while (MoveNext()) visits every row. For
        /// a two-row table the calls return true, true, false. The index keeps growing on later
        /// calls, so a finished record set stays finished, and _currentRow still holds the last
        /// row.
        /// </summary>
        public bool MoveNext()
        {
            _currentRowIndex++;
            if (_currentRowIndex < _dataTable.Rows.Count)
            {
                _currentRow = _dataTable.Rows[_currentRowIndex];
                return true;
            }
            return false;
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

        /// <summary>
        /// DBNull.Value prints as an empty string, so a NULL column gives dateExist false. In that
        /// case the returned DateTime.Now only fills the return slot, and the flag tells the caller
        /// whether a date was present. Any other value must already be a DateTime, or the cast
        /// throws InvalidCastException.
        /// </summary>
        public DateTime GetDate(int index, out bool dateExist)
        {
            object o = _currentRow[index];
            if (o == null || string.IsNullOrEmpty(o.ToString()))
            {
                dateExist = false;
                return DateTime.Now;
            }

            dateExist = true;
            return (DateTime)o;
        }

        /// <summary>
        /// Same rule as the index overload. DataRow throws ArgumentException for a column name that
        /// is not in the table.
        /// </summary>
        public DateTime GetDate(string colName, out bool dateExist)
        {
            object o = _currentRow[colName];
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

        /// <summary>
        /// Convert.ToInt32 accepts any numeric type, so a NUMBER column that arrives as decimal
        /// converts. For example, 42m gives 42, while 2.5m rounds to even and gives 2. A NULL
        /// column throws InvalidCastException.
        /// </summary>
        public int GetInt(int index)
        {
            return Convert.ToInt32(_currentRow[index]);
        }

        public int GetInt(string colName)
        {
            return Convert.ToInt32(_currentRow[colName]);
        }

        public int GetNumColumns()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// ToString turns a NULL column into an empty string instead of throwing.
        /// </summary>
        public string GetString(int index)
        {
            return _currentRow[index].ToString();
        }

        public string GetString(string colName)
        {
            return _currentRow[colName].ToString();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// Each release step has its own empty catch, so a record set that was never opened can
        /// still be disposed even though its fields are null, and the later steps still run. The
        /// table is cleared on both paths. The table, adapter and command are disposed only when
        /// disposing is true. _disposed makes repeated calls do nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                try
                {
                    _dataTable.Clear();
                }
                catch
                {
                }
                if (disposing)
                {
                    //cleanup manage resources
                    try
                    {
                        _dataTable.Dispose();
                    }
                    catch
                    {
                    }

                    try
                    {
                        _dataAdaptor.Dispose();
                    }
                    catch
                    {
                    }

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
