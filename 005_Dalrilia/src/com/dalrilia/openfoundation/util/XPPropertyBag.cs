namespace com.dalrilia.openfoundation.util
{
	using System;
	using System.Collections;
	using System.IO;
	using System.Text;
	using System.Globalization;
	using com.dalrilia.openfoundation.io;
	using System.Runtime.InteropServices;
	using System.Xml;

	/// <summary>
	/// 	<para>Property bag for storing remote application call data associated with a single operation.  Values are loaded
	///     into a property bag from XML strings.</para>
	///     <para>XPPropertyBag can store nested instances of other XPPropertyBags to represent remote table 
	///     field definitions</para>
	///     <para>Supported Types: int, double, String, XPDateTime, XPPropertyBag</para>
	/// 	<para>Also supports loading of single dimension arrays for: int, double, String, XPDateTime, XPPropertyBag</para>
	///     <para>All element names used for the key are forced to uppercase</para>.
	/// </summary>
	/// <exclude/>
	[CLSCompliant(false)]
	public class XPPropertyBag : IXPPropertyBag
	{
		/// <summary>
		/// 	<para>Version of XML string supported by XPPropertyBag</para>
		/// </summary>
		private static String PTBAG_CURRENT_VERSION = "1.1";

		
		/// <summary>
		/// 	<para>Name of attribute used to store the version of the XPPropertyBag xml string for XML version 1.1</para>
		/// </summary>
		private static String PTBAG_VERSION_ATTRIBUTE = "V";
		
		/// <summary>
		/// 	<para>Name of attribute used to store the version of the XPPropertyBag xml string for XML versions earlier than 1.1</para>
		/// </summary>
		private static String PTBAG_VERSION_ATTRIBUTE_LOWER_CASE = "V";

		/// <summary>
		/// 	<para>Name of root element of XPPropertyBag xml string</para>
		/// </summary>
		private static String XMLROOTELEMENT_NAME = "PTBAG";

		/// <summary>
		/// 	<para>Name of string element of XPPropertyBag xml string</para>
		/// </summary>
		private static String XMLSTRINGELEMENT_NAME = "S";

		/// <summary>
		/// 	<para>Name of name attribute index of elements of XPPropertyBag xml string</para>
		/// </summary>
		private static String XMLNAME_ATTRIBUTE = "N";
		
		/// <summary>
		/// 	<para>Name of name attribute index of elements of XPPropertyBag xml string for XML versions earlier than 1.1</para>
		/// </summary>
		private static String XMLNAME_ATTRIBUTE_LOWER_CASE = "N";

		/// <summary>
		/// 	<para>Name of long element of XPPropertyBag xml string</para>
		/// </summary>
		private static String XMLLONGLEMENT_NAME = "I";

		/// <summary>
		/// 	<para>Name of date element of XPPropertyBag xml string</para>
		/// </summary>
		private static String XMLDATEELEMENT_NAME = "D";

		/// <summary>
		/// 	<para>Name of double element of XPPropertyBag xml string</para>
		/// </summary>
		private static String XMLDOUBLEELEMENT_NAME = "F";

		/// <summary>
		/// 	<para>Name of bag element of XPPropertyBag xml string</para>
		/// </summary>
		private static String XMLOBJECTELEMENT_NAME = "O";

		/// <summary>
		/// 	<para>Name of array element of XPPropertyBag xml string</para>
		/// </summary>
		private static String XMLARRAYELEMENT_NAME = "A";

		/// <summary>
		/// 	<para>Name of safe array element of num dims for XPPropertyBag xml string</para>
		/// </summary>
		private static String XMLSAFEARRAY_NUMDIMS = "DIMS";

		/// <summary>
		/// 	<para>Name of safe array element for upper bound index of a dimension for XPPropertyBag xml string</para>
		/// </summary>
		private static String XMLSAFEARRAY_DIMUBOUND_FMT = "MAX{0}";

		/// <summary>
		/// 	<para>Name of whitespace handling attribute of root element of XPPropertyBag xml string</para>
		/// </summary>
		private static String XML_SPACE_ATTRIBUTE = "xml:space";

		/// <summary>
		/// 	<para>Value of whitespace handling attribute of root element of XPPropertyBag xml string</para>
		/// </summary>
		private static String XML_SPACE_VALUE = "preserve";

		/// <summary>
		/// 	<para>XML start tag for UTF8</para>
		/// </summary>
		private static String XML_START_TAG_UTF8 = "<?xml version=\"1.0\"?>";
		
		/// <summary>
		/// 	<para>XML start tag for UCS2</para>
		/// </summary>
		private static String XML_START_TAG_UCS2 = "<?xml version=\"1.0\" encoding=\"ucs-2\"?>";
		
		// Internal storage for the values of this property bag
		// We could maintain a separate Hashtable for each type supported, but that would result in many wasted buckets
		// If we always stored the underlying type, things like Integer would be wrapped in an XPInteger to allow their storage in 
		// a Hashtable
		private XPHashtable hashtableValues;

		/// <summary>
		/// Used only for loading. Serialization builds a new document each time, so this one never
		/// reflects Write calls.
		/// </summary>
		private XmlDocument xmlDocument;

		/// <summary>
		/// 	<para>Default constructor to create an XPropertyBag object.</para>
		/// </summary>
		public XPPropertyBag()
		{
			try
			{
				this.xmlDocument = new XmlDocument();
				// With no resolver, DTDs and external entities in loaded XML are not fetched.
				this.xmlDocument.XmlResolver = null;
				this.hashtableValues = new XPHashtable();
			}
			catch ( Exception e )
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// 	<para>method to verify version of property bag in the XML string</para>
		/// </summary>
		/// <param name="rootElement"> for getting version number </param>
		private void VerifyVersion( XmlElement rootElement )
		{
			String version;

			try
			{
				// Both attribute-name constants are tried, so either spelling is accepted as the
				// version attribute.
				version = rootElement.GetAttribute(PTBAG_VERSION_ATTRIBUTE);
				if ( version.Equals(String.Empty) )
				{
					version = rootElement.GetAttribute(PTBAG_VERSION_ATTRIBUTE_LOWER_CASE);
				}
			}
			catch ( Exception e )
			{
				throw XPException.GetInstance(e);
			}

			// The version must match "1.1" exactly: "1.10" or "1.1 " is rejected.
			if ( version.Equals(String.Empty) )
			{
				throw new XPException("Propertybag version was not found.");
			}
			else if ( true != version.Equals(PTBAG_CURRENT_VERSION) )
			{
				throw new XPException(String.Format("Unsupported propertybag version {0}.", version));
			}
		}

		/// <summary>
		/// 	<para>method to parse property bag </para>
		/// </summary>
		/// <param name="elementNode"> for keyvalue reading</param>
		/// <param name="propertyBag"> for write key, value</param>
		/// <returns>IXPPropertyBag object</returns>
		private IXPPropertyBag ParseXMLPropertyBag( XmlNode elementNode,
			IXPPropertyBag propertyBag )
		{
			try
			{
				// Initialize the return bag
				if ( propertyBag == null ) 
				{
					// A null bag means a fresh, standalone bag; array parsing relies on this.
					propertyBag = new XPPropertyBag();
				}

				// Go down a level in the tree to parse each property
				IEnumerator iterd = elementNode.GetEnumerator();
			
				// Only direct children are read here; nesting is handled by recursion through
				// ParseXMLObjectType and ParseXMLArrayType.
				while (iterd.MoveNext())
				{
					// Use the owner document's iterator to get each child element
					XmlNode childElement = (XmlNode) iterd.Current;

					// Must be element type
					// Otherwise, move on to the next child element
					if (childElement.NodeType == XmlNodeType.Element) 
					{
						// LocalName ignores any prefix, so "x:S" is treated as "S".
						String elementTagName = ((XmlElement) childElement).LocalName;

						// When the element has no such attribute, the indexer returns null and
						// this line throws, which ends up as an XPException.
						String strPropertyName = ((XmlAttribute) childElement.Attributes[XMLNAME_ATTRIBUTE]).Value;
						if ( strPropertyName.Equals(String.Empty) )
						{
							strPropertyName = ((XmlAttribute) childElement.Attributes[XMLNAME_ATTRIBUTE_LOWER_CASE]).LocalName;
						}
						
						// An attribute present but empty (N="") is rejected. Names pass through
						// Write, so they are trimmed and uppercased, and "a" and "A" collide.
						if ( strPropertyName.Equals(String.Empty) )
						{
							throw new Exception("Missing name attribute found while parsing propertybag XML.");
						}

						// Parse out the element based on the type of each
						if (elementTagName.Equals(XMLOBJECTELEMENT_NAME))
						{   
							// Property is an XPProperty bag contained in the current XPPropertyBag
							ParseXMLObjectType(propertyBag, strPropertyName, childElement);
						}
						else if (elementTagName.Equals(XMLLONGLEMENT_NAME))
						{ 
							// Property is an integer type contained in the current XPPropertyBag
							ParseXMLType(typeof(Int64), propertyBag, strPropertyName, childElement);
						}
						else if (elementTagName.Equals(XMLSTRINGELEMENT_NAME))
						{ 
							// Property is a String type contained in the current XPPropertyBag
							ParseXMLType(typeof(String), propertyBag, strPropertyName, childElement);
						}
						else if (elementTagName.Equals(XMLDOUBLEELEMENT_NAME))
						{ 
							// Property is a double type contained in the current XPPropertyBag
							ParseXMLType(typeof(Double), propertyBag, strPropertyName, childElement);
						}
						else if (elementTagName.Equals(XMLDATEELEMENT_NAME))
						{ 
							// Property is a date type contained in the current XPPropertyBag
							ParseXMLType(typeof(DateTime), propertyBag, strPropertyName, childElement);
						}
						else if (elementTagName.Equals(XMLARRAYELEMENT_NAME))
						{ 
							// Property is an array type contained in the current XPPropertyBag
							ParseXMLArrayType(propertyBag, strPropertyName, childElement);
						}
						else 
						{
							// Unknown tags abort the whole load. Entries already parsed stay in
							// the target bag.
							throw new Exception(String.Format("Invalid Element <{0}>.", elementTagName));
						}
					}
				}

				return propertyBag;
			}
			catch ( Exception e )
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// 	<para>This method parses xml element as a nested XPPropertyBag object and loads it into the propertybag with the specified name.</para>
		/// </summary>
		/// <param name="propertyBag">Reference of the PTPropertyBag which will hold the nested PTPropertyBag.</param>
		/// <param name="propertyName"></param>
		/// <param name="elementNode">Reference of the XML node which contains the nested PTPropertyBag</param>
		private void ParseXMLObjectType( IXPPropertyBag propertyBag,
			String propertyName,
			XmlNode elementNode )
		{
			try 
			{
				// Create an new nested property bag reference  for loading XML value
				IXPPropertyBag nestedPropertyBag  = new XPPropertyBag();

				// Load the nested XML, if any (otherwise, the new PBag is empty)
				if ( true == elementNode.HasChildNodes ) 
				{
					// An O element with no children stores an empty nested bag.
					nestedPropertyBag = ParseXMLPropertyBag((XmlElement)elementNode, nestedPropertyBag);
				}

				// Store the new PBag into the main storage Hashtable for main PBag
				propertyBag.Write(propertyName, nestedPropertyBag);
			}
			catch ( Exception e )
			{
				throw XPException.GetInstance(e);
			}

		}

		/// <summary>
		/// 	<para>This method parses xml element to get the value which is a base type and stores it in the propertybag as its base type.</para>
		/// </summary>
		/// <param name="propertyBag">Reference of the PTPropertyBag which will hold the nested PTPropertyBag.</param>
		/// <param name="propertyName">name of property.</param>
		/// <param name="elementNode">Reference of the XML node which contains the nested PTPropertyBag</param>
		private void ParseXMLType( Type type,
			IXPPropertyBag propertyBag,
			String propertyName,
			XmlNode elementNode )
		{
			try
			{
				// An empty element keeps "": an empty S gives "", while an empty I, F or D element
				// fails to parse and throws.
				object val = "";
				long childCount;
				XmlNode valueNode;

				// We must have child nodes at this point if string/int/double/date element
				if (true == elementNode.HasChildNodes) 
				{
					// The current XPPropertyBag element should have exactly one child 
					// which should be a TEXT NODE
					childCount = elementNode.ChildNodes.Count;

					// Exactly one child is allowed, so text followed by a comment, or a nested
					// element, is rejected.
					if (childCount != 1) 
					{
						throw new Exception(String.Format("XML does not conform to Dalrilia XML standard: Element has num child nodes: {0} != 1",
							childCount));
					}

					valueNode = elementNode.FirstChild;

					// Accept text, or whitespace-only text preserved by the xml:space attribute
					if (valueNode.NodeType != XmlNodeType.Text 
						&& valueNode.NodeType != XmlNodeType.SignificantWhitespace) 
					{
						throw new Exception(String.Format("Invalid XML element type ({0}) in tag <{1}>.",
							valueNode.NodeType,
							propertyName));
					}

					// Set the value in the Hashtable as the correct type
					val = valueNode.Value;
				}

				String strVal;
				strVal = (String) val;
				if (type == typeof(DateTime))
				{      
					// Parsed with invariant rules, which accept the "MM/dd/yyyy HH:mm:ss" text
					// that FormatDate writes.
					DateTime d = DateTime.Parse(strVal, DateTimeFormatInfo.InvariantInfo);      
					val = new XPDateTime(d);      
				}
				else if (type == typeof(Int64))
				{
					// Stored as a boxed int, which matches the int test in AddBagXMLElement and
					// the cast in ReadAsInt. A value outside int range, such as "3000000000",
					// throws.
					int l = int.Parse(strVal, NumberFormatInfo.InvariantInfo);
					
					val = l;
				}
				else if (type == typeof(double))
				{     
					// NumberStyles.Float allows a sign, a decimal point and an exponent but no
					// group separators: "1.5E3" parses, "1,000" throws.
					double d = Double.Parse(strVal, NumberStyles.Float, NumberFormatInfo.InvariantInfo);
					val = d;  
				}
				else if (type == typeof(String))
				{      
					// Property is a String, nothing additional to do  
				}
				else
				{
					val = strVal;  
				}                
				// val is typed object, so this goes through Write(string, object) and the name is
				// normalized there.
				propertyBag.Write(propertyName, val);   
			}
			catch ( Exception e )
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// 	<para>This method parses xml element to get sa array type object.</para>
		/// </summary>
		/// <param name="propertyBag">Reference of the PTPropertyBag which will hold the nested PTPropertyBag.</param>
		/// <param name="propertyName">name of property.</param>
		/// <param name="elementNode">Reference of the XML node which contains the nested PTPropertyBag</param>
		private void ParseXMLArrayType( IXPPropertyBag propertyBag,
			String propertyName,
			XmlNode elementNode )
		{
			try
			{
				// Parse out nested PTPropertyBag, contains information about array
				IXPPropertyBag arrayBag = null;
				// An A element must hold at least its DIMS and MAX entries.
				if ( false == elementNode.HasChildNodes ) 
				{
					throw new Exception("Array element missing required child index and value elements.");
				}
				// The array's children form their own bag: DIMS, MAX0 and so on, plus one entry
				// per element named by its index.
				arrayBag = ParseXMLPropertyBag(elementNode, null);

				object array = null;
				LoadArray(arrayBag, ref array);

				// Store resulting array in PTPropertyBag as an Object[]
				// Use the property name passed in
				propertyBag.Write(propertyName, array);
			}
			catch ( Exception e )
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// 	Loads a property bag, which contains information about an array, and returns an array.
		/// </summary>
		/// 
		/// <param name="propertyBag">
		/// 	A property bag containing information about an array.
		/// </param>
		/// 
		/// <returns>
		/// 	Returns an array built from the property bag.
		/// </returns>
		private void LoadArray(IXPPropertyBag propertyBag, ref object array)
		{
			try
			{
				// Get the number of dimensions
				int iNumDimensions = propertyBag.ReadAsInt(XMLSAFEARRAY_NUMDIMS);

				// Contains the amount to increment each dimension by for the current index into the array
				bool bArrayInitialized = true;

				// Stores the upper bound of each dimension
				// As read from property bag
				XPArrayList upperBounds = new XPArrayList();

				// Store the length of each safearray dimension
				XPArrayList dimLengths = new XPArrayList();

				// Retrieve the dimension information
				for(int iIndex = 0; iIndex < iNumDimensions; ++iIndex)
				{
					// Keys are "MAX0", "MAX1", and so on. A missing key reads as 0, giving a
					// length of 1.
					int iUpperBound = propertyBag.ReadAsInt(String.Format(XMLSAFEARRAY_DIMUBOUND_FMT, iIndex));
					
					// SafeArrays can have a lowerbound of 0
					upperBounds.Add(iUpperBound);

					// Length is upper bound plus one: MAX0=2 gives 3 slots, and MAX0=-1 gives 0.
					dimLengths.Insert(iIndex, iUpperBound + 1);

					// Don't initialize the array if the safearray
					// is uninitialized, some platforms have problems
					// if you try to set the element AND safearrays 
					// don't usually come with each dimension instantiated

					// Empty array - uninitialized
					if (-1 == iUpperBound)
					{
						// Any dimension with upper bound -1 leaves the array allocated but with no
						// elements read.
						bArrayInitialized = false;
					}
				}

				//Convert the dim lengths to array of int
				//The elements of the array returned by the XPArrayList are of type object and
				//have to be unboxed one by one
				Object[] dimLengthArray = dimLengths.ToArray();
				int dimLengthArrayLength = dimLengthArray.Length;
				int[] tempArray = new int[dimLengthArrayLength];
				for(int i = 0; i < dimLengthArrayLength; i++)
				{   
					tempArray[i] = (int)dimLengthArray[i];
				}
				System.Array toReturn = null;

				// Always built as nested object arrays, not rectangular ones: lengths {2,3} give
				// object[2], each slot holding object[3].
				toReturn = CreateArrayInstance(typeof(System.Object), tempArray);

				// This will be incremented for each loop of the while statement
				// so that a unique index of the array is accessed each time
				int[] currentArrayIndex = new int[upperBounds.GetSize()];
				for(int iIndex = 0; iIndex < currentArrayIndex.Length; iIndex++)
					currentArrayIndex[iIndex] = 0;

				// Only initialize the array is the array had previously been initialized 
				// otherwise some platforms have problems
				if (bArrayInitialized)
				{
					// Null elements are never written by AddBagXMLElement, so some index names may
					// have no entry here.
					do
					{
						// Add the element to the array
						String strName = ConvertIndexToString(currentArrayIndex);

						// Retrieve the object from the property bag
						object toSet = propertyBag.ReadAsObject(strName);
						
						// Call the method passed in to set the 
						// method in the safearray
						ArraySetValue(toReturn, toSet, currentArrayIndex);
					}
					while(AdvanceArrayIndex(currentArrayIndex, upperBounds));
				}
				
				// Return the built array back to the UI
				array = toReturn;
            }
			catch ( Exception e )
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// 	Advances the array index to the next element in the array.
		/// 	Not all elements are set because if a 2D array is
		/// 	(2x2) it would look like this:
		/// 		{{0,0},{0,1},{1,0},{1,1}}
		/// 	and not like this:
		/// 		{{0,0},{0,1},{0,2},{1,0},{1,1},{1,2},{2,0},{2,1},{2,2}}
		/// </summary>
		/// 
		/// <returns>
		/// 	Returns a value indicating if the array has been completely iterated.
		/// </returns>
		/// 
		/// <param name="currentIndex">
		/// 	The current array index.
		/// </param>
		/// 
		/// <param name="dimUpperBounds">
		/// 	An array of upper bounds for each dimension in the array.  This can be used to determine how many
		/// 	dimensions the array possesses. 
		/// </param>
		private bool AdvanceArrayIndex(int[] currentIndex, XPArrayList dimUpperBounds)
		{
			try
			{
				// Go backwards since leftmost index of the array
				// doesn't increase first 
				int iIndex = currentIndex.Length;

				// Works like an odometer: the rightmost index moves fastest. With upper bounds
				// {1,2}, the order is 0,0 0,1 0,2 1,0 1,1 1,2, then false.
				while((iIndex = iIndex - 1) >= 0)
				{
					// Current index is less than the delimiter value
					int iValue = currentIndex[iIndex];

					// Upper bounds are inclusive, so the index takes every value from 0 to the
					// bound.
					if (iValue < (int) dimUpperBounds.GetElement(iIndex))
					{
						// Increment the current index
						int iNewValue = iValue + 1;
						currentIndex[iIndex] = iNewValue;
						return true;
					}
					else
					{
						// Hit the last index in this dimension
						if (iIndex == 0)
						{
							// We are done, no more places to increment on 
							// the right most dimension of the array
							return false;
						}
						else
						{
							// Increment the next left index
							int iReset = 0;
							// Resets this digit and carries into the next position to the left.
							currentIndex[iIndex] = iReset;
						}
					}
				}

				// Got Far end of array, someething wrong, we have a bad delimiter value string which makes it impossible
				// to know if we are at end or not
				return true;
            }
			catch ( Exception e )
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// 	Convert the array of integers to a comma delimited string
		/// </summary>
		/// 
		/// <returns>
		/// 	Returns the array as a comma delimited string.
		/// </returns>
		/// 
		/// <param name="dimIndex">
		/// 	The array element index.
		/// </param>
		private String ConvertIndexToString(int[] index)
		{
			try
			{
				XPStringBuilder strBuilder = new XPStringBuilder();

				// The index must have at least one element; {1,0,2} becomes "1,0,2", and {3}
				// becomes "3".
				int iArrSize = index.Length - 1;

				for (int iInd = 0; iInd < iArrSize; ++iInd)
				{
					// Append each value and a trailing comma
					strBuilder.Append(index[iInd]);
					strBuilder.Append(",");
				}
        
				strBuilder.Append(index[iArrSize 	]);

				return strBuilder.ToString();
            }
			catch ( Exception e )
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// 	<para>This method converts the contents of a node and its descendants into an XML string.</para>
		/// </summary>
		/// <param name="XmlNode">IXMLNode which we want to serialize.</param>
		/// <param name="pretty">Print for human readable by adding newline.</param>
		/// <exception cref="XPException">IllegalArgumentException If xml node is missing.
		/// XPException If XML error.
		/// XPException If not able to convert to XML string.</exception>
		private String ConvertDOMToString( XmlNode curNode, bool bPrettyPrint, int level )
		{
			StringWriter stringWriter = new StringWriter();
			XmlTextWriter xmlTextWriter = new XmlTextWriter(stringWriter);
			// The document has no XML declaration node, so the output starts at the root; callers
			// put the declaration in front.
			curNode.WriteTo(xmlTextWriter);
			return stringWriter.ToString();
		}

		/// <summary>
		/// 	<para>Internal method to standardize property name format.</para>
		/// </summary>
		/// <param name="property">
		/// 	<para>Property name to be formatted.</para>
		/// </param>
		/// <returns>
		/// 	<para>The formatted property name.</para>
		/// </returns>
		private string FormatPropertyName(string propertyName) 
		{   
			try
			{
				// Trim and then uppercase, so " name " and "NAME" are the same key. ToUpper uses
				// the current culture's casing rules. A null name throws.
				propertyName = propertyName.Trim();
				propertyName = propertyName.ToUpper();

				return propertyName;
			}
			catch ( Exception e )
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// 	<para>Internal method to create an XML string representation of this XPPropertyBag</para>
		/// 
		/// 	<para>Note:if xmlDoc and propertyBag are non-null,and startIndex is valid, 
		/// a string will be created based on the objects contained within in propertyBag </para> 
		/// </summary>
		/// 
		/// <param name="outStream">
		/// 	Underlying XPXMLOutputStream for generating XML
		/// </param>
		/// 
		/// <param name="propertyBag">
		/// 	The property bag to serialized
		/// </param>
		/// 
		/// <returns>
		/// 	Returns an XML string representation of this property bag.
		/// </returns>
		private string CreateXMLFromPropertyBag( IXPPropertyBag bag,
			string startTag,
			bool bPrettyPrint)
		{
			XPStringBuilder xpstringbuilder = new XPStringBuilder();

			try
			{          
				XmlDocument xmlDoc = new XmlDocument();
				XmlElement rootElement = xmlDoc.CreateElement(XMLROOTELEMENT_NAME);
				// VerifyVersion requires this attribute on load, so every saved bag can be read
				// back.
				rootElement.SetAttribute(PTBAG_VERSION_ATTRIBUTE_LOWER_CASE, PTBAG_CURRENT_VERSION);
				// Keeps whitespace-only string values as text when the output is parsed again.
				rootElement.SetAttribute(XML_SPACE_ATTRIBUTE, XML_SPACE_VALUE);
				xmlDoc.AppendChild(rootElement);

				// Serialize the XPPropertyBag
				SerializeIntoXML(xmlDoc, rootElement, bag);

				// The declaration is plain text placed before the serialized document, so it must
				// match the encoding the caller finally uses.
				xpstringbuilder.Append(startTag);
				xpstringbuilder.Append(this.ConvertDOMToString(xmlDoc, bPrettyPrint, 0));
			}
			catch ( Exception e )
			{
				throw new XPException("CreateXMLFromPropertyBag", e);
			}

			return xpstringbuilder.ToString();
		}

		private void SerializeIntoXML( XmlDocument xmlDoc,
			XmlElement rootElement,
			IXPPropertyBag bag )
		{
			// Elements are written in key enumeration order, not in insertion order.
			IXPEnumerator iterEnum = bag.GetEnumerator();

			while ( iterEnum.MoveNext() )
			{ 
				// get the name of this property
				String _currentProp = (String) iterEnum.GetCurrent();

				object propertyValue = bag.ReadAsObject(_currentProp);

				// Add a new child node (could be element or embedded XPPropertyBag depending on the type of object)
				AddBagXMLElement(xmlDoc, rootElement, _currentProp, propertyValue);
			}
		}

		/// <summary>
		/// <para>Internal method to add an child element to the DOM for an existing parent DOM element</para>
		/// </summary>
		/// <param name="document">XML document for adding new XML node</param>
		/// <param name="elemParentNode">New XML node will be added to the parent as a child</param>
		/// <param name="propName">Value of name attribute of the {@link XMLNAME_ATTRIBUTE} element which denotes 
		/// the key of the <tag, value> pair
		/// </param>
		/// <param name="propValue">Value of XML element <tag> which corresponds to the object serialized into the element
		/// </param>
		/// <exception>XPException If XPPropertyBag doesn't support the property type</exception>
		private void AddBagXMLElement( XmlDocument xmlDoc,
			XmlElement elemParentNode,
			String propName,
			object propValue)
		{
			XmlElement xmlElement = null;

			try
			{
				// Serialize the actual property as appropriate
				if ( propValue is int )
				{
					// Retrieve the integer value of this property and add its string
					// representation as a child node of the current parent node
					String _intValue =  ((int)propValue).ToString(NumberFormatInfo.InvariantInfo );
					xmlElement = CreateBagXMLElement(xmlDoc, elemParentNode, propName, XMLLONGLEMENT_NAME);
					SetXMLElementText(xmlDoc, xmlElement, _intValue);
				}

				else if ( propValue is  Double )
				{
					// Retrieve the double value of this property and add its string
					// representation as a child node of the current parent node 
					String _doubleValue = ((Double)propValue).ToString(NumberFormatInfo.InvariantInfo);
					xmlElement =CreateBagXMLElement(xmlDoc, elemParentNode, propName, XMLDOUBLEELEMENT_NAME);
					SetXMLElementText(xmlDoc, xmlElement, _doubleValue);
				}

				else if ( propValue is String )
				{
					xmlElement =  CreateBagXMLElement(xmlDoc, elemParentNode, propName, XMLSTRINGELEMENT_NAME);
					SetXMLElementText(xmlDoc, xmlElement, propValue);
				}

				else if ( propValue is XPDateTime )
				{
					if ( propValue != null )
					{  
						// Property is a DateTime
						String _dateValue = FormatDate((XPDateTime)propValue);
						xmlElement = CreateBagXMLElement(xmlDoc, elemParentNode, propName, XMLDATEELEMENT_NAME);
						SetXMLElementText(xmlDoc, xmlElement, _dateValue);
					}
				}
				else if ( propValue is System.Array )
				{
					xmlElement = CreateBagXMLElement(xmlDoc, elemParentNode, propName, XMLARRAYELEMENT_NAME);

					// Get the array which was passed in
					System.Array val = (System.Array) propValue;
					// Only one-dimensional arrays are written. A jagged array's inner arrays are
					// elements, so they are written as nested A elements through the recursive
					// call. object[2,2] throws.
					if ( val.Rank > 1 )
					{
						throw new XPException("Cannot serialize 2D arrays, please use jagged arrays.");
					}

					// Get the number of dimensions and save it in the XML
					AddBagXMLElement(xmlDoc, 
						xmlElement, 
						XMLSAFEARRAY_NUMDIMS, 
						val.Rank );

					// Store the upper bound of each dimension, used to walk
					// the array indices
					XPArrayList upperBounds = new XPArrayList();

					// Only initialize the array if there aren't any
					// array lengths of -1
					bool bInitializeArray = true;

					// Allow for arrays with 0 dimensions
					if ( 0 == val.Rank )
					{
						bInitializeArray = false;
					}

					// Loop over all dims of the array
					for(int iIndex = 0; iIndex < val.Rank; iIndex++)
					{
						// Get the number of elements in this dimension
						// and put it in the bag
						// Don't store number of servers, store upperbound
						int iUpperBound = val.GetUpperBound(iIndex);

						upperBounds.Add(iUpperBound);
						
						// In the case that an empty array is passed in, don't step into the 
						// array generation code
						if (-1 == iUpperBound)
							bInitializeArray = false;

						AddBagXMLElement(xmlDoc, xmlElement, String.Format(XMLSAFEARRAY_DIMUBOUND_FMT, 
							iIndex), 
							iUpperBound);
					}

					// Don't crash when setting an array with
					// -1 in any of the dims
					if (bInitializeArray)
					{
						// This integer array will be treated as the array
						// index
						int[] arrayIndices = new int[val.Rank]; 

						// Don't start at the rightmost dimension, start at the leftmost
						for(int iIndices = 0; iIndices < val.Rank; ++iIndices)
						{
							arrayIndices[iIndices] = 0;
						}

						do
						{
							// Get the value of the current index
							String strName = ConvertIndexToString(arrayIndices);

							object obj = val.GetValue(arrayIndices);

							// Add the property bag element
							// Don't assume object is a string, pass in object
							if (obj != null)
								AddBagXMLElement(xmlDoc, xmlElement, strName, obj);
						}
						while(AdvanceArrayIndex(arrayIndices, upperBounds));
					}
				}

				else if ( propValue is IXPPropertyBag )
				{
					xmlElement = CreateBagXMLElement(xmlDoc, elemParentNode, propName, XMLOBJECTELEMENT_NAME);
					SerializeIntoXML(xmlDoc, xmlElement, (IXPPropertyBag)propValue);
				}
				else
				{
					// Unexpected value type, throw an error
					throw new XPException("Unexpected property bag element type: " + propValue);
				}
			}
			catch ( XPException e )
			{
				// XPExceptions pass through GetInstance; any other exception is wrapped in a new
				// XPException.
				throw XPException.GetInstance(e);
			}
			catch ( Exception e )
			{
				throw new XPException(e);
			}
		}

		/// <summary>
		/// <para>Internal method to create a XML element of the {@link XMLROOTELEMENT_NAME} type element</para>
		/// </summary>
		/// <param name="document">XML document for adding new XML node</param>
		/// <param name="elemParentNode">New XML node will be added as a child of the parent node</param>
		/// <param name="propName">Value of name attribute of the {@link XMLNAME_ATTRIBUTE} element which denotes 
		/// the key of the <tag, value> pair
		/// </param>
		/// <param name="tagName">String denoting tag for new element</param>
		/// <returns>New element created</returns>
		/// <exception>XPException If XPPropertyBag doesn't support the property type</exception>
		private XmlElement CreateBagXMLElement( XmlDocument xmlDoc,
			XmlNode rootElement,
			String propName,
			object tagName )
		{
			XmlElement childElement = null;

			// Create child element
			try
			{
				childElement = xmlDoc.CreateElement((String) tagName);
				childElement.SetAttribute(XMLNAME_ATTRIBUTE, propName);
				rootElement.AppendChild(childElement);
			}
			catch ( Exception e ) 
			{
				throw XPException.GetInstance(e);
			}

			return childElement;
		}

		/// <summary>
		/// 	<para>Internal method to format a DateTime as a String in the format: "MM/dd/yyyy HH:mm:ss"</para>
		/// </summary>
		/// <param name="date">DateTime to convert to a string</param>
		/// <returns>String representing the date in the format described in the method description </returns>
		/// <seealso cref="ParseXMLType"/>
		private String FormatDate(XPDateTime date)
		{
			// Fractional seconds and the DateTime kind are not written, so a round trip keeps
			// whole seconds only.
			return date.GetUnderlyingObject().ToString("MM/dd/yyyy HH:mm:ss", DateTimeFormatInfo.InvariantInfo);
		}

		/// <summary>
		/// 	<para>Internal method to add a TEXT_NODE children of an XML element node</para>
		/// </summary>
		/// <param name="document">XML document to which element belongs</param>
		/// <param name="elemNode">XML element containing new text node as its child</param>
		/// <param name="textVal">Text value of the new child node</param>
		private void SetXMLElementText(XmlDocument xmlDoc, XmlElement elemNode, object textVal)
		{ 
			XmlText textNode = xmlDoc.CreateTextNode((String) textVal);
			elemNode.AppendChild(textNode);
		}

		/// <summary>
		/// <para>Internal method to compare two values</para>
		/// 
		/// <para>Note: Supports String, int, double and XPDateTime</para>
		/// </summary>
		/// <param name="val1">Object to be compared</param>
		/// <param name="val2">Object to be compared</param>
		/// <returns>True if the objects are equal overwise false</returns>
		private bool CompareValues(object val1, object val2) 
		{    
			// checkpoint first before delving into type.

			if(!CompareTypes(val1,val2)) return(false);


			// base property bag types

			if(val1 is string || val1 is int || val1 is double) return(val1.Equals(val2));  


			// return for recursive type (old values) or type is not supported.            
			if (val1 is IXPPropertyBag)

			{        
				IXPPropertyBag oldPPBag = (IXPPropertyBag)val1;
				IXPPropertyBag newPPBag = (IXPPropertyBag)val2;

				if(!oldPPBag.Compare(newPPBag)) return(false);
			}

			// element-wise support for arrays.

			else if (val1 is System.Array)

			{
				System.Array oldArray = (System.Array)val1;
				System.Array newArray = (System.Array)val2;

				// Elements are compared in enumeration order, which for a rectangular array is row
				// by row.
				if (oldArray.Length != newArray.Length) return(false);

				IEnumerator oldIter = oldArray.GetEnumerator();
				IEnumerator newIter = newArray.GetEnumerator();
				while (oldIter.MoveNext() && newIter.MoveNext())
				{
					if (oldIter.Current == null || newIter.Current == null)
					{
						// A null element equals only another null element.
						if (oldIter.Current != newIter.Current) return(false);
					}
					else if (!CompareValues(oldIter.Current, newIter.Current)) return(false);
				}
			}

			// private support for dates.

			else if (val1 is XPDateTime) 

			{

				DateTime oldDate = ((XPDateTime)val1).GetUnderlyingObject();
				DateTime newDate = ((XPDateTime)val2).GetUnderlyingObject();

				return DateTime.Compare(oldDate, newDate)== 0;
			}
			// Any other matching type, such as a shared unsupported type, counts as equal without
			// comparing values.
			return(true);
		}

		/// <summary>
		/// <para>Internal method to compare the types of two objects </para>
		/// 
		/// <para>Supports: String, IXPPropertyBag, Integer, Double, Float and Long </para>
		/// </summary>
		/// <param name="val1">Object to be compared</param>
		/// <param name="val2">Object to be compared</param>
		/// <returns>True if the objects are the same type overwise false</returns>
		private bool CompareTypes(object val1, object val2) 
		{

			// val1 must not be null. Bags never store null, so values read from this bag satisfy
			// that.
			return(val1.GetType() == val2.GetType()); 
		}

		/// <summary>
		/// 	<para>Internal method to recursively add values to an Array type.</para>
		/// </summary> 
		/// <param name="array">Array to set to the given value</param>
		/// <param name="val">Value to insert into the array</param>
		/// <param name="jaggedIndices">List of indices for the Array</param>
		private static void ArraySetValue(System.Array toSet, object val, int[] jaggedIndices) 
		{
			// Walks down the jagged levels, one index per level: {1,2} sets toSet[1][2].
			if (jaggedIndices.Length == 1) 
				toSet.SetValue(val, jaggedIndices[0]);
			else
			{       	
				System.Array newToSet = (System.Array) toSet.GetValue(jaggedIndices[0]);
				int[] newJaggedIndices = ArrayStripStart(jaggedIndices);
				ArraySetValue(newToSet, val, newJaggedIndices);
			}
		}

		/// <summary>
		/// 	<para>Internal method to create a jagged Array of the given type and sizes.</para>
		/// </summary>
		/// <param name="array">Underlying type of objects contained in the array</param>
		/// <param name="val">Array of lengths of each element in the array (array.length 
		/// will produce a dimension of one)</param>
		/// <returns>The new array</returns>
		private static System.Array CreateArrayInstance(System.Type elementType, 
			int[] jaggedLengths) 
		{
			// jaggedLengths must be non-empty. Every level is an object array, so inner arrays are
			// stored as objects.
			System.Array toReturn = System.Array.CreateInstance(elementType, jaggedLengths[0]);

			if (jaggedLengths.Length > 1) 
			{
				int[] newJaggedLengths = ArrayStripStart(jaggedLengths);
				for (int i = 0; i < jaggedLengths[0]; i++)
					toReturn.SetValue(CreateArrayInstance(elementType, newJaggedLengths), i);
			}
			return toReturn;
		}

		/// <summary>
		/// 	<para>Internal method to strip a dimension from an array of sizes.</para>
		/// </summary>
		/// <param name="jaggedLengths">Array containing sizes to strip</param>
		/// <returns>The sizes without the first one.</returns>
		private static int[] ArrayStripStart(int[] jaggedLengths) 
		{
			// Drops the first length: {2,3,4} becomes {3,4}.
			int[] newArray = new int[jaggedLengths.Length - 1];
			System.Array.Copy(jaggedLengths, 1, newArray, 0, newArray.Length);
			return newArray;
		}

		/// <summary>
		/// 	<para>Internal method to load of XML document.</para>
		/// </summary>
		/// <param name="fileName"> name of xml file. It can be absolute path or relative to the current working
		/// directory.</param>
		public void LoadFromFile(string fileName)
		{
			try
			{
				// Existing entries are not removed before parsing, so loading into a used bag
				// combines old and loaded keys.
				xmlDocument.Load(fileName);

				// Determine that the XML document is there and processable
				XmlElement rootElement = this.xmlDocument.DocumentElement;

				// Note: DocumentElement LocalName for element is the element name and Name is prefix:element name so 
				// here we use LocalName

				if(null == rootElement || false == rootElement.LocalName.Equals(XMLROOTELEMENT_NAME))
				{
					throw new XPException("XML does not conform to Dalrilia XML standard: Cannot find root "
						+XMLROOTELEMENT_NAME
						+" element.");
				}

				VerifyVersion(rootElement);

				IXPPropertyBag bag = (IXPPropertyBag) this;

				ParseXMLPropertyBag(rootElement, bag);
			}
			catch ( Exception e )
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// 	<para>This method reads an XML document from an input stream.</para>
		/// </summary>
		/// <param name="stream">Stream containing the xml string</param>
		public void LoadFromInputStream( XPInputStream stream )
		{ 
			try
			{
				// The stream's underlying object must be a Stream; the stream is not closed here.
				xmlDocument.Load((Stream)stream.GetUnderlyingObject());

				// Determine that the XML document is there and processable
				XmlElement rootElement = this.xmlDocument.DocumentElement;

				// Make sure tag name is PTBAG
				// Note: DocumentElement LocalName for element is the element name and Name is prefix:element name so 
				// here we use LocalName
				if(null == rootElement ||  false == rootElement.LocalName.Equals(XMLROOTELEMENT_NAME))
				{
					throw new XPException("XML does not conform to Dalrilia XML "
						+ "standard: Cannot find root PTPROPERTYBAG element.");
				}

				// Verify version is supported
				VerifyVersion(rootElement);

				// Load the tags and values
				IXPPropertyBag bag = (IXPPropertyBag) this;
				ParseXMLPropertyBag(rootElement, bag);
			} 
			catch ( Exception e )
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// 	<para>This method returns the number of properties contained in the in property bag.</para>
		/// </summary>
		/// <returns>The number of properties contained in this property bag.</returns>
		public int GetCount()
		{
			try
			{
				return hashtableValues.GetSize();
			}
			catch ( Exception e )
			{
				throw XPException.GetInstance(e);
			}
		}
		
		/// <overloads>
		/// 	<para>Adds a name/value pair to the current XPPropertyBag. This method accepts as the value any one of the several data types that XPPropertyBag supports.</para>
		/// </overloads>
		/// <summary>
		/// 	<para>Stores int value for an int property specified by name.</para>
		/// </summary>
		/// <param name="property">Property name</param>
		/// <param name="_value">Property value</param>
		public void Write(string property, int _value)
		{
			try
			{
				property = FormatPropertyName(property);

				// Only writes and removals take the lock; reads and enumeration do not.
				lock(this)
				{
					hashtableValues.PutElement(property, _value);
				}
			}
			catch ( Exception e )
			{
				throw XPException.GetInstance(e);
			}
		}
		
		/// <summary>
		/// 	<para>Stores String value for an int property specified by name.</para>
		/// </summary>
		/// <param name="property">Property name</param>
		/// <param name="_value">Property value</param>
		public void Write(string property, string _value)
		{
			// Checked outside the try, so the XPIllegalArgumentException reaches the caller as is.
			throwIfNullValue(_value);

			try
			{
				property = FormatPropertyName(property);

				lock(this)
				{
					hashtableValues.PutElement(property, _value);
				}
			}
			catch ( Exception e )
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// 	<para>Stores IXPDateTime value for an int property specified by name.</para>
		/// </summary>
		/// <param name="property">Property name</param>
		/// <param name="_value">Property value</param>
		public void Write(string property, XPDateTime _value)
		{
			throwIfNullValue(_value);

			try
			{
				property = FormatPropertyName(property);

				lock(this)
				{
					hashtableValues.PutElement(property, _value);
				}
			}
			catch ( Exception e )
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// 	<para>Stores double value for an int property specified by name.</para>
		/// </summary>
		/// <param name="property">Property name</param>
		/// <param name="_value">Property value</param>
		public void Write(string property, double _value)
		{
			try
			{
				property = FormatPropertyName(property);

				lock(this)
				{
					hashtableValues.PutElement(property, _value);
				}
			}
			catch ( Exception e )
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// 	<para>Stores XPPropertyBag value for an int property specified by name.</para>
		/// 	<para>Note: Writing a field to a field.bag with write(array) after setting any other sub fields in the field.bag
		///     with write(HashOF) will cause the specification of the field.bag to be altered to have an additional field named the 
		///     same as the field.  If the write(array) is call first, this will not occur</para>
		/// </summary>
		/// <param name="property">Property name</param>
		/// <param name="_value">Property value</param>
		public void Write(string property, IXPPropertyBag _value)
		{
			throwIfNullValue(_value);
			try
			{
				property = FormatPropertyName(property);

				lock(this)
				{
					hashtableValues.PutElement(property, _value);
				}
			}
			catch ( Exception e )
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// 	<para>Stores Object[] value for an int property specified by name.</para>
		/// 	<para>Note: Writing a field to a  field.bag with write(Object[]) will cause the  specification of the field.bag
		///     to be altered to have an additional field named {@code property + ".0"} this ensure that the 
		///     returned type will be an array</para>
		/// </summary>
		/// <param name="property">Property name</param>
		/// <param name="_value">Property value</param>
		public void Write(string property, object[] _value)
		{
			throwIfNullValue(_value);
			try
			{
				property = FormatPropertyName(property);

				lock(this)
				{
					hashtableValues.PutElement(property, _value);
				}
			}
			catch ( Exception e )
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// 	<para>Stores Object[][] value for an int property specified by name.</para>
		/// 	<para>Note: Writing a field to a  field.bag with write(Object[][]) will cause the specification of the field.bag
		///     to be altered to have an additional field named {@code property + ".0"}, for each of the 
		///     outer items in the array, this will ensure that the returned type will be an array[] 
		///     of arrays.</para>
		/// </summary>
		/// <param name="property">Property name</param>
		/// <param name="_value">Property value</param>
		public void Write(string property, object[][] _value)
		{
			throwIfNullValue(_value);
			try
			{
				property = FormatPropertyName(property);

				lock(this)
				{
					hashtableValues.PutElement(property, _value);
				}
			}
			catch ( Exception e )
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// 	<para>Stores an Object as the value for an int property specified by name.</para>
		/// </summary>
		/// <param name="property">Property name</param>
		/// <param name="_value">Property value</param>
		public void Write(string property, object _value)
		{
			// Any value typed as object lands here, including values the serializer later rejects,
			// such as long or bool.
			throwIfNullValue(_value);
			try
			{
				property = FormatPropertyName(property);

				lock(this)
				{
					hashtableValues.PutElement(property, _value);
				}
			}
			catch ( Exception e )
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// 	<para>Returns the int value of the property named.</para>
		/// </summary>
		/// <param name="property">Name of property to retrieve int type</param>
		/// <returns>int value for the property named</returns>
		/// <exception  cref="ArgumentException">Thrown if the property value can not be case to an int for any reason.
		/// </exception>
		public int ReadAsInt(string property)
		{
			try
			{
				property = FormatPropertyName(property);
				// A missing key reads as 0, the same as a stored 0; LoadArray relies on this for
				// missing MAX entries. A non-int value throws.
				int returnVal = 0;
				object val = hashtableValues.GetElement(property);
				if (val != null)
					returnVal = (int)val; 
				return returnVal;
			}
			catch ( Exception e )
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// 	<para>Returns the String value of the property named.</para>
		/// </summary>
		/// <param name="property">Name of property to retrieve String type</param>
		/// <returns>String value for the property named</returns>
		public string ReadAsString(string property)
		{
			try
			{
				property = FormatPropertyName(property);
				object o = hashtableValues.GetElement(property);
				// Any stored type is turned into text through ToString, so ints and dates can be
				// read this way.
				string s = (o == null) ? null : o.ToString();
				return s;
			}
			catch ( Exception e )
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// 	<para>Returns the XPDateTime value of the property named.</para>
		/// </summary>
		/// <param name="property">Name of property to retrieve XPDateTime type</param>
		/// <returns>XPDateTime value for the property named</returns>
		public XPDateTime ReadAsXPDateTime(string property)
		{
			try
			{
				property = FormatPropertyName(property); 
				XPDateTime returnVal = (XPDateTime) hashtableValues.GetElement(property);
				return returnVal;
			}
			catch ( Exception e )
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// 	<para>Returns the double value of the property named.</para>
		/// </summary>
		/// <param name="property">Name of property to retrieve double type</param>
		/// <returns>double value for the property named</returns>
		public double ReadAsDouble(string property) 
		{ 
			try
			{
				property = FormatPropertyName(property); 
				// Unlike ReadAsInt, a missing key does not default: unboxing null throws.
				double returnVal = (double) hashtableValues.GetElement(property);
				return returnVal;
			}
			catch ( Exception e )
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// 	<para>Returns the IXPPropertyBag value of the property named.</para>
		/// </summary>
		/// <param name="property">Name of property to retrieve IXPPropertyBag type</param>
		/// <returns>IXPPropertyBag value for the property named</returns>
		public IXPPropertyBag ReadAsIXPPropertyBag(string property)
		{
			try
			{
				property = FormatPropertyName(property); 
				IXPPropertyBag returnVal = (IXPPropertyBag) hashtableValues.GetElement(property);
				return returnVal;
			}
			catch ( Exception e )
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// 	<para>Returns the Object value of the property named.</para>
		/// </summary>
		/// <param name="property">Name of property to retrieve Object type</param>
		/// <returns>Object value for the property named</returns>
		public object ReadAsObject(string property)
		{
			try
			{
				property = FormatPropertyName(property);
				object returnVal = hashtableValues.GetElement(property);
				return returnVal;
			}
			catch ( Exception e )
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// 	<para>Gets the Object 1D array from property value under specified name.</para>
		/// </summary>
		/// <param name="property">(String),  Name of value to be fetched</param>
		/// <returns>Object 1D array</returns>
		public object[] ReadAsObject1DArray(string property)
		{
			try
			{
				property = FormatPropertyName(property); 
				hashtableValues.GetElement(property);
				object[] returnVal= (object[]) hashtableValues.GetElement(property);
				return returnVal;
			}
			catch ( Exception e )
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// 	<para>Gets the Object 2D array from property value under specified name.</para>
		/// 
		/// 	<para>Note: always store 2D arrays as jagged
		/// 	and retrieve 2D jagged arrays</para>
		/// </summary>
		/// <param name="property">Name of value to be fetched</param>
		/// <returns>Object[][] Object 2D array</returns>
		public object[][] ReadAsObject2DArray(string property)
		{
        
            try
            {
                property = FormatPropertyName(property);
                // Get the contents of the hashtable for the get PTPropertyBag
                object objArray = hashtableValues.GetElement(property);

                int nRows = 0;
                int nCols = 0;

                /*
                * .Net represents a 2-d array here as object[][] NOT object[,]. But the 2-d array could
                * also be stored as a rectangular array, in which case it is converted to a jagged array.
                **/
                object new2DArray = null;
            
                // Conversion to Jagged Arrays, only if we have a Rectangular Array
                new2DArray = objArray as object[,];


                System.Array jagObjArray = null;
            
                // Parsed arrays are always nested object[], so this branch only applies to
                // rectangular arrays stored directly with Write.
                if(new2DArray != null) //ie we do have a Reactangular Array
                {
                    object[,] twoDArray = (object[,])new2DArray;

                    nRows = twoDArray.GetLength(0);
                    nCols = twoDArray.GetLength(1);

                    // Initialize the second array to the appropriate lengths
                    jagObjArray = System.Array.CreateInstance(typeof(object[]), nRows);

                    for (int nIndex = 0; nIndex < nRows; ++nIndex)
                    {
                        // Initialize the length of each row
                        jagObjArray.SetValue(System.Array.CreateInstance(typeof(object), nCols), nIndex);
                    }

                    // Run the elements of the twoDArray to a jagged array.
                    object[][] retJagArray = (object [][])Copy2DArrayToJagged2DArray((object[,])twoDArray, ref jagObjArray, nRows, nCols);

                    return retJagArray;
                }
            // Otherwise the objArray is expected to be a jagged array already,
            // which is returned as object[][]
                return Cast2DJagged(ReadAsObject(property));

            }
            catch ( Exception e )
            {
                throw XPException.GetInstance(e);
            }
		}

		/// <summary>
		/// 	Cast an object which is assumed to be a System.Array to
		/// 	a [][] type and do some error checking
		/// </summary>
		/// 
		/// <param name="toCast"></param>
		private static object[][] Cast2DJagged(object toCast)
		{
			if (toCast == null)
			{
				return null;
			}

			// Try to convert the incoming object to a series
			// of object[] from another jagged array type
			object[] objArray = (object[])toCast;

			// The rows themselves are not copied; the returned jagged array shares them with the
			// stored value.
			object[][] toJagged = new object[objArray.Length][];

			for(int iIndex = 0; iIndex < objArray.Length; ++iIndex)
			{
				toJagged[iIndex] = (object[]) objArray[iIndex];
			}

			return toJagged;
				
		}

		/// <summary>
		/// 	<para>This method will translate an XML string to a PTPropertyBag type structure and override the current instance of the property bag if there are previously loaded elements.  This method also support the loading of embedded XPPropertyBags.</para>
		/// </summary>
		/// <param name="xmlString">XML block for translation to a property bag</param>
		/// <exception cref="ArgumentException">Thrown if the passed in arguments is invalid e.g. the number of the each type does not match</exception>
		public void LoadFromXML(string xmlString)
		{
			// Check for valid XML and validate to be certain it is Dalrilia's PTBAG
			if (xmlString == null || xmlString.Length == 0)
			{
				// Rejected before parsing and outside the try, so it is not wrapped in an
				// XPException.
				throw new XPIllegalArgumentException("null XML string");
			}

			try
			{
				xmlDocument.LoadXml(xmlString);

				// Determine that the XML document isn't empty
				XmlElement rootElement = this.xmlDocument.DocumentElement;

				// Make sure tag name is PTBAG
				if(null == rootElement || false == rootElement.Name.Equals(XMLROOTELEMENT_NAME))
				{
					throw new XPException("Cannot find root propertybag element");
				}

				VerifyVersion(rootElement);

				IXPPropertyBag bag = (IXPPropertyBag) this;
	
				ParseXMLPropertyBag(rootElement, bag);
			}
			catch ( Exception e )
			{
				throw XPException.GetInstance(e);
			} 
		}

		/// <summary>
		/// 	<para>This method check the value for each properties of a specified XPPropertyBag against this XPPropertyBag.</para>
		/// </summary>
		/// <param name="propertyBag">PropertyBag to compare to this XPPropertyBag</param>
		/// <returns>Boolean value to determine if two XPPropertiesBags are the same</returns>
		private bool ComparePropertyBag(IXPPropertyBag propertyBag)
		{
			// First see if the property bags are the same size
			if(propertyBag.GetCount() != GetCount())
			{
				return(false);
			}

			// Now, check each of the property bags to ensure that their values are the same
			IXPEnumerator propKeys = GetEnumerator();

			// Note:  The following comparison actually checks against the value in
			// the underlying property bag being passed in

			while (propKeys.MoveNext()) 
			{
				// get the name of this property
				String property = (String) propKeys.GetCurrent();

				object objOldVal = ReadAsObject(property);
				object objNewVal = propertyBag.ReadAsObject(property);

				// should it be a property that the underlying bag doesn't have...
				// also assume that passing in null in as a value EQUALS not having
				// the key at all
				// One of these property bags could very well be empty, in this case
				// we need to return a failed property bag comparison rather
				// than throwing some run time error
				if (null == objNewVal)
				{
					// A key missing from the other bag makes the bags unequal rather than
					// throwing.
					return false;
				}

				// IfCompareValues fails for _any_ element we know that they are not equal
				if (false == CompareValues(objOldVal, objNewVal))
				{
					return false;
				}
			}

            // After comparing each of the ones that we have,
            // return true; if they are the same
            return true;
		}
 
		/// <summary>
		/// 	<para>Compares this property bag with another one</para>
		/// </summary>
		/// <param name="propBag">is the reference of the property bag being comapared</param>
		public bool Compare(IXPPropertyBag propBag) 
		{

			// first call the underlying property bag to see if  "this" and "propBag" are equal
			return ComparePropertyBag(propBag);
		}

		/// <summary>
		/// 	<para>This method translates an XML document expected in UTF-8 one-byte/char format passed in as a byte array into a XPPropertyBag format </para>
		/// </summary>
		/// <param name="xml">the XML document to be translated</param>
		public void LoadFromBinary(byte[] xml) 
		{
			try 
			{
				byte[] buf = xml; 
				MemoryStream byteStream = new MemoryStream(buf); 
				// XmlDocument.Load picks the encoding from a byte order mark or the declaration,
				// so input without either is read as UTF-8.
				xmlDocument.Load(byteStream); 
				XmlElement rootElement = this.xmlDocument.DocumentElement; 
				if(rootElement == null || !rootElement.Name.Equals(XMLROOTELEMENT_NAME)) 
				{ 
					throw new XPException("Cannot find root propertybag element"); 
				} 
				VerifyVersion(rootElement); 
				IXPPropertyBag bag = (IXPPropertyBag) this; 
				ParseXMLPropertyBag(rootElement, bag); 
			} 
			catch ( Exception e ) 
			{ 
				throw XPException.GetInstance(e); 
			}
		}

		/// <summary>
		/// 	<para>This method removes the element corresponding to the property from this XPPropertyBag </para>
		/// </summary>
		/// <param name="property">is the name of the element</param>
		public void Remove(string property)
		{
			try
			{
				property = FormatPropertyName(property);

				lock(this)
				{
					hashtableValues.RemoveElement(property);
				}
			}
			catch ( Exception e ) 
			{ 
				throw XPException.GetInstance(e); 
			} 
		}

		
		/// <summary>
		/// 	<para>Removes all items from the property bag.</para>
		/// </summary>
		public void RemoveAll()
		{
			try
			{
				lock(this)
				{
					hashtableValues.Clear();
				}
			}
			catch ( Exception e ) 
			{ 
				throw XPException.GetInstance(e); 
			} 
		}

		/// <summary>
		/// <para>This method translates an XPPropertyBag to a XML document in UTF-8 one-byte/char format which is returned inside a byte array</para>
		/// </summary>
		/// <param name="xmlFormat">default type of returned array</param>
		/// <returns>xml data as a byte array.</returns>
		public byte[] SaveToBinary(int xmlFormat) 
		{
			try
			{
				string sOutput = CreateXMLFromPropertyBag(this, XML_START_TAG_UTF8, false);
				// The bytes carry no byte order mark, and the declaration names no encoding, so
				// readers assume UTF-8, which matches.
				byte[] pOutput = Encoding.UTF8.GetBytes(sOutput);
				return pOutput;
			}
			catch ( Exception e ) 
			{ 
				throw XPException.GetInstance(e); 
			} 
		}

		/// <summary>
		/// 	<para>This method translates an XPPropertyBag to a XML document in UCS-2 two-byte/char format which is returned aas a String</para>
		/// </summary>
		/// <param name="xmlFormat">type of output format</param>
		/// <returns>XML data as a string</returns>
		public string SaveToXML(int xmlFormat) 
		{
			// Only format 0 is accepted.
			if (xmlFormat != 0)
			{
				throw new XPIllegalArgumentException("Invalid xml format");
			}

			// The returned string declares ucs-2, so it must be stored as UTF-16 to keep the
			// declaration accurate.
			return CreateXMLFromPropertyBag(this, XML_START_TAG_UCS2, false);
		}

		/// <summary>
		/// 	<para>This method returns a list of property names stored in the property bag.</para>
		/// </summary>
		/// <returns>list of property names stored in the property bag.</returns>
		public IXPEnumerator GetKeys()
		{
			try
			{
				return hashtableValues.GetKeys();
			}
			catch ( Exception e )
			{
				throw XPException.GetInstance(e);
			}
		}

		public IXPEnumerator GetEnumerator()
		{
			try 
			{
				return hashtableValues.GetKeys();
			}
			catch ( Exception e )
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// 	<para>Saves this property bag as an XML file to the specified location</para>
		/// </summary>
		/// <param name="fileName">Path and/or filename to be output to.</param>
		public void SaveToFile (String fileName) 
		{
			if (fileName == null)
			{
				throw new XPIllegalArgumentException("Null file name");
			}

			try 
			{
				FileInfo fileInfo = new FileInfo(fileName);
				// CreateText writes UTF-8 and overwrites any existing file at that path.
				StreamWriter sw = fileInfo.CreateText();
				String sOutput = CreateXMLFromPropertyBag(this, XML_START_TAG_UTF8, false);
				sw.Write(sOutput);
				sw.Close();
			}
			catch ( Exception e )
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// 	<para>Creates a clone of this XPPropertyBag</para>
		/// </summary>
		public IXPPropertyBag Clone()
		{
			XPPropertyBag o = new XPPropertyBag();

			try
			{   
				XPHashtable cldHashtableValues = (XPHashtable)hashtableValues.Clone();
				XmlDocument cldXmlDocument = (XmlDocument)this.xmlDocument.Clone();
				// The resolver is set again on the copied document.
				cldXmlDocument.XmlResolver = null;

				// Set the internal collections of the cloned bag
				o.hashtableValues = cldHashtableValues;
				o.xmlDocument = cldXmlDocument;

				return o;
			}
			catch ( Exception e )
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// 	Throw an exception if param value is null.
		/// </summary>
		/// <param name="value">Value of any type.</param>
		private void throwIfNullValue(object value)
		{
			if (value == null)
			{
				throw new XPIllegalArgumentException("XPPropertyBag cannot store null values");
			}
		}

		/// <summary>
		/// 	Return an Unboxed Jagged-2d Array method copy values from a Unboxed 2d Array
		/// 	into a Unboxed Jagged-2d Array
		/// </summary>
		/// 
		/// <returns>
		/// 	Returns the 2d array.
		/// </returns>
		/// 
		/// <param name="twoDimArray">
		/// 	The array to convert.
		/// </param>
		private static System.Array Copy2DArrayToJagged2DArray(object[,] twoDimArray, ref System.Array jagged2DArray,
			int cols, int rows)
		{
			try
			{
				for (int nCol = 0; nCol < rows; ++nCol)
				{
					for (int nRow = 0; nRow < cols; ++nRow)
					{
						// Get the old value in the array
						// which is a PTPropertyBag
						Object oldValue = twoDimArray[nRow, nCol];
						((System.Array)jagged2DArray.GetValue(nRow)).SetValue(oldValue, nCol);
					}
				}
			}
			catch ( Exception e )
			{
				throw XPException.GetInstance(e);
			}

			return jagged2DArray;
		}

		/// <summary>
		/// 	<para>toString() method for human readable debug information {@link IXPPropertyBag:SaveToXML}.</para>
		/// </summary>
		public override String ToString()
		{
			// Serializes the whole bag, so it throws when the bag holds a value type that
			// AddBagXMLElement does not support.
			return SaveToXML(0);  
		}
	}

	/// <summary>
	/// 	<para>The XPRandom class is wrapper class for .Net's {@link System.Random} class.

	/// 	It delegates all its methods to the underlying .Net Random object without any alterations
	/// </para>
	/// </summary>
	/// <exclude/>
	public class XPRandom
	{
		/// <summary>
		/// 	The underlying System.Random object.
		/// </summary>
		private System.Random r;

		/// <summary>
		/// <para>Default constructor to create a XPRandom object.</para>
		/// </summary>
		public XPRandom()
		{
			try
			{
				r = new System.Random();
			}
			catch ( Exception e )
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// <para>Constructor to create a XPRandom object passing in an int used to
		/// create the required seed.</para>
		/// </summary>
		/// <param name="seed"></param>
		public XPRandom(int seed)
		{
			try
			{
				r = new System.Random(seed);
			}
			catch ( Exception e )
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// <para>method to get next random integer.</para>
		/// </summary>
		/// <returns>int random integer</returns>
		public int NextInt()
		{
			try
			{
				// Next returns a value from 0 up to, but not including, int.MaxValue.
				return r.Next();
			}
			catch ( Exception e )
			{
				throw XPException.GetInstance(e);
			} 
		}

		// Method to get a random integer in Hexadecimal
		public String NextHex()
		{
			try
			{
				// The value is never negative, so the hex form is lowercase with no padding: 255
				// gives "ff".
				return Convert.ToString(this.NextInt(), 16);
			} 
			catch ( Exception e )
			{
				throw XPException.GetInstance(e);
			}
		}
	}
}
