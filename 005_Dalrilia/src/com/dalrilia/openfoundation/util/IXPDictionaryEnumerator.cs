namespace com.dalrilia.openfoundation.util
{
/// <summary>
/// An enumerator returned by a dictionary used to enumerate key/value pairs in the dictionary.
/// </summary>
public interface IXPDictionaryEnumerator : IXPEnumerator
{
    /// <summary>
    /// Returns a dictionary entry for the current position of this enumerator.
    /// </summary>
    /// <returns>Dictionary entry for the current position or null if there are no more elements to enumerate.</returns>
    IXPDictionaryEntry GetCurrentDictionaryEntry();
}
}
