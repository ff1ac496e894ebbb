using System;

namespace Talnelio.Common.EcmAquaLogic
{
    /// <summary>
    /// Used to represent Portal RecordSet object
    /// It helps us to fetch queried results
    /// </summary>
    public interface IALRecordSet : IDisposable
    {
        /// <summary>
        /// Executes any select statement and retrieve data
        /// </summary>
        /// <returns></returns>
        bool OpenRecordSet();

        /// <summary>
        /// Executes any select statement and retrieve data with specific no of max rows
        /// </summary>
        /// <param name="intMaxRow"></param>
        /// <returns></returns>
        bool OpenRecordSet(int intMaxRow);

        /// <summary>
        /// Closes RecordSet
        /// </summary>
        void CloseRecordSet();

        /// <summary>
        /// Gets no of rows
        /// </summary>
        /// <returns></returns>
        int GetNumRows();

        /// <summary>
        /// Moves to next record
        /// </summary>
        /// <returns></returns>
        bool MoveNext();

        /// <summary>
        /// Gets bytes from db.
        /// </summary>
        /// <param name="index">column index</param>
        /// <returns></returns>
        byte[] GetBlob(int index);

        /// <summary>
        /// Gets bytes from db.
        /// </summary>
        /// <param name="colName">column name</param>
        /// <returns></returns>
        byte[] GetBlob(string colName);

        /// <summary>
        /// Gets chars from db.
        /// </summary>
        /// <param name="index">column index</param>
        /// <returns></returns>
        char[] GetClob(int index);

        /// <summary>
        /// Gets chars from db.
        /// </summary>
        /// <param name="colName">column name</param>
        /// <returns></returns>
        char[] GetClob(string colName);

        /// <summary>
        /// Gets  column object
        /// </summary>
        /// <param name="index">column index</param>
        /// <returns></returns>
        object GetColumn(int index);

        /// <summary>
        /// Gets column object
        /// </summary>
        /// <param name="colName">column name</param>
        /// <returns></returns>
        object GetColumn(string colName);

        /// <summary>
        /// Gets DateTime object
        /// </summary>
        /// <param name="index">column index</param>
        /// <param name="dateExist">bool</param>
        /// <returns></returns>
        DateTime GetDate(int index, out bool dateExist);

        /// <summary>
        /// Gets DateTime object
        /// </summary>
        /// <param name="colName">column name</param>
        /// <param name="dateExist">bool</param>
        /// <returns></returns>
        DateTime GetDate(string colName, out bool dateExist);

        /// <summary>
        /// Gets float value
        /// </summary>
        /// <param name="index">column index</param>
        /// <returns></returns>
        float GetFloat(int index);

        /// <summary>
        /// Gets float value
        /// </summary>
        /// <param name="colName">column name</param>
        /// <returns></returns>
        float GetFloat(string colName);

        /// <summary>
        /// Gets integer value
        /// </summary>
        /// <param name="index">column index</param>
        /// <returns></returns>
        int GetInt(int index);

        /// <summary>
        /// Gets integer value
        /// </summary>
        /// <param name="colName">column name</param>
        /// <returns></returns>
        int GetInt(string colName);

        /// <summary>
        /// Gets no of columns
        /// </summary>
        /// <returns></returns>
        int GetNumColumns();

        /// <summary>
        /// Gets string value
        /// </summary>
        /// <param name="index">column index</param>
        /// <returns></returns>
        string GetString(int index);

        /// <summary>
        /// Gets string value
        /// </summary>
        /// <param name="colName">column name</param>
        /// <returns></returns>
        string GetString(string colName);
    }
}
