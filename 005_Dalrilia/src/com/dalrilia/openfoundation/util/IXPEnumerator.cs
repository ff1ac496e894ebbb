using System;

namespace com.dalrilia.openfoundation.util
{
/// <summary>
/// An interface used to enumerate XP collections.
/// </summary>
public interface IXPEnumerator
{
    /// <summary>
    /// Returns the current object in the iterator.
    /// </summary>
    /// <returns>Returns the object at the current position.</returns>
    Object GetCurrent();

    /// <summary>
    /// Moves the iterator to the next position.
    /// </summary>
    /// <returns>Returns true if the new position has an object, false if it reaches the end of collection.</returns>
    bool MoveNext();
}
}
