using System;
using com.dalrilia.openfoundation.io;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.web
{
/// <summary>
/// An interface to encapsulates the native incoming request containing form encoded values
/// and various name/value attribute pairs.  An IXPRequest object also encapsulates native incoming
/// browser request information.
/// </summary>
public interface IXPRequest
{
    /// <summary>
    /// Retrieves an object stored in the request scope.
    /// </summary>
    /// <param name="name"> The name of the object to retrieve.</param>
    /// <returns>The object stored.</returns>
    Object GetAttribute(String name);

    /// <summary>
    /// Stores an object in the request scope.
    /// </summary>
    /// <param name="name">The name of the object to store.</param>
    /// <param name="_value">The object to store.</param>
    void SetAttribute(String name, Object _value);

    /// <summary>
    /// Retrieves the authorization method used for this request.
    /// </summary>
    /// <returns>authorization method used for this request.</returns>
    String GetAuthType();
    
    /// <summary>
    /// Returns username string provided by client in an authorization header for HTTP basic authentication.
    /// </summary>
    String GetBasicAuthUserName();
    
    /// <summary>
    /// Returns password string provided by client in an authorization header for HTTP basic authentication.
    /// </summary>
    String GetBasicAuthPassword();

    /// <summary>
    /// Retrieves the internet protocol (IP) address of the client that sent the request.  This is not
    /// necessarily the IP address this request originated.  In some cases, the request came through
    /// a gateway or proxy and therefore the address is not the true originating IP address. 
    /// </summary>
    String GetClientAddress();
    
    /// <summary>
    /// Returns the length, in bytes, of the request body and made available by the input stream. 
    /// </summary>
    int GetContentLength();
    
    /// <summary>
    /// Returns the MIME type of the request, if specified, or -1 if it is not known.
    /// </summary>
    String GetContentType();

    /// <summary>
    /// Obtains the <tt>XPInputStream</tt> used to read binary data the request.
    /// </summary>
    XPInputStream GetInputStream();

    /// <summary>
    /// Returns the array of the cookies included with this request. 
    /// </summary>
    XPCookie[] GetCookies();
    
    /// <summary>
    /// Returns the value of a particular request header property.
    /// </summary>
    String GetHeader(String name);
    
    /// <summary>
    /// Gets an enumeration of all the header names this request contains.
    /// </summary>
    IXPEnumerator GetHeaderNames();
    
    /// <summary>
    /// Retrieve the an enumeration of locales this request prefers, in order. 
    /// </summary>
    IXPEnumerator GetLocales();
    
    /// <summary>
    /// Returns the name of the HTTP method with which this request was made, for example, GET, POST, or PUT.
    /// </summary>
    String GetMethod();
    
    /// <summary>
    /// Gets an enumeration of the names of the parameters in this request.
    /// </summary>
    IXPEnumerator GetParameterNames();

    /// <summary>
    /// Returns the value of a request parameter as a String, or null if the parameter does not exist. 
    /// </summary>
    String GetParameterValue(String name);

    /// <summary>
    /// Returns an array of String objects containing all of the values the given request parameter has, or 
    /// null if the parameter does not exist. 
    /// </summary>
    String[] GetParameterValues(String name);

    /// <summary>
    /// Returns a boolean indicating whether this request was made using a secure channel, such as HTTPS. 
    /// </summary>
    bool IsSecureConnection();

    /// <summary>
    /// Returns the name of the scheme used to make this request, for example, http, https, or ftp. 
    /// </summary>
    String GetScheme();
    
    /// <summary>
    /// Returns the host name of the server that received the request. 
    /// </summary>
    String GetServerName();

    /// <summary>
    /// Returns the port number on which this request was received. 
    /// </summary>
    int GetServerPort();

    /// <summary>
    /// Returns the value of a server variable. Use GetServerVariableNames to obtain a list of available server variables
    /// </summary>
    [Obsolete("This method is deprecated, because it will always behave differently in Java and .NET")]
    String GetServerVariable(String name);

    /// <summary>
    /// Returns an enumeration of server variables. 
    /// </summary>
    [Obsolete("This method is deprecated, because it will always behave differently in Java and .NET")]
    IXPEnumerator GetServerVariableNames();

    /// <summary>
    /// Obtains an URL-encoded string which is the <b>queryString</b> component of a URL.
    /// </summary>
    /// <returns>URL-encoded string which is the <b>queryString</b> component of a URL.</returns>
    String GetQueryString();

    /// <summary>
    /// Returns the session ID specified by the client. 
    /// </summary>
    String GetRequestedSessionId();
    
    /// <summary>
    /// Returns the part of the URL including the host, port, script path, but not including any extra path information. 
    /// </summary>
    String GetRequestURI();

    /// <summary>
    /// Returns the reconstructed URL the client used to make the request. 
    /// </summary>
    String GetRequestURL();

    /// <summary>
    /// Returns the name that the user entered, if any, to authenticate to the server. 
    /// </summary>
    String GetRemoteUser();

    /// <summary>
    /// Gets the complete file path to the requesting file.
    /// </summary>
    /// <returns>The complete file path to the requesting file.</returns>
    String GetCompletePath();

    /// <summary>
    /// Gets the path to the requesting file in relation to the server root.
    /// </summary>
    /// <returns>The path to the requesting file in relation to the server root.</returns>
    String GetRemoteFilePath();

    /// <summary>
    /// Saves the XPIRequest into a file from a previous request -- using Tomcat XML format.
    /// </summary>
    void Save(String _sFilePath);
	
	/// <summary>
	/// Gets the current request in a byte array form.
	/// </summary>
	/// <returns>The current request in a byte array form.</returns>
	byte[] GetBytes();

    /// <summary>
    /// Clears the underlying HttpServletRequest object.  This is a special method only used if the developer wishes
    /// to force a unloading of all request objects, including all the form POST methods.  The reason we
    /// need this is because .NET handles form variables with it's HttpRequest object, where as in Java and Tomcat
    /// the form variables are held by a separate form parser object, and not the HttpServletRequest.  So
    /// when we finish parsing the form, we need to unload the HttpRequest object manually when we want.  This
    /// method is only supplied for .NET.
    /// </summary>
    void ClearUnderlyingObject();
}
}
