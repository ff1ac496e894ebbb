using System;

namespace com.dalrilia.openfoundation.util
{
/// <summary>
/// An interface used to implement a dictionary where an object is accessed via a key object.
/// </summary>
public interface IXPDictionary
{
    /// <summary>
    /// Checks if the specified key exists within the dictionary.
    /// </summary>
    /// <param name="key"></param>
    /// <returns>Returns true if the key exists within the dictionary, false otherwise.</returns>
    bool ContainsKey(Object key);

    /// <summary>
    /// Provides an enumeration of all the objects within the dictionary.
    /// </summary>
    /// <returns>Returns an enumeration of objects within the dictionary.</returns>
    IXPEnumerator GetElements();

    /// <summary>
    /// Provides an enumeration of all the keys within the dictionary.
    /// </summary>
    /// <returns>Returns an enumeration of keys within the dictionary.</returns>
    IXPEnumerator GetKeys();

    /// <summary>
    /// Obtains an object from the dictionary given its key.
    /// </summary>
    /// <param name="key">The key to use to obtain the object.</param>
    /// <returns>Returns the element to the given key.</returns>
    Object GetElement(Object key);

    /// <summary>
    /// Provides an enumerator to iterate through the keys and elements within the dictionary.
    /// </summary>
    /// <returns>Returns an enumerator for the dictionary.</returns>
    IXPDictionaryEnumerator GetEnumerator();

    /// <summary>
    /// Inserts an element into the dictionary at key.
    /// </summary>
    /// <param name="key">The key where the element will be placed.</param>
    /// <param name="_value">The element to place.</param>
    /// <returns>Returns the previous value at the position.</returns>
    Object PutElement(Object key, Object _value);

    /// <summary>
    /// Removes an element from the dictionary.
    /// </summary>
    /// <param name="key">The key to the element to be removed.</param>
    /// <returns>Returns the object removed.</returns>
    Object RemoveElement(Object key);

    /// <summary>
    /// Gets the size/length of the dictionary.
    /// </summary>
    /// <returns>Returns an integer which represents the number of keys contained.</returns>
    int GetSize();
}
}
