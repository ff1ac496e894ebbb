using com.dalrilia.openfoundation.io;

namespace com.dalrilia.openkernel.resource
{
    /// <summary>
    /// A temporary file handled by IOKResourceMgmtService, which creates it and looks it up by name
    /// plus extension. Expiration times are in milliseconds. Once the file is deleted,
    /// SetExpirationTime and Rename return false instead of acting, and GetFile may have no file to
    /// return, so callers should check results rather than assume the file still exists.
    /// </summary>
    public interface IOKTempFile
    {
        ///<summary>
        ///  Returns the name of this temporary file.
        ///</summary>
        string GetFileName();

        ///<summary>
        ///  Returns the extension of this temporary file.
        ///</summary>
        string GetFileExtension();

        ///<summary>
        ///  Deletes this temporary file.
        ///</summary>
        void Delete();

        ///<summary>
        /// Sets the expiration time of this temporary file.
        ///</summary>
        /// <param name="expirationTime">
        /// the duration of time in milliseconds before this temporary file expires.
        /// </param>
        /// <returns>
        /// true if the temporary file's expiration time is successfully set, false if the file has already been deleted.
        /// </returns>
        bool SetExpirationTime(long expirationTime);

        ///<summary>
        ///  Returns the expiration time of this temporary file.
        ///</summary>
        long GetExpirationTime();

        ///<summary>
        ///  Gets the file (if one exists) associated with this temporary file.
        ///</summary>
        XPFile GetFile();

        ///<summary>
        ///  Queries the size of the file associated with this temporary file.
        ///</summary>
        long GetSize();

        ///<summary>
        ///  Renames both the name and/or extension temporary file.
        ///</summary>
        /// <param name="fileName">the new name of the temporary file.</param>
        /// <param name="fileExtension">the new extension of the temporary file.</param>
        /// <returns>true if the file is successfully renamed, false if the file can not be renamed (perhaps because the temp file has already been deleted).</returns>
        bool Rename(string fileName, string fileExtension);
    }
}
