/*
 * Declares a URL set filled by prefix or by exact URL and tested with Match.
 */
namespace com.dalrilia.openkernel.http
{
    public interface IOKRedirectSpace
    {
        void AddPrefix(IOKUrl urlPrefix);
        void AddExact(IOKUrl url);
        bool Match(IOKUrl url);
        bool IsEmpty();
        string ToString();
    }
}
