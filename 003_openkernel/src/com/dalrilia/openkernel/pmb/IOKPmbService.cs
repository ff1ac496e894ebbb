namespace com.dalrilia.openkernel.pmb
{
    /// <summary>
    /// OKPmbService provides a service for other processes wishing to contact
    /// each other but which (by nature of being on different hosts) cannot do so
    /// by simple sharing of memory or the like.
    /// </summary>
    public interface IOKPmbService
    {
        /// <summary>
        /// creates an OKPmb application. This who has access to OpenKernel services
        /// </summary>
        /// <param name="strApplicationName">the name of the application that will be creating the 
        /// message communication system</param>
        /// <returns> the application class returned from the instance of the application class created from this method call</returns>        
        IOKPmbApplication createApplication(string strApplicationName);

        /// <summary>
        /// returns the version number of this service
        /// </summary>
        double getVersion();
    }
}
