namespace com.dalrilia.openkernel.resource
{
    /// <summary>
    /// The OKResourceMgmtService interface provides access to management of
    /// resources managed by OpenKernel.
    /// </summary>
    public interface IOKResourceMgmtService
    {
        /// <summary>
        /// creates a new temporary file with default expiration time
        /// </summary>
        /// <returns>returns a new temorary file that has been created</returns>
        IOKTempFile CreateTempFile();

        /// <summary>
        /// creates a new temporary file
        /// </summary>
        /// <param name="expirationTime">expiration time</param>
        /// <returns>returns a new temorary file that has been created</returns>
        IOKTempFile CreateTempFile(long expirationTime);


        /// <summary>
        /// create a temporary file with the specified name and file extension and expiration timeout
        /// </summary>
        /// <param name="tempFileName">the name of the file</param>
        /// <param name="tempFileExtension">the extension of the file</param>
        /// <param name="expirationTime">the time for expiry of the file</param>
        /// <returns>the newly created temp file</returns>
        IOKTempFile CreateTempFile(string tempFileName, string tempFileExtension, long expirationTime);

        /// <summary>
        /// import the file specified by the specified file name into the temp file with specified file name, specified expiration file name
        /// and specified expiration time
        /// </summary>
        /// <param name="importFileName">the name of the file to be imported</param>
        /// <param name="tempFileName">the name of the temp file</param>
        /// <param name="tempFileExtension">the extension of the temp file</param>
        /// <param name="expirationTime">the time for expiration of the temp file</param>
        /// <returns>the newly created temp file</returns>
        
        IOKTempFile ImportTempFile(string importFileName, string tempFileName, string tempFileExtension, long expirationTime);

        /// <summary>
        /// return a temp file for the specified temp file name and temp file extension
        /// if such a file does not exist then null is returned
        /// </summary>
        /// <param name="tempFileName">the name of the temp file</param>
        /// <param name="tempFileExtension">the extension of the temp file</param>

        IOKTempFile GetTempFile(string tempFileName, string tempFileExtension);

        /// <summary>
        /// returns an enumerator for the list of temp files. The enumerator is
        /// used to traverse all the temp files.
        /// </summary>
        com.dalrilia.openfoundation.util.IXPEnumerator GetTempFiles();

        /// <summary>
        /// returns the number of temp files currently in the system.
        /// </summary>
        int GetNumberOfTempFiles();
    }
}
