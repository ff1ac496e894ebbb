using System;

namespace com.dalrilia.openfoundation.util
{
/// <summary>
/// An interface used to represent lists of objects.
/// </summary>
public interface IXPCollection
{
    /// <summary>
    /// Adds an object to end of list.
    /// </summary>
    /// <param name="obj">The object to insert.</param>
    /// <returns>Returns the index where the object about to be placed.</returns>
    int Add(Object obj);

    /// <summary>
    /// Adds a collection of objects to end of list.
    /// </summary>
    /// <param name="collection">The collection to insert.</param>
    void AddRange(IXPCollection collection);

    /// <summary>
    /// Removes all objects from list.
    /// </summary>
    void Clear();

    /// <summary>
    /// Checks if list contains the object.
    /// </summary>
    /// <param name="obj">The object to find.</param>
    /// <returns>Returns true if the object is within list, false otherwise.</returns>
    bool Contains(Object obj);

    /// <summary>
    /// Checks if list contains all objects within the collection
    /// </summary>
    /// <param name="collection">The collection of objects to find.</param>
    /// <returns>Returns true if all object within collection are in list, false otherwise.</returns>
    bool ContainsAll(IXPCollection collection);

    /// <summary>
    /// Inserts an object into position index.
    /// </summary>
    /// <param name="index">The position to place the object.</param>
    /// <param name="obj">The object to insert.</param>
    void Insert(int index, Object obj);

    /// <summary>
    /// Inserts a collection of objects into list position index.
    /// </summary>
    /// <param name="index">The position to place the objects.</param>
    /// <param name="collection">The collection of objects to insert.</param>
    void InsertRange(int index, IXPCollection collection);

    /// <summary>
    /// Checks if the list is empty.
    /// </summary>
    /// <returns>Returns true if the list is empty, false otherwise.</returns>
    bool IsEmpty();

    /// <summary>
    /// Obtains an enumerator to iterate through all objects.
    /// </summary>
    /// <returns>Returns a new enumerator.</returns>
    IXPEnumerator GetEnumerator();

    /// <summary>
    /// Obtains the length of the list.
    /// </summary>
    /// <returns>Returns the length of the list.</returns>
    int GetSize();

    /// <summary>
    /// Removes an object from the list.
    /// </summary>
    /// <param name="obj">The object to remove.</param>
    void Remove(Object obj);

    /// <summary>
    /// Removes an object at position index from the list.
    /// </summary>
    /// <param name="Index">The position where to look for the object</param>
    /// <returns>Returns the object found at the position.</returns>
    Object RemoveAt(int Index);

    /// <summary>
    /// Removes all objects within the collection from the list.
    /// </summary>
    /// <param name="collection">The collection of objects to remove</param>
    void RemoveAll(IXPCollection collection);

    /// <summary>
    /// Remove all objects in the list that are not within the collection.
    /// </summary>
    /// <param name="collection">The collection of objects to keep</param>
    void RetainAll(IXPCollection collection);

    /// <summary>
    /// Obtains all objects and return the array of objects of the list.
    /// </summary>
    /// <returns>Returns an array of objects that contains all the objects in the list.</returns>
    Object[] ToArray();

    /// <summary>
    /// Obtains all objects in the list and return an array of objects in the list
    /// </summary>
    /// <param name="arr">An array of objects to be filled with list objects.</param>
    /// <returns>Returns the array of objects contined within the list.</returns>
    Object[] ToArray(Object[] arr);
}
}
