using System;

namespace com.dalrilia.openfoundation.internationalization
{
/// <summary>
/// Supports the following interface behaviors:
///   * retrieve String values from the resource specific to a language using
///        GetString( messageID, messageFileName, language, argValue0...);
///   * interacts transparently with existing translation functions by providing additional
///        GetString(...) methods.
///   
/// IXPResourceManager instances must be session scoped.
/// </summary>
public interface IXPResourceManager
{
            /// Locates the resource specific to the argument language, retrieves the argMessageID/argValue.
    String GetString(int messageID, String messageFileName, String language);

            /// Locates the resource specific to the argument language, retrieves the argMessageID/argValue
            /// and substitutes the argument values into the result.
    String GetString(int messageID, String messageFileName, String language, Object argValue0);

            /// Locates the resource specific to the argument language, retrieves the argMessageID/argValue
            /// and substitutes the argument values into the result.
    String GetString(int messageID, String messageFileName, String language, Object argValue0, Object argValue1);

            /// Locates the resource specific to the argument language, retrieves the argMessageID/argValue
            /// and substitutes the argument values into the result.
    String GetString(int messageID, String messageFileName, String language, Object argValue0, Object argValue1, Object argValue2);
            
            /// Locates the resource specific to the argument language, retrieves the argMessageID/argValue
            /// and substitutes the argument values into the result.
    String GetString(int messageID, String messageFileName, String language, Object argValue0, Object argValue1, Object argValue2, Object argValue3);
}
}
