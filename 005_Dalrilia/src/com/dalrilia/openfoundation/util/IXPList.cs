using System;

namespace com.dalrilia.openfoundation.util
{
/// <summary>
/// An interface used to represent a list of objects.  This file introduces the random access list methods.
/// </summary>
public interface IXPList : IXPCollection
{
    /// <summary>
    /// Returns the element at the specified position in the list.
    /// </summary>
    /// <param name="index">The position to look</param>
    /// <returns>Returns the object at the index.</returns>
    Object GetElement(int index);

    /// <summary>
    /// Replaces the element at the specified position in the list with specified element.
    /// </summary>
    /// <param name="index">The index to place the new element.</param>
    /// <param name="_value">The new element to replace the old element.</param>
    /// <returns>Returns the original element at the position.</returns>
    Object SetElement(int index, Object _value);

}
}
