/*
 * Declares named messaging. Handlers register and unregister under a name with a parameter object,
 * and SendTo passes bytes to a destination name. Names come from GenCompName, which combines a
 * config component with three strings, or from GenUniqName with a prefix. GetErrorInfo returns the
 * error as a string.
 */
using System;

namespace com.dalrilia.openkernel.pmb
{
    public interface IOKPmb
    {
        bool RegisterHandler(string strName, IOKPmbListener handler, Object param);
        bool UnRegisterHandler(string strName, IOKPmbListener handler, Object param);
        bool SendTo(string strDest, byte[] arrbyteMessage);
        string GenCompName(com.dalrilia.openkernel.config.IOKComponent cConfig, string strAppName, string strGroupName, string strMessageType);
        string GenUniqName(string strPrefix);
        IOKPmbNaming GetNamingService();
        string GetErrorInfo();
    }
}
