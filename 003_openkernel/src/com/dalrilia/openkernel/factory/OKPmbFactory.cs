/*
 * Supplies IOKPmbService instances in two ways. With a context, it finds or creates the pmb
 * component and lets the AOKFactory base getInstance build or return the object. Without a
 * context, it loads the named class from the "pmb" assembly by dynamic discovery and calls its
 * init method by reflection. Both paths run under a lock on this type, and every failure leaves
 * through XPException.GetInstance.
 */
namespace com.dalrilia.openkernel.factory
{
    using com.dalrilia.openfoundation.reflect;
    using com.dalrilia.openfoundation.util;
    using com.dalrilia.openkernel.config;
    using com.dalrilia.openkernel.exceptions;
    using com.dalrilia.openkernel.pmb;
    using System;

    public class OKPmbFactory : AOKFactory
    {
        /// <summary>
        /// Assembly name given to dynamic discovery; it has the same value as OKModules.PMB.
        /// </summary>
        private static readonly string ASSEMBLY_CONTAINING_CLASS = "pmb";
        private static readonly System.Type CLASS_TYPE_FOR_CACHING = typeof(IOKPmbService);
        private const string CLASS_NAME_TO_CREATE = "com.dalrilia.pmb.PmbService";
        private static readonly string COMPONENT_TYPE = "http://www.dalrilia.com/config/component/types/pmb";

        /// <summary>
        /// Private constructor, so the class is used only through its static methods.
        /// </summary>
        private OKPmbFactory()
        {
        }

        public static IOKPmbService getInstance(IOKContext icmContext)
        {
            try
            {
                // This parameter exception is caught by the outer catch and rethrown through
                // XPException.GetInstance, like any other failure.
                if (icmContext == null)
                {
                    throw new OKInvalidParamException("OKPmbFactory.getInstance: icmContext was null.");
                }
                // OKPmbFactory1 takes this same type lock, so creation through either factory is
                // serialized.
                lock (typeof(OKPmbFactory))
                {
                    IOKComponent component = GetOrCreateComponent(icmContext, COMPONENT_TYPE);
                    // Passes null as the extra constructor arguments, unlike the shared-cache and
                    // temp-file factories.
                    return (IOKPmbService) getInstance(component, CLASS_TYPE_FOR_CACHING, "com.dalrilia.pmb.PmbService", ASSEMBLY_CONTAINING_CLASS, null);
                }
            }
            catch (Exception exception)
            {
                throw com.dalrilia.openfoundation.util.XPException.GetInstance(exception);
            }
        }

        /// <summary>
        /// Each call discovers and initializes a new object; nothing here stores or reuses it.
        /// </summary>
        public static IOKPmbService getInstance()
        {
            try
            {
                lock (typeof(OKPmbFactory))
                {
                    IOKPmbService service = null;
                    try
                    {
                        // If the class can't be found or created, the full exception text is
                        // written to XPSystem.Out and the error is rethrown as OKFactoryException
                        // with the original as its cause.
                        service = (IOKPmbService) XPDynamicDiscovery.GetObject("com.dalrilia.pmb.PmbService", ASSEMBLY_CONTAINING_CLASS);
                    }
                    catch (Exception exception)
                    {
                        XPSystem.Out.WriteLine(XPFormat.Format("Error in OKPmbFactory.getInstance, unable to create object with name '{0}' in assembly or JAR file '{1}'.  Exception is: {2}", new object[] { "com.dalrilia.pmb.PmbService", ASSEMBLY_CONTAINING_CLASS, com.dalrilia.openfoundation.util.XPException.ExceptionToString(exception) }));
                        throw new OKFactoryException(XPFormat.Format("Error in OKPmbFactory.getInstance, unable to create object with name '{0}' in assembly or JAR file '{1}'.", new object[] { "com.dalrilia.pmb.PmbService", ASSEMBLY_CONTAINING_CLASS }), exception);
                    }
                    // Empty array used only to describe argument types in the error message, since
                    // init is invoked with no arguments.
                    object[] args = new object[0];
                    try
                    {
                        XPReflect.InvokeMethod(service, INIT_METHOD_NAME);
                    }
                    catch (XPNoSuchMethodException exception2)
                    {
                        string str = AOKFactory.DescribeTypes(args);
                        XPSystem.Out.WriteLine(XPFormat.Format("Error in OKPmbFactory.getInstance calling {0} method of {1} class with argument(s) of type {2}.  Exception is: {3}", new object[] { INIT_METHOD_NAME, "com.dalrilia.pmb.PmbService", str, com.dalrilia.openfoundation.util.XPException.ExceptionToString(exception2) }));
                        throw new OKFactoryException(XPFormat.Format("Error in OKPmbFactory.getInstance calling {0} method of {1} class with argument(s) of type {2}.", new object[] { INIT_METHOD_NAME, "com.dalrilia.pmb.PmbService", str }), exception2);
                    }
                    catch (XPInvocationTargetException exception3)
                    {
                        // An exception thrown inside init is unwrapped so the caller sees its real
                        // cause.
                        throw exception3.GetCauseException();
                    }
                    return service;
                }
            }
            catch (Exception exception4)
            {
                throw com.dalrilia.openfoundation.util.XPException.GetInstance(exception4);
            }
        }
    }
}
