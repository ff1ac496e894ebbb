using System;
using System.IO;
using System.Resources;

using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.internationalization	{
	/// <summary>
	/// The class simulates Java's ResourceBundle Class.
	/// </summary>
	public class XPResourceSet : IXPResourceSet {
		/// <summary>
		/// Base name given to CreateFileBasedResourceSet. It is also the file path handed to
		/// XPPropertyBag.LoadFromFile, and it is quoted in the "no string" fallback text.
		/// </summary>
		private string			baseName;
		/// <summary>
		/// Filled only in name/value-pair mode. In that mode messageArr stays null.
		/// </summary>
		private XPHashtable		messagesMap;
		/// <summary>
		/// Filled only in message mode. An entry is a message and its index is its id.
		/// </summary>
		private string[]		messageArr;
		/// <summary>
		/// Set before LoadResource runs. It picks both the property item that is read and the way
		/// that item is parsed.
		/// </summary>
		private bool			loadNameValuePair = false;		

		/// <summary>
		/// Private constructor. Clients must not use this.
		/// </summary> 
		private XPResourceSet() {
		}
	
		/// <summary>
		/// Reads one array item from the properties file into messagesMap or messageArr. Any
		/// failure comes out as an XPException.
		/// </summary>
		private void LoadResource() {
			try {
				XPPropertyBag properties = new XPPropertyBag();
				properties.LoadFromFile(baseName);
				// loadNameValuePair is only true if we are loading an ErrorCodes RS.
				// Otherwise we assume we are loading a message RS.
				String itemName = loadNameValuePair ? "arrErrorCodes" :  "arrMsgs";

				// Load the array of ErrCodes or Messages with Key-Value pairs.
				Object messagesArray =  properties.ReadAsObject(itemName);
				// ReadAsObject may give null when the item is absent. LoadArrayToHashtable turns
				// that into an argument error.
				LoadArrayToHashtable(messagesArray);
			}
			catch (Exception e) {
				throw XPException.GetInstance(e);
			}
		}

		// load a hashtable with the keys and string that are placed in the array
		private void LoadArrayToHashtable(Object array) {
			// This error is thrown before the try below. It reaches the caller through the catch
			// in LoadResource.
			if (array==null) {
				throw new XPIllegalArgumentException("Resource File is Empty or Unparseable");
			}
						
			try
			{
				// The cast throws InvalidCastException if the item is not an array. The catch
				// below wraps it.
				Array messagesArray = (Array)array;
				int len = messagesArray.Length;

				if (loadNameValuePair) {
					Object key=null;
					Object value=null;
					
					// create a hashtable, so we can assign resource value based on resource key, not just index
					messagesMap = new XPHashtable();

					// The array is read as flat pairs at indexes (0,1), (2,3) and so on. With an
					// odd length, GetValue(i+1) throws on the last pass and the whole load fails.
					for (int i=0; i<len; i+=2) {
						// switch the key and value pairs, the ErrorCodes.x, which do 
						// not have the "message." on it's id, store in the properties file
						// with the key/value pair switched
						value = messagesArray.GetValue(i+1);
						key = messagesArray.GetValue(i);

						// A null on either side rejects the whole file, not just that pair.
						if (value==null || key==null) {
							throw new NullReferenceException("Key or Value in the resource file is null");
						}

						// The odd-index entry becomes the lookup key and the even-index entry
						// becomes the stored value. For example, {"X", "Y"} makes GetString("Y")
						// return "X".
						messagesMap.PutElement(value, key);
					}
				}
				else {
					// load the string into the array
					messageArr = new string[len];
					// Null entries are left null here. GetString later reports them with the "no
					// string" text.
					for (int i=0; i<len; i++) {
						if (messagesArray.GetValue(i)!=null) {
							// An entry that is not a string throws InvalidCastException and fails
							// the load.
							messageArr[i] = (string)messagesArray.GetValue(i);
						}
					}
				}
			}
			catch (Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Creates a FileBasedResourceSet object for reading properties file data.
		/// </summary>
		/// <param name="baseName">The base name of a properties file data. 
		/// For example if you are interested in getting access to data from 'XPErrorCodes_zh_CN.properties' and  
		/// 'XPErrorCodes_en_US.properties' files, then your input would 'XPErrorCodes'.
		/// Note: If you want a to get access to ErrorCode messages then you must pass in the above base name 'XPErrorCodes'. 
		/// Otherwise you will need to provide a fully qualified/classpath based resource file name.
		/// Ex: com.dalrilia.openfoundation.internationalization.XPErrorCodes
		/// </param>
		/// <returns>
		/// A new <CODE>FileBasedResourceSet</CODE> for the given base name.
		/// </returns>
		/// <exception cref="XPException">
		/// If an error occurs while trying to create a 
		/// <CODE>FileBasedResourceSet</CODE> for the given base name.
		/// </exception>
		public static IXPResourceSet CreateFileBasedResourceSet(string baseName)	{
			try	{
				XPResourceSet resourceSet = new XPResourceSet();
				resourceSet.baseName = baseName;
				
				// The mode depends only on whether "ErrorCodes" appears anywhere in the name,
				// case-sensitive. A null name throws here and is reported by the catch below.
				if (resourceSet.baseName.IndexOf("ErrorCodes")!=-1) {
					// this key-value pair where value is the 1st entry with key its second are switched, so a 
					// lookup can be performed based on actual code number, instead of the resource  label
					// this is only true for the ErrorCodes.x file.
					resourceSet.loadNameValuePair = true;
				}

				// loadNameValuePair must already be set, because LoadResource reads it to choose
				// the item name.
				resourceSet.LoadResource();

				return(resourceSet);
			}
			catch (Exception ex){
				// The base name is added to the message, even when LoadResource has already
				// wrapped the cause.
				XPException xpEx = XPException.GetInstance("Problem loading resource file \"" + baseName + "\": "  
							+ ex.Message, ex);
				
				throw xpEx;
			}
		}

		/// <summary>
		/// Gets a localized string from the current <CODE>FileBasedResourceSet</CODE>.
		/// </summary>
		/// <param name="key"> The key that is associated with this particular resource string. (Such as XPErrorCodes.ERROR_APPLICATION).</param>
		/// <returns> The localized string as a result of looking it up in the current fileBasedResourceSet using the given key.</returns>
		public string GetString(string key)	{
			try	{
				Object returnValue = null;
				
				// In pair mode the key is looked up as given. Otherwise it must be a decimal index
				// into messageArr.
				if (this.loadNameValuePair) {
					returnValue = this.messagesMap.GetElement(key);
				} else
				{
					try	{
						// A non-numeric key makes Convert.ToInt32 throw FormatException, and the
						// outer catch wraps it. A null key converts to 0 and returns entry 0. A
						// negative or too-large index falls into the catch below.
						returnValue=this.messageArr[Convert.ToInt32(key)];
					}
					catch (System.IndexOutOfRangeException)	{
						returnValue=null;
					}
				}
				// should NOT get null returned and the following line is a failsafe for a code bug
				if (returnValue==null) {
					// A missing entry returns readable text instead of null. For example: "There
					// is no string associated with the key 7 in Msgs".
					returnValue="There is no string associated with the key " + key + 
													" in " + this.baseName;
				}
				// In pair mode the value comes straight from the file array. A non-string value
				// fails this cast.
				return((string)returnValue);
			}
			catch (Exception ex){
				throw XPException.GetInstance(ex);
			}		
		}	

		/// <summary>
		/// Gets a localized string from the current <CODE>FileBasedResourceSet</CODE>.
		/// </summary>
		/// <param name="iStringID"> The ID that is associated with this particular resource string. (Such as XPErrorCodes.ERROR_ENTRY_POINT_NON_NULL).</param>
		/// <returns> The localized string as a result of looking it up in the current fileBasedResourceSet using the given string ID.</returns>
		public string GetString(int iStringID)	{
			// Pair mode has no message array. This check is outside any try, so the exception is
			// not wrapped.
			if (this.loadNameValuePair) {
				throw new XPIllegalArgumentException("GetString expects a key of type string not int");
			}
			
			string returnValue;
			try	{
				// A negative id also lands in the catch below.
				returnValue = this.messageArr [iStringID];
			}
			catch (System.IndexOutOfRangeException)	{
				returnValue = null;
			}
			// should never happen and following is failsafe for dev errors/must not be hardcoded.
			if (returnValue == null) {
				returnValue = "There is no string associated with the key " + iStringID + 
											" in " + this.baseName;
			}
			return(returnValue);
		}	

		/// <summary>
		/// Looks up a localized string in the current <CODE>FileBasedResourceSet</CODE> object using the given
		/// key, formats the string by replacing each argument's string representation 
		/// into the result and returns that formatted string. 
		/// </summary>
		/// <param name="key">The key that is associated with this particular resource string. </param>
		/// <param name="argValue0">The first argument whose string representation is to be substituted into the result string.</param>
		/// <returns>
		/// The resource string that is looked up using the given key is returned with the 
		/// string representation of the given argument substituted into the result.
		/// <BR>
		/// For example, if the string associated with the key "example.Key" is of the form 
		/// "This is {0}", this method will substitute the given argument-value, "LithiumyColor"
		/// in place of the bracketed {0} in the resource string and then format the returned
		/// string into "This is LithiumyColor".
		/// </returns>
		public string GetString(string key, Object argValue0)	{
			try {
				// Formatting is also applied to the fallback "no string" text when the key is
				// missing.
				String formattedMsg = XPResourceManager.FormatMessage(GetString(key), argValue0);
				return(formattedMsg);
			}
			catch (Exception ex){
				throw XPException.GetInstance(ex);
			}		
		}

		/// <summary>
		/// Looks up a localized string in the current <CODE>FileBasedResourceSet</CODE> object using the given
		/// key, formats the string by replacing each argument's string representation 
		/// into the result and returns that formatted string. 
		/// </summary>
		/// <param name="key">The key that is associated with this particular resource string. </param>
		/// <param name="argValue0">The first argument whose string representation is to be substituted into the result string.</param>
		/// <param name="argValue1">The second argument whose string representation is to be substituted into the result string.</param>
		/// <returns>
		/// The resource string that is looked up using the given key is returned with the 
		/// string representations of the given arguments substituted into the result.
		/// <BR>
		/// For example, if the string associated with the key "example.Key" is of the form 
		/// "This is {0} {1}", this method will substitute the given argument-values, "Lithiumy", 
		/// and "Color" in place of the bracketed {0} and {1} in the resource string and then 
		/// format the returned string into "This is Lithiumy Color".
		/// </returns>
		public string GetString(string key, Object argValue0, Object argValue1)	{
			try {
				String formattedMsg = XPResourceManager.FormatMessage(GetString(key), argValue0, argValue1);
				return(formattedMsg);
			}
			catch (Exception ex){
				throw XPException.GetInstance(ex);
			}		
		}

		/// <summary>
		/// Looks up a localized string in the current <CODE>FileBasedResourceSet</CODE> object using the given
		/// key, formats the string by replacing each argument's string representation 
		/// into the result and returns that formatted string. 
		/// </summary>
		/// <param name="key">The key that is associated with this particular resource string. </param>
		/// <param name="argValue0">The first argument whose string representation is to be substituted into the result string.</param>
		/// <param name="argValue1">The second argument whose string representation is to be substituted into the result string.</param>
		/// <param name="argValue2">The third argument whose string representation is to be substituted into the result string.</param>
		/// <returns>
		/// The resource string that is looked up using the given key is returned with the 
		/// string representations of the given arguments substituted into the result.
		/// <BR>
		/// For example, if the string associated with the key "example.Key" is of the form 
		/// "This {0} is {1}{2}", this method will substitute the given argument-values, "is", "Lithiumy", 
		/// and "Color" in place of the bracketed {0}, {1}, and {2} in the resource string and then 
		/// format the returned string into "This is Lithiumy Color".
		/// </returns>
		public string GetString(string key, Object argValue0, Object argValue1, Object argValue2)	{
			try {
				String formattedMsg = XPResourceManager.FormatMessage(GetString(key), argValue0, argValue1, argValue2);
				return(formattedMsg);
			}
			catch (Exception ex){
				throw XPException.GetInstance(ex);
			}		
		}

		/// <summary>
		/// Looks up a localized string in the current <CODE>FileBasedResourceSet</CODE> object using the given
		/// key, formats the string by replacing each argument's string representation 
		/// into the result and returns that formatted string. 
		/// </summary>
		/// <param name="key">The key that is associated with this particular resource string. </param>
		/// <param name="argValue0">The first argument whose string representation is to be substituted into the result string.</param>
		/// <param name="argValue1">The second argument whose string representation is to be substituted into the result string.</param>
		/// <param name="argValue2">The third argument whose string representation is to be substituted into the result string.</param>
		/// <param name="argValue3">The fourth argument whose string representation is to be substituted into the result string.</param>
		/// <returns>
		/// The resource string that is looked up using the given key is returned with the 
		/// string representations of the given arguments substituted into the result.
		/// <BR>
		/// For example, if the string associated with the key "example.Key" is of the form 
		/// "This {0} is {1}{2} {3}", this method will substitute the given argument-values, "is", "Lithiumy", 
		/// and "Color" in place of the bracketed {0}, {1}, {2} and {3} in the resource string and then 
		/// format the returned string into "This is Lithiumy Color".
		/// </returns>
		public string GetString(string key, Object argValue0, Object argValue1, Object argValue2, Object argValue3)	{
			try {
				String formattedMsg = XPResourceManager.FormatMessage(GetString(key), argValue0, argValue1,
																		argValue2, argValue3);
				return(formattedMsg);
			}
			catch (Exception ex){
				throw XPException.GetInstance(ex);
			}		
		}
	}
}
