using System;
using com.dalrilia.openfoundation.io;

namespace com.dalrilia.openfoundation.web
{
/// <summary>
/// An interface to encapsulate the native outgoing response, including its output streams,
/// headers, cookies and status.
/// </summary>
public interface IXPResponse
{
    /// <summary>
    /// Flushes all output streams (character and binary) saved in the response buffer.
    /// </summary>
    void Flush();
    
    /// <summary>
    /// Returns a binary stream for the response for writing binary data. 
    /// </summary>
    XPOutputStream GetOutputStream();
    
    /// <summary>
    /// Returns the character encoding for the response. 
    /// </summary>
    String GetCharacterEncoding();
    
    /// <summary>
    /// Clears any data that exists in the buffer as well as the status code and response headers.
    /// </summary>
    void Clear();

    /// <summary>
    /// Sets the content type for the response. 
    /// </summary>
    void SetContentType(String type);

    /// <summary>
    /// Sets a response header with the given name and date-value. 
    /// </summary>
    void SetDateHeader(String name, long date);

    /// <summary>
    /// Adds the specified cookie to the response.
    /// </summary>
    void AddCookie(XPCookie cookie);

    /// <summary>
    /// Encodes the specified URL for use in the sendRedirect method. 
    /// </summary>
    [Obsolete("This method is deprecated because Redirect() method already encodes url")]
    String EncodeRedirectURL(String url);
    
    /// <summary>
    /// Adds a response header with the given name and value. 
    /// </summary>
    void AddHeader(String name, String _value);

    /// <summary>
    /// Sends a temporary redirect response (302) to the client using the
    /// specified redirect location URL and clears the buffer.
    /// </summary>
    void Redirect(String url);

    /// <summary>
    /// Sets the status code for this response. 
    /// </summary>
    void SetStatus(int sc);

    /// <summary>
    /// Sets the status code along with a string for this response. 
    /// </summary>
    void SetStatus(int sc, String msg);

    /// <summary>
    /// Writes the given character to the response. 
    /// </summary>
    void Write(char c);

    /// <summary>
    /// Writes the given object to the response in String form according
    /// to a String Concatenation ala in Java.
    /// </summary>
    void Write(Object o);

    /// <summary>
    /// Writes the given string to the response. 
    /// </summary>
    void Write(String s);

    /// <summary>
    /// Writes the given character array to the response. 
    /// </summary>
    void Write(char[] s);

    /// <summary>
    /// Writes the given character to the response followed by a new line. 
    /// </summary>
    void WriteLine(char c);
    
    /// <summary>
    /// Writes an object to the response followed by a new line, to the response 
    /// in its String form according to a String Concatenation ala in Java.
    /// </summary>
    void WriteLine(Object o);

    /// <summary>
    /// Writes the given string to the response followed by a new line. 
    /// </summary>
    void WriteLine(String s);

    /// <summary>
    /// Writes the given character array to the response followed by a new line. 
    /// </summary>
    void WriteLine(char[] s);

    /// <summary>
    /// Clears the underlying HttpServletResponse object.  This is a special method only used if the developer wishes
    /// to force a unloading of all response objects.  The reason we
    /// need this is because .NET needs to reset the HttpResponse object manually.  This
    /// method is only supplied for .NET.
    /// </summary>
    void ClearUnderlyingObject();
}
}
