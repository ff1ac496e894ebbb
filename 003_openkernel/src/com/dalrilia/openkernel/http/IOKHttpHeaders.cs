/*
 * Declares an editable set of HTTP headers together with the start line, with setters and getters
 * for method, path, protocol version, status code and status string. Headers are set by name and
 * value, optionally preserved on redirects, or as one raw line. They are read as text, as a named
 * attribute, as a calendar or as a date, and they can be enumerated. The set can be serialized
 * through ToByteArray or TOString. A URL and cookies can be applied to it, and it reports
 * chunking, content length and MIME type.
 */
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openkernel.http
{
    public interface IOKHttpHeaders
    {
        bool RequestHeaders();
        bool SetHeader(string strName, string strValue);
        bool SetHeader(string strName, string strValue, bool bPreserveOnRedirects);
        bool SetRawHeader(string strRawHeaderNameAndValue);
        string GetHeader(string strName);
        string GetHeaderAttribute(string strName, string strAttributeName);
        XPCalendar GetHeaderAsCalendar(string strName);
        XPDateTime GetHeaderAsDate(string strName);
        bool RemoveHeader(string strName);
        bool SetMethod(string strMethod);
        bool SetPath(string strValue);
        bool SetProtocolVersion(string strValue);
        bool SetStatusCode(string strValue);
        bool SetStatusCode(int iValue);
        bool SetStatusString(string strValue);
        string GetMethod();
        string GetPath();
        string GetProtocolVersion();
        int GetStatusCode();
        string GetStatusString();
        bool IsChunked();
        int GetContentLength();
        byte[] ToByteArray();
        string TOString();
        IXPEnumerator GetHeaderNames();
        IXPDictionaryEnumerator GetAttributeNames(string strName);
        bool SetURL(IOKUrl url);
        string GetMimeType();
        IXPEnumerator GetCookies();
        bool SetCookie(IOKHttpCookie cookie);
        int SetCookies(IOKHttpCookie[] cookies);
        bool ClearCookies();
    }
}
