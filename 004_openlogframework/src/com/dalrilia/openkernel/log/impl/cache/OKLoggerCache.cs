using System;
using com.dalrilia.openlog.impl;
using com.dalrilia.openlog.impl.util.cache;
using com.dalrilia.openkernel.log;
using com.dalrilia.openkernel.log.synchronous;
using com.dalrilia.openfoundation.util;
namespace com.dalrilia.openkernel.log.impl.cache
{
    /// <summary>
    /// Description of OKLoggerCache.
    /// </summary>
    public class OKLoggerCache : SortedObjectCache
    {
        internal OKLogService m_service;
        private const System.String RANDOM_STRING = "!3506$817R304537#9143";

        /// <summary>
        /// This constructor is used if you want to specify the initial size for the cache.
        /// Specifying the initial size can improve performance if you know the size that the cache
        /// will be.
        /// </summary>
        /// <param name="capacity">The initial size to dimension the internal arrays.</param>
        public OKLoggerCache (int capacity, OKLogService service)
            : base(capacity)
        {
            m_service = service;
        }

        /// <summary>
        /// Keys for different pairs stay distinct only while neither part contains the separator;
        /// without it, ("ab","c") and ("a","bc") would both give "abc".
        /// </summary>
        private System.String buildHashKey(System.String componentName, System.String location)
        {
            // Combine using random string
            return componentName + RANDOM_STRING + location;
        }

        /// <summary>
        /// Create a new Logger or return an existing Logger.  This creates the underlying OLLogger
        /// lazily so that they are not created until someone actually needs them.
        /// </summary>
        /// <param name="componentName">The namespace as well as the component name are used to determine
        /// uniqueness of the logger.</param>
        /// <param name="location">The location of the logger.  This is used within the log file as the
        /// log event code which is designed to specify the OMS abbreviation as well as a unique
        /// identifier that specifies the log line within that OMS.</param>
        public virtual ObjectBooleanPair defineLogger(System.String componentName, System.String location)
        {
            System.String hashKey = buildHashKey(componentName, location);
            // Loggers go only into the hashtable, not the sorted array, so getObjects on this
            // cache stays empty and getCacheSize is the way to count them.
            const bool includeInArray = false;
            // The pair tells the caller whether this call created the logger.
            return defineObject(hashKey, componentName, location, includeInArray);
        }

        /// <summary>
        /// Overrides their createNewObject.  This is the implementation for creating a newobject in this
        /// cache.  Using this method, you don't have to worry about locking problem because the create
        /// is controlled via the lock in the superclass.
        /// </summary>
        /// <param name="componentName">The component name of the logger object</param>
        /// <param name="location">The location of the logger object</param>
        protected override OLObject createNewObject(System.String componentName, System.String location)
        {
            // The component is resolved through the service while this cache's lock is held; the
            // cast requires the service to return an OKLogComponent.
            OKLogComponent component = (OKLogComponent) m_service.GetComponent(componentName);

            OKLogger lg = new OKLogger(component, location);
            return lg;
        }

        /// <summary>
        /// Removes the specified Logger from this cache.
        /// </summary>
        /// <param name="componentName">The component name of the logger object</param>
        /// <param name="location">The location of the logger object</param>
        public virtual OKLogger removeLogger(System.String componentName, System.String location)
        {
            // Must build the key exactly as defineLogger does, otherwise nothing is found and null
            // is returned.
            System.String hashKey = buildHashKey(componentName, location);
            return (OKLogger) removeObject(hashKey);
        }

        /// <summary>
        /// Retrieves the specified Logger from this cache.
        /// </summary>
        /// <param name="componentName">The component name of the logger object</param>
        /// <param name="location">The location of the logger object</param>
        public virtual OKLogger getLogger(System.String componentName, System.String location)
        {
            // Same key rule as removeLogger; returns null for a pair that was never defined.
            System.String hashKey = buildHashKey(componentName, location);
            return (OKLogger) getObject(hashKey);
        }

        protected override OLObject[] newObjectArray(int numObjects)
        {
            return new OKLogger[numObjects];
        }

        /// <summary>
        /// This routine is used to synchronously receive all messages that are issued 
        /// by this component.  It is used by our tester classes to verify that
        /// the OpenLog works as we expect over time.
        /// </summary>
        public virtual void addSynchronousReceiver(IOKLogSynchReceiver receiver)
        {
            // Walks the hashtable instead of the sorted array because loggers are never added to
            // the array. Only loggers defined so far get the receiver; loggers created afterwards
            // do not.
            lock (m_objectLock)
            {
                IXPDictionaryEnumerator enum_Renamed =
                    m_nameToObjectMap.GetEnumerator();
                while (enum_Renamed.MoveNext())
                {
                    IXPDictionaryEntry entry = enum_Renamed.GetCurrentDictionaryEntry();
                    IOKLogger olLogger = (IOKLogger) entry.GetValue();
                    olLogger.AddSynchronousReceiver(receiver);
                }
            }
        }

        /// <summary>
        /// This routine is used to remove the synchronous receiver that was previously
        /// set using addSynchReceiver.
        /// </summary>
        public virtual void removeSynchronousReceiver(IOKLogSynchReceiver receiver)
        {
            // Holding the lock keeps loggers from being added or removed during the walk, so every
            // logger present when the walk starts is visited.
            lock (m_objectLock)
            {
                IXPDictionaryEnumerator enum_Renamed =
                    m_nameToObjectMap.GetEnumerator();
                while (enum_Renamed.MoveNext())
                {
                    IXPDictionaryEntry entry = enum_Renamed.GetCurrentDictionaryEntry();
                    OKLogger olLogger = (OKLogger) entry.GetValue();
                    olLogger.removeSynchronousReceiver(receiver);
                }
            }
        }
    }
}
