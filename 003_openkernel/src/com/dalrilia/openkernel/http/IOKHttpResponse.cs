/*
 * Declares a response's code, URL and headers, and its body read as a stream, as bytes or as a
 * string, or written to a file. It also declares a charset and keyed attachments that can take an
 * int size.
 */
using com.dalrilia.openfoundation.util;
using com.dalrilia.openkernel.log;

namespace com.dalrilia.openkernel.http
{
    public interface IOKHttpResponse
    {
        int GetResponseCode();
        IOKUrl GetUrl();
        IOKHttpHeaders GetResponseHeaders();
        IOKHttpInputStream GetResponseStream();
        byte[] GetBodyAsBinary();
        string GetBodyAsString();
        void WriteBodyToFile(string strFileName);
        void SetAttachment(object key, object Value);
        void SetAttachment(object key, object Value, int iValueSize);
        object GetAttachment(object key);
        string GetCharset();
    }
}
