/*
 * Declares a string property bag. Int reads fall back to a given default. SetProperty,
 * SetIntProperty and RemoveProperty each return a string.
 */
namespace com.dalrilia.openkernel.log.metadata
{
    public interface IOKLogMetadata
    {
        string GetProperty(string name);
        int GetIntProperty(string name, int defaultValue);
        string SetProperty(string name, string value);
        string SetIntProperty(string name, int value);
        string RemoveProperty(string name);
        void RemoveAllProperties();
        int GetNumProperties();
    }
}
