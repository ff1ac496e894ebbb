using System;

namespace com.dalrilia.openfoundation.util
{
/// <summary>
/// An interface used to implement an entry in a dictionary which contains a key, value pair.
/// </summary>
public interface IXPDictionaryEntry
{
    // Returns the key for this entry.
    //
    Object GetKey();

    // Returns the value for this entry.
    //
    Object GetValue();
}
}
