using System;

namespace com.dalrilia.openfoundation.internationalization
{
/// Encapsulates locale-specific Strings.
/// Provides access methods that retrieve locale-specific Strings:
///   --  GetString( key, argValue...);
///   --  GetString( key);
/// Provides a consistent means of handling locale-specific String substitutions.
///
/// IXPResourceSets must always be session-level scoped.
public interface IXPResourceSet
{
    String GetString(String key);
    String GetString(int ikey);
    String GetString(String key, Object argValue0);
    String GetString(String key, Object argValue0, Object argValue1);
    String GetString(String key, Object argValue0, Object argValue1, Object argValue2);
    String GetString(String key, Object argValue0, Object argValue1, Object argValue2, Object argValue3);
}
}
