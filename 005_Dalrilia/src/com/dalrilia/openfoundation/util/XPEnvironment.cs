namespace com.dalrilia.openfoundation.util
{
    using System;
    using System.Collections;

    /// <summary> Gets the environment variables.  Use XPRequest.GetRequestParameters instead! Title:
    /// XPEnvironment
    /// 
    /// </summary>
    public class XPEnvironment
    {

        /// <summary> This is a helper class so it has an empty constructor.
        /// 
        /// </summary>
        protected XPEnvironment()
        {
        }

        /// <summary> Gets the environment variables.
        /// Use XPRequest.getRequestParameters instead!
        /// </summary>
        public static IXPDictionary GetEnvironmentVariables()
        {
            try
            {
                IXPDictionary env = new XPHashtable();
                // This is a snapshot taken now. Later changes to the process environment do not
                // show up in the returned dictionary.
                IDictionary dictVars = Environment.GetEnvironmentVariables();
                foreach (DictionaryEntry curEntry in dictVars)
                {
                    env.PutElement(curEntry.Key,curEntry.Value);
                }
                return env;
            }
            catch (Exception _e)
            {
                throw XPException.GetInstance(_e);
            }
        }

        /// <summary> Gets the environment with no caching so that the results will be more
        /// up to date.
        /// </summary>
        protected static IXPDictionary GetEnvironmentVariablesWithoutCache()
        {
            // Every call already builds a fresh copy, so this is the same as
            // GetEnvironmentVariables.
            return GetEnvironmentVariables();
        }

        /// <summary> Gets the specified environment variable string value.
        /// 
        /// </summary>
        /// <param name="varName">The name of the variable in the environment that should be found.
        /// 
        /// </param>
        public static System.String GetEnvironmentVariable(System.String varName)
        {
            // Returns null when the variable is not set. Unlike the bulk call, this does no
            // XPException wrapping.
            return System.Environment.GetEnvironmentVariable(varName);
        }
    }
}
