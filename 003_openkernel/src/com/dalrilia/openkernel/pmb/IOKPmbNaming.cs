namespace com.dalrilia.openkernel.pmb
{
    /// <summary>
    /// IOKPmbNaming provides basic administrative naming functionality in an IOKPmbSerice.
    /// Any JVM in an OKPmb group has access to these functions that revolve around recording
    /// and retrieving names.  
    /// </summary>
    public interface IOKPmbNaming
    {
        /// <summary>
        /// get all of the names
        /// </summary>
        /// <param name="strFilter">a string that filters the names returned</param>
        /// <returns>method returns a string array with all the names</returns>
        string[] GetVisibleNames(string strFilter);

        /// <summary>
        /// publishes a name
        /// </summary>
        /// <param name="s">string value of the name about to be published</param>
        /// <returns>boolean value dictating whether the new name has been added</returns>
        bool PublishName(string s);

        /// <summary>
        /// removes a name
        /// </summary>
        /// <param name="s">string value that indicates the name that is about to be removed</param>
        /// <returns>boolean value dictating whether the name has been removed</returns>
        bool RecallName(string s);
    }
}
