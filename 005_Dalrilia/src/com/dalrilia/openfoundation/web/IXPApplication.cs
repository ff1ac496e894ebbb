using System;

namespace com.dalrilia.openfoundation.web
{
/// <summary>
/// An interface which provides methods to attach or remove attributes to any object
/// within the application life scope.
/// </summary>
public interface IXPApplication
{
    /// <summary>
    /// Obtains the object that is stored under the key <i>name</i> in the application scope.
    /// </summary>
    Object GetAttribute(String name);

    /// <summary>
    /// Stores the object with the key <i>name</i> into the application scope.
    /// </summary>
    void SetAttribute(String name, Object _value);

    /// <summary>
    /// Removes the key <i>name</i> and the object from the application scope.
    /// </summary>
    void RemoveAttribute(String name);
}
}
