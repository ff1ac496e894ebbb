/*
 * Reads query results forward, row by row, through a cursor created from an InternalSession, and
 * exposes them as an IALRecordSet. OpenRecordSet must run first: it creates the cursor and loads
 * the whole result set. MoveNext then steps a row index over those results and caches the current
 * row. Every typed getter reads that cached row. A failure to open is logged and reported as false
 * rather than thrown.
 */
using System;
using com.dalrilia.openfoundation.util;
using com.dalrilia.openkernel.db;
using com.dalrilia.server.impl.core;
using Talnelio.Common.EcmAquaLogic;

namespace Talnelio.Common.EcmAquaLogicV6Exporter
{
    class AL6RecordSet : IALRecordSet, IDisposable
    {
        /// <summary>
        /// The constructor only stores the SQL; nothing runs until OpenRecordSet. The index starts
        /// at -1 so that the first MoveNext lands on row 0.
        /// </summary>
        public AL6RecordSet(InternalSession internalSession, String strSQL)
        {
            _internalSession = internalSession;
            _sql = strSQL;
            _currentRowIndex = -1;
        }

        #region IALRecordSet Members

        public bool OpenRecordSet()
        {
            return OpenRecordSet(-1);
        }

        /// <summary>
        /// intMaxRow is passed straight to the cursor's Open, and the parameterless overload passes
        /// -1. Any exception is logged with the SQL text and turned into false. In that case
        /// _dbResults stays unset, so callers must check the result before calling MoveNext or
        /// GetNumRows.
        /// </summary>
        public bool OpenRecordSet(int intMaxRow)
        {
            try
            {
                _dbCursor = _internalSession.CreateCursor(_sql);
                _dbResults = _dbCursor.Open(intMaxRow);
                return true;
            }
            catch (Exception exc)
            {
                Log.WriteLine("Error while executing query '" + _sql + "'", exc);
                return false;
            }
        }

        public void CloseRecordSet()
        {

        }

        public int GetNumRows()
        {
            return (_dbResults.GetNumRows());
        }

        /// <summary>
        /// The row count is checked on every step. With 3 rows, the calls land on indexes 0, 1 and
        /// 2 and return true. The fourth call reaches index 3 and returns false, and _currentRow
        /// keeps the last row.
        /// </summary>
        public bool MoveNext()
        {
            _currentRowIndex++;
            if (_currentRowIndex < _dbResults.GetNumRows())
            {
                _currentRow = _dbResults.GetRow(_currentRowIndex);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Every getter reads _currentRow, so it must follow a MoveNext that returned true.
        /// </summary>
        public byte[] GetBlob(int index)
        {
            return (_currentRow.GetBlob(index));
        }

        public byte[] GetBlob(string colName)
        {
            return (_currentRow.GetBlob(colName));
        }

        public char[] GetClob(int index)
        {
            return (_currentRow.GetClob(index));
        }

        public char[] GetClob(string colName)
        {
            return (_currentRow.GetClob(colName));
        }

        public object GetColumn(int index)
        {
            return (_currentRow.GetColumn(index));
        }

        public object GetColumn(string colName)
        {
            return (_currentRow.GetColumn(colName));
        }

        /// <summary>
        /// When the column is null, the current time is returned as a filler value. Callers must
        /// check dateExist before using the result.
        /// </summary>
        public DateTime GetDate(int index, out bool dateExist)
        {
            XPDateTime retDate = _currentRow.GetDate(index);

            if (retDate == null)
            {
                dateExist = false;
                return DateTime.Now;
            }

            dateExist = true;
            return retDate.GetUnderlyingObject();
        }

        public DateTime GetDate(string colName, out bool dateExist)
        {
            XPDateTime retDate = _currentRow.GetDate(colName);
            if (retDate == null)
            {
                dateExist = false;
                return DateTime.Now;
            }

            dateExist = true;
            return retDate.GetUnderlyingObject();
        }

        public float GetFloat(int index)
        {
            return _currentRow.GetFloat(index);
        }

        public float GetFloat(string colName)
        {
            return _currentRow.GetFloat(colName);
        }

        public int GetInt(int index)
        {
            return _currentRow.GetInt(index);
        }

        public int GetInt(string colName)
        {
            return _currentRow.GetInt(colName);
        }

        public int GetNumColumns()
        {
            return _currentRow.GetNumColumns();
        }

        public String GetString(int index)
        {
            return (_currentRow.GetString(index));
        }

        public String GetString(string colName)
        {
            return (_currentRow.GetString(colName));
        }
        #endregion

        #region Private DataMember
        private readonly String _sql;
        private readonly InternalSession _internalSession;
        private IOKDBCursor _dbCursor;
        private IOKDBResultSet _dbResults;
        private IOKDBRow _currentRow;
        private int _currentRowIndex;
        #endregion

        #region Dispose Context Function

        private bool _disposed;
        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                _disposed = true;
            }
        }

        #endregion

        #endregion
    }
}
