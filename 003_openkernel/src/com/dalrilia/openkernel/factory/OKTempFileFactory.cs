/*
 * Creates the resource-management (temporary file) service. The context overload takes a lock,
 * reads the opentempfile component, and passes the context's log and counter services as extra
 * constructor arguments to the AOKFactory base getInstance. The path overload builds a fresh
 * configuration holding only the temp-file-path setting and delegates to the context overload. All
 * failures are rethrown through XPException.GetInstance.
 */
namespace com.dalrilia.openkernel.factory
{
    using com.dalrilia.openfoundation.util;
    using com.dalrilia.openkernel.config;
    using com.dalrilia.openkernel.exceptions;
    using com.dalrilia.openkernel.resource;
    using System;

    public class OKTempFileFactory : AOKFactory
    {
        private static readonly string ASSEMBLY_CONTAINING_CLASS = "opentempfile";
        private static readonly System.Type CLASS_TYPE_FOR_CACHING = typeof(IOKResourceMgmtService);
        /// <summary>
        /// Key of the setting that holds the temp folder path; the path overload writes the same
        /// literal.
        /// </summary>
        public const string FILE_PATH_CONFIG_SETTING = "tempfile:temp-file-path";
        private const string CLASS_NAME_TO_CREATE = "com.dalrilia.openkernel.impl.resource.ResourceMgmtService";
        private static readonly string COMPONENT_TYPE = "http://www.dalrilia.com/config/component/types/opentempfile";

        private OKTempFileFactory()
        {
        }

        public static IOKResourceMgmtService getInstance(IOKContext icmContext)
        {
            try
            {
                if (icmContext == null)
                {
                    throw new OKInvalidParamException("OKTempFileFactory.getInstance: icmContext was null.");
                }
                lock (typeof(OKTempFileFactory))
                {
                    IOKComponent component = icmContext.getComponentByType(COMPONENT_TYPE);
                    // Log and counter services come from the same context, each under its own
                    // factory lock taken while this one is held.
                    object[] extraClassArgs = new object[] { OKLogFactory.getInstance(icmContext), OKCounterFactory.getInstance(icmContext) };
                    return (IOKResourceMgmtService) getInstance(component, CLASS_TYPE_FOR_CACHING, "com.dalrilia.openkernel.impl.resource.ResourceMgmtService", ASSEMBLY_CONTAINING_CLASS, extraClassArgs);
                }
            }
            catch (Exception exception)
            {
                throw com.dalrilia.openfoundation.util.XPException.GetInstance(exception);
            }
        }

        /// <summary>
        /// Each call creates a new context named "Temp File Config", so calls share no
        /// configuration here; the lock is taken only inside the delegated call.
        /// </summary>
        public static IOKResourceMgmtService getInstance(string sTempFolderPath)
        {
            try
            {
                IOKContext icmContext = OKConfigFactory.createEmptyInstance("Temp File Config");
                IOKComponent component = GetOrCreateComponent(icmContext, COMPONENT_TYPE);
                IOKSetting setting = component.createSetting("tempfile:temp-file-path");
                setting.setValue(sTempFolderPath);
                return getInstance(icmContext);
            }
            catch (Exception exception)
            {
                throw com.dalrilia.openfoundation.util.XPException.GetInstance(exception);
            }
        }
    }
}
