using System;
using System.Collections;

namespace com.dalrilia.openfoundation.util
{
/// <summary>
/// An interface used with IXPList objects to sort objects.
/// </summary>
[CLSCompliant(false)]
public interface IXPComparer : IComparer
{
    /// <summary>
    /// Compares two objects and return an integer which contains the comparison result.
    /// </summary>
    /// <param name="obj1">The first object to compare.</param>
    /// <param name="obj2">The second object to compare.</param>
    /// <returns>0 if the argument is not less than, equal to, or greater than this object;
    /// -1 if the argument is less than this object;
    /// +1 if the argument is greater than this object</returns>
    int compare(Object obj1, Object obj2);
}
}
