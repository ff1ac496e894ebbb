using System;

namespace com.dalrilia.openfoundation.util
{
/// <summary>
/// An interface used to allow different types of objects within a collection and allow sorting to occur.
/// For use with IXPList objects.
/// </summary>
[CLSCompliant(false)]
public interface IXPComparable : IComparable
{
    /// <summary>
    /// Test to see if the specified object is less than, equal to, or greater than this object.
    /// </summary>
    /// <param name="obj">The object to compare with.</param>
    /// <returns>0 if the argument is not less than, equal to, or greater than this object;
    /// -1 if the argument is less than this object;
    /// +1 if the argument is greater than this object</returns>
    int compareTo(Object obj);
}
}
