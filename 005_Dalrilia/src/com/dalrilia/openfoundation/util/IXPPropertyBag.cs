using System;

namespace com.dalrilia.openfoundation.util
{
/// <summary>
/// An interface used for making dynamic data structures used to store information such as portlet data.
/// </summary>
[CLSCompliant(false)]
public interface IXPPropertyBag
{
    /// <summary>
    /// Obtains the number of elements that the bag has
    /// not counting the elements within any sub IXPPropertyBag objects.
    /// </summary>
    int GetCount();

    /// <summary>
    /// Obtains the element specified by the property as an int.
    /// @exception com.dalrilia.openfoundation.util.XPClassCastException
    /// Thrown if the element with the name <i>property</i> is
    /// not an int type.
    /// </summary>
    int ReadAsInt(String property);

    /// <summary>
    /// Obtains the element specified by the property as a string.
    /// @exception com.dalrilia.openfoundation.util.XPClassCastException
    /// Thrown if the element with the name <i>property</i> is
    /// not a string type.
    /// </summary>
    String ReadAsString(String property);

    /// <summary>
    /// Obtains the element specified by the property as an XPDateTime.
    /// @exception com.dalrilia.openfoundation.util.XPClassCastException
    /// Thrown if the element with the name <i>property</i> is
    /// not an XPDateTime type.
    /// </summary>
    XPDateTime ReadAsXPDateTime(String property);

    /// <summary>
    /// Obtains the element specified by the property as a double.
    /// @exception com.dalrilia.openfoundation.util.XPClassCastException
    /// Thrown if the element with the name <i>property</i> is
    /// not a double type.
    /// </summary>
    double ReadAsDouble(String property);

    /// <summary>
    /// Obtains the element specified by the property as an IXPPropertyBag.
    /// @exception com.dalrilia.openfoundation.util.XPClassCastException
    /// Thrown if the element with the name <i>property</i> is
    /// not an IXPPropertyBag type.
    /// </summary>
    IXPPropertyBag ReadAsIXPPropertyBag(String property);

    /// <summary>
    /// Obtains the element specified by the property as a 1d array of java.lang.Object.
    /// @exception com.dalrilia.openfoundation.util.XPClassCastException
    /// Thrown if the element with the name <i>property</i> is
    /// not a 1d array of java.lang.Object type.
    /// </summary>
    Object[] ReadAsObject1DArray(String property);

    /// <summary>
    /// Obtains the element specified by the property as a 2d array of java.lang.Object.
    /// @exception com.dalrilia.openfoundation.util.XPClassCastException
    /// Thrown if the element with the name <i>property</i> is
    /// not a 2d array of java.lang.Object type.
    /// </summary>
    Object[][] ReadAsObject2DArray(String property);

    /// <summary>
    /// Obtains the element specified by the property as a java.lang.Object.
    /// @exception com.dalrilia.openfoundation.util.XPClassCastException
    /// Thrown if the element with the name <i>property</i> is
    /// not a java.lang.Object type.
    /// </summary>
    Object ReadAsObject(String property);
	
	//
	// Following are methods that write the elements into the IXPPropertyBag.  If
	// the element of the same name already exists, it will be overwritten by the new
	// element.
	//

    /// <summary>
    /// Stores an int value into the bag. It will overwrite the elements with the
    /// same name.
    /// @exception com.dalrilia.openfoundation.util.XPIllegalArgumentException
    /// Thrown if the property name is an illegal name.
    /// </summary>
    void Write(String property, int vValue);

    /// <summary>
    /// Stores a string value into the bag. It will overwrite the elements with the
    /// same name.
    /// @exception com.dalrilia.openfoundation.util.XPIllegalArgumentException
    /// Thrown if the property name is an illegal name.
    /// </summary>
    void Write(String property, String vValue);

    /// <summary>
    /// Stores an XPDateTime value into the bag. It will overwrite the elements with the
    /// same name.
    /// @exception com.dalrilia.openfoundation.util.XPIllegalArgumentException
    /// Thrown if the property name is an illegal name.
    /// </summary>
    void Write(String property, XPDateTime vValue);
	
    /// <summary>
    /// Stores a double value into the bag. It will overwrite the elements with the
    /// same name.
    /// @exception com.dalrilia.openfoundation.util.XPIllegalArgumentException
    /// Thrown if the property name is an illegal name.
    /// </summary>
    void Write(String property, double vValue);
	
    /// <summary>
    /// Stores an IXPPropertyBag value into the bag. It will overwrite the elements with the
    /// same name.
    /// @exception com.dalrilia.openfoundation.util.XPIllegalArgumentException
    /// Thrown if the property name is an illegal name.
    /// </summary>
    void Write(String property, IXPPropertyBag vValue);
	
    /// <summary>
    /// Stores an 1d array of java.lang.Object value into the bag. It will overwrite the elements with the
    /// same name.
    /// @exception com.dalrilia.openfoundation.util.XPIllegalArgumentException
    /// Thrown if the property name is an illegal name.
    /// </summary>
    void Write(String property, Object[] vValue);
	
	/// <summary>
    /// Stores an 2d array of java.lang.Object value into the bag. It will overwrite the elements with the
    /// same name.
    /// @exception com.dalrilia.openfoundation.util.XPIllegalArgumentException
    /// Thrown if the property name is an illegal name.
    /// </summary>
    void Write(String property, Object[][] vValue);
	
    /// <summary>
    /// Stores an java.lang.Object value into the bag. It will overwrite the elements with the
    /// same name.
    /// @exception com.dalrilia.openfoundation.util.XPIllegalArgumentException
    /// Thrown if the property name is an illegal name (portlet or PortletBag, which are reserved names).
    /// @exception com.dalrilia.openfoundation.util.XPIllegalArgumentException
    /// Thrown if the vValue is not in the type: int, string, double, 1d or 2d of java.lang.Object objects,
    /// IXPPropertyBag or XPDateTime.
    /// </summary>
    void Write(String property, Object vValue);
	
	//
	// Following are IXPPropertyBag supporting iterator and remove methods
	//

    /// <summary>
    /// A semi-iterator which uses the next method to iterate through all the known properties
    /// in the IXPPropertyBag.
    /// </summary>
    IXPEnumerator GetEnumerator();

    /// <summary>
    /// Removes the element with the given property name and the value.  If the value does not exist
    /// this method has no effect.
    /// </summary>
    void Remove(String property);

    /// <summary>
    /// Removes all the elements and Portlets in the IXPPropertyBag.
    /// </summary>
    void RemoveAll();
	
	//
	// Momentum IXPPropertyBag methods
	//
	
	/// <summary>
	/// Load IXPPropertyBag from XML string.
    /// @exception com.dalrilia.openfoundation.XPPropertyBagParseException
    /// Thrown if the string contains an error element. 
    /// @exception com.dalrilia.openfoundation.util.XPClassCastException
    /// Thrown if the string contains an incorrectly typed element. 
	/// </summary>
	void LoadFromXML(String xmlString);
	
	/// <summary>
	/// Save the IXPPropertyBag into an XML string.
    /// @exception com.dalrilia.openfoundation.XPPropertyBagParseException
    /// Thrown if the IXPPropertyBag contains an unknown element.
	/// </summary>
	String SaveToXML(int nXMLFormat);
	
	/// <summary>
	/// Clones the IXPPropertyBag, and returns an IXPPropertyBag.
	/// </summary>
	IXPPropertyBag Clone();
	
	/// <summary>
	/// Loads the property bag from an 'already' serialized XML file on disk.
	/// </summary>
	void LoadFromFile( String FileName);
	
	/// <summary>
	/// Saves the property bag to a file on disk.
	/// </summary>
	void SaveToFile( String FileName);

	// Method to compare to property bags, in both order and value taking special note to precision.
	/// <summary>
	/// Compares two property Bags. NOTE! Does not ignore order.
	/// </summary>
	bool Compare(IXPPropertyBag pBag);

	/// <summary>
    /// Save the IXPPropertyBag into an byte array.
    /// @exception com.dalrilia.openfoundation.XPPropertyBagParseException Thrown if the IXPPropertyBag contains an unknown element.
    /// </summary>
    /// <param name="nXMLFormat">The xml format.</param>
	byte[] SaveToBinary(int nXMLFormat);

	/// <summary>
	/// Load IXPPropertyBag from a binary file.
    /// @exception com.dalrilia.openfoundation.XPPropertyBagParseException Thrown if the string contains an error element. 
    /// @exception com.dalrilia.openfoundation.util.XPClassCastException Thrown if the string contains an incorrectly typed element.
	/// </summary>
    /// <param name="vsaXML">The array of bytes that we are serlaizing.</param>
	void LoadFromBinary(byte[] vsaXML);
}
}
