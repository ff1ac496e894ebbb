using System;

namespace com.dalrilia.openfoundation.web
{
/// <summary>
/// An interface which provides methods to attach or remove attributes to any object
/// within the session life scope.
/// </summary>
public interface IXPSession
{
    /// <summary>
    /// Obtains the object that is stored under the key <i>name</i> in the session scope.
    /// </summary>
    Object GetAttribute(String name);

    /// <summary>
    /// Stores the object with the key <i>name</i> into the session scope.
    /// </summary>
    void SetAttribute(String name, Object _value);

    /// <summary>
    /// Removes the key <i>name</i> and the object from the session scope.
    /// </summary>
    void RemoveAttribute(String name);
	
	/// <summary>
	/// Destroies the session.
	/// </summary>
	void Abandon();
}
}
