namespace com.dalrilia.remote.rat.instrumentation
{
    using System;
    using com.dalrilia.openfoundation.util;
    /// <summary> This interface is used for providing interface method signatures that act as
    /// hooks for users to do instrumentation and auditing.
    /// </summary>
    public interface IXPStubAdapterInstrumentation
    {
        /// <summary> This method is called before any remote execution.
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
        void onBeforeRemoteMethodCall(string methodName, string[] methodParameterNames, object[] methodParameterValues);
        /// <summary>
        /// This method is called after the remote execution.
        /// </summary>
        /// <param name="methodName">Name of method that has just finished  execution.</param>
        /// <param name="isVoid">True if the execution is finished in a void method.</param>
        /// <param name="returnValue">Return value.</param>
        void onAfterRemoteMethodCall(string methodName, bool isVoid, object returnValue);
        /// <summary>
        /// This method is called after the execution if a declared exception is thrown.
        /// </summary>
        /// <param name="methodName">Name of method that has just finished execution.</param>
        /// <param name="declaredException">Declared exception instance</param>
        void onRemoteMethodCallDeclaredException(string methodName, Exception declaredException);
        /// <summary>
        /// This method is called after a remote method call throws an XPTransportException.
        /// This should indicate a transport layer (i.e. a plumbing issue) has occured.
        /// </summary>
        /// <param name="methodName">
        /// Name of method that has just finished execution.
        /// </param>
        /// <param name="originalTransportException">
        /// The original exception that triggered the XPTransportException.
        /// </param>
        void onRemoteMethodCallTransportException(string methodName, Exception originalTransportException);
        /// <summary>
        /// This method is called after the execution if an XPUndeclaredBackEndException is thrown.
        /// </summary>
        /// <param name="methodName">Name of method that has just finished execution.</param>
        /// <param name="undeclaredException">XPUndeclaredBackEndException instance</param>
        void onRemoteMethodCallUndeclaredException(string methodName, XPUndeclaredBackEndException undeclaredException);
    }
}
