namespace com.dalrilia.remote.rat.instrumentation
{
    using System;
    /// <summary>
    /// This interface is used for providing interface method signatures that act as
    /// hooks for users to do instrumentation and auditing.
    /// </summary>
    public interface IXPSkeletonAdapterInstrumentation
    {
        /// <summary>
        /// This method is called before any server side execution. 
        /// </summary>
        /// <param name="methodName">
        /// Name of remote method about to be executed.
        /// </param>
        /// <param name="methodParameterNames">
        /// Array of names of the parameters of the remote method.
        /// </param>
        /// <param name="methodParameterValues">
        /// Array of values of the parameters.
        /// </param>
        void onBeforeCoreMethodCall(string methodName,
            string[] methodParameterNames,
            object[] methodParameterValues);
        /// <summary>
        /// This method is called after the server-side execution.
        /// </summary>
        /// <param name="methodName">Name of method that has just finished  execution.</param>
	    /// <param name="isVoid">True if the execution is finished in a void method.</param>
        /// <param name="returnValue">Return value.</param>
        void onAfterCoreMethodCall(string methodName,
            bool isVoid,
            object returnValue);
        /// <summary>
        /// This method is called after the execution if a declared exception is thrown.
        /// </summary>
        /// <param name="methodName">Name of method that has just finished execution.</param>
        /// <param name="declaredException">Declared exception instance</param>
        void onCoreMethodCallDeclaredException(string methodName,
            Exception declaredException);
        /// <summary>
        /// This method is called after the execution if an undeclared exception is thrown.
        /// </summary>
        /// <param name="methodName">Name of method that has just finished execution.</param>
        /// <param name="undeclaredException">Undeclared exception instance</param>
        void onCoreMethodCallUndeclaredException(string methodName,
            Exception undeclaredException);
    }
}
