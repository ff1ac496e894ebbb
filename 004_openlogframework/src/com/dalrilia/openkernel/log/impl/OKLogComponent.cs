/*
 * OKLogComponent wraps an OLComponent that it defines on the log service's current
 * SenderApplication, and forwards every call to it through getUnderlyingComponent. Each call reads
 * the service's application again, and if the application has changed since the last call, the
 * component is defined again under the same name on the new one before the call is forwarded. The
 * methods that take an IOKLogLevel, and the Is*Enabled queries, catch any exception, print it
 * through LogLogger and return a fallback. The string-level and Enable* methods let exceptions
 * reach the caller. The constructor must define the component first, because a later redefinition
 * reads the name from the cached component.
 */
using System;
using com.dalrilia.openlog;
using com.dalrilia.openlog.impl.util;
using com.dalrilia.openlog.impl;
namespace com.dalrilia.openkernel.log.impl
{
    public class OKLogComponent : OLObject, OpenLogComponent, IOKLogComponent
    {
        /// <summary>
        /// The component defined on m_applicationCached. A redefinition reads its name, so it must
        /// never be null once the constructor returns.
        /// </summary>
        private OLComponent m_componentCached;
        /// <summary>
        /// The application that m_componentCached was defined on. It is compared by reference with
        /// the service's current application to decide whether to redefine the component.
        /// </summary>
        private SenderApplication m_applicationCached;
        private OKLogService m_service;

        public virtual OLComponent getUnderlyingComponent()
        {
            // This is read on every call, so a change of application at the service takes effect
            // on the next use of this wrapper with no notice needed. For example, if "Db" was
            // defined on application A and the service now returns B, then "Db" is defined on B
            // and the cache is updated.
            SenderApplication app = m_service.getApplication();

            // Store cached fields
            if (m_applicationCached != app)
                initialize(app, m_componentCached.GetName());

            return m_componentCached;
        }

        private void initialize(SenderApplication application, System.String componentName)
        {
            // The field is assigned before the next line runs, because that line calls
            // defineComponent through the field rather than through the parameter.
            m_applicationCached = application;
            m_componentCached = m_applicationCached.defineComponent(componentName);
        }

        public OKLogComponent(OKLogService service, System.String componentName)
        {
            m_service = service;
            // This fills both cached fields, so the first getUnderlyingComponent call finds them
            // set and only redefines if the application has changed since construction.
            initialize(service.getApplication(), componentName);
        }
        public override System.String GetName()
        {
            try
            {
                return getUnderlyingComponent().GetName();
            }
            catch (System.Exception t)
            {
                LogLogger.printStackTrace(2, t);
                // A fixed text is returned instead of throwing, so a caller always gets a string,
                // even if the underlying lookup or redefinition fails.
                return "EXCEPTION OCURRED";
            }
        }

        /// <summary>
        /// This query and the ones that follow return false on any exception. A failure to reach
        /// the underlying component therefore shows up only as a printed stack trace and the level
        /// reported as disabled.
        /// </summary>
        public virtual bool IsDebugEnabled()
        {
            try
            {
                return getUnderlyingComponent().IsDebugEnabled();
            }
            catch (System.Exception t)
            {
                LogLogger.printStackTrace(2, t);
                return false;
            }
        }

        public virtual bool IsInfoEnabled()
        {
            try
            {
                return getUnderlyingComponent().IsInfoEnabled();
            }
            catch (System.Exception t)
            {
                LogLogger.printStackTrace(2, t);
                return false;
            }
        }

        public virtual bool IsWarnEnabled()
        {
            try
            {
                return getUnderlyingComponent().IsWarnEnabled();
            }
            catch (System.Exception t)
            {
                LogLogger.printStackTrace(2, t);
                return false;
            }
        }

        public virtual bool IsErrorEnabled()
        {
            try
            {
                return getUnderlyingComponent().IsErrorEnabled();
            }
            catch (System.Exception t)
            {
                LogLogger.printStackTrace(2, t);
                return false;
            }
        }

        public virtual bool IsFatalEnabled()
        {
            try
            {
                return getUnderlyingComponent().IsFatalEnabled();
            }
            catch (System.Exception t)
            {
                LogLogger.printStackTrace(2, t);
                return false;
            }
        }

        public virtual bool IsActionEnabled()
        {
            try
            {
                return getUnderlyingComponent().IsActionEnabled();
            }
            catch (System.Exception t)
            {
                LogLogger.printStackTrace(2, t);
                return false;
            }
        }

        public virtual bool IsFunctionEnabled()
        {
            try
            {
                return getUnderlyingComponent().IsFunctionEnabled();
            }
            catch (System.Exception t)
            {
                LogLogger.printStackTrace(2, t);
                return false;
            }
        }

        public virtual bool IsPerformanceEnabled()
        {
            try
            {
                return getUnderlyingComponent().IsPerformanceEnabled();
            }
            catch (System.Exception t)
            {
                LogLogger.printStackTrace(2, t);
                return false;
            }
        }

        public virtual bool IsEnabled(IOKLogLevel level)
        {
            try
            {
                return getUnderlyingComponent().IsEnabled(level);
            }
            catch (System.Exception t)
            {
                LogLogger.printStackTrace(2, t);
                return false;
            }
        }

        /// <summary>
        /// If an exception is caught, it is printed and the level setting is left as the underlying
        /// component had it.
        /// </summary>
        public virtual void Enable(IOKLogLevel level, bool enable)
        {
            try
            {
                getUnderlyingComponent().Enable(level, enable);
            }
            catch (System.Exception t)
            {
                LogLogger.printStackTrace(2, t);
            }
        }

        public virtual void EnableAllLevels(bool enable)
        {
            try
            {
                getUnderlyingComponent().EnableAllLevels(enable);
            }
            catch (System.Exception t)
            {
                LogLogger.printStackTrace(2, t);
            }
        }

        /// <summary>
        /// Unlike the IOKLogLevel overload, there is no try/catch here. Any exception from the
        /// redefinition or the lookup reaches the caller.
        /// </summary>
        public virtual bool IsEnabled(System.String strTraceLevel)
        {
            return getUnderlyingComponent().IsEnabled(strTraceLevel);
        }

        /// <summary>Enables or disable Debug trace messages </summary> 
        public virtual void EnableDebug(bool bEnable)
        {
            // Like the other Enable* methods below, this one has no exception handling, so
            // failures propagate to the caller.
            getUnderlyingComponent().EnableDebug(bEnable);
        }

        /// <summary>Enables or disable Info trace messages </summary> 
        public virtual void EnableInfo(bool bEnable)
        {
            getUnderlyingComponent().EnableInfo(bEnable);
        }

        /// <summary>Enables or disable Warn trace messages </summary> 
        public virtual void EnableWarn(bool bEnable)
        {
            getUnderlyingComponent().EnableWarn(bEnable);
        }

        /// <summary>Enables or disable Error trace messages </summary> 
        public virtual void EnableError(bool bEnable)
        {
            getUnderlyingComponent().EnableError(bEnable);
        }

        /// <summary>Enables or disable Fatal trace messages </summary> 
        public virtual void EnableFatal(bool bEnable)
        {
            getUnderlyingComponent().EnableFatal(bEnable);
        }

        /// <summary>Enables or disable Action trace messages </summary> 
        public virtual void EnableAction(bool bEnable)
        {
            getUnderlyingComponent().EnableAction(bEnable);
        }

        /// <summary>Enables or disable Function trace messages </summary> 
        public virtual void EnableFunction(bool bEnable)
        {
            getUnderlyingComponent().EnableFunction(bEnable);
        }

        /// <summary>Enables or disable Performante trace messages </summary> 
        public virtual void EnablePerformance(bool bEnable)
        {
            getUnderlyingComponent().EnablePerformance(bEnable);
        }

        /// <summary>
        /// Enables or disables a specific log level for this component.
        /// </summary>
        public virtual void Enable(System.String strTraceLevel, bool bEnable)
        {
            // The string form of Enable has no exception handling either, unlike
            // Enable(IOKLogLevel, bool), which prints and swallows errors.
            getUnderlyingComponent().Enable(strTraceLevel, bEnable);
        }
    }
}
