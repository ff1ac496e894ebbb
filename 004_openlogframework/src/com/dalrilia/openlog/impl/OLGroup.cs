/*
 * Models a named group of log components and subgroups that belong to one owning application, and
 * lets callers switch log levels on or off across the whole group. Membership is kept as two sets
 * of member IDs, which the owning application turns back into objects. A root group stores no IDs
 * and reports every component and every non-root group of its application instead. Enabling a
 * level walks the group's components and then its subgroups depth first, with a visited set so
 * that cycles in membership end. On the receiver, enabling also sends a set-flag message to the
 * sender, and reading members first sends a throttled GET GROUP request. The file also declares
 * the exception type that SenderApplication throws.
 */
using System;
using XPSystem = com.dalrilia.openfoundation.util.XPSystem;
using XPHashtable = com.dalrilia.openfoundation.util.XPHashtable;
using IOKLogComponent = com.dalrilia.openkernel.log.IOKLogComponent;
using IOKLogGroup = com.dalrilia.openkernel.log.IOKLogGroup;
using IOKLogLevel = com.dalrilia.openkernel.log.IOKLogLevel;
using OKLogLevels = com.dalrilia.openkernel.log.OKLogLevels;
using StringUtils = com.dalrilia.openlog.impl.util.StringUtils;
using LogLogger = com.dalrilia.openlog.impl.util.LogLogger;
using FilterMessageUtilities = com.dalrilia.openlog.impl.messages.FilterMessageUtilities;
using OKLogComponent = com.dalrilia.openkernel.log.impl.OKLogComponent;
using OKLogGroup = com.dalrilia.openkernel.log.impl.OKLogGroup;
using OpenLogServer = com.dalrilia.openlog.receiver.OpenLogServer;
using OpenLogServerComponent = com.dalrilia.openlog.receiver.OpenLogServerComponent;
using OpenLogServerGroup = com.dalrilia.openlog.receiver.OpenLogServerGroup;

namespace com.dalrilia.openlog.impl
{
	/// <summary>
	/// Serves as an internal group and also, through the server-group interface, as the object a
	/// receiver-side caller browses and configures.
	/// </summary>
	public class OLGroup:OLCGObject, OpenLogServerGroup
	{
		/// <summary>
		/// Empty names are allowed because the root group is named by the empty string. The
		/// application and whether it runs on the receiver are read from the handle once, here.
		/// </summary>
		public OLGroup(int objectID, System.String groupName, bool isRoot, IApplicationHandle owningApplicationHandle)
		{
			bool bAllowEmptyContent = true;
			StringUtils.validateOpenLogName(groupName, bAllowEmptyContent);
			
			m_objectID = objectID;
			m_objectName = groupName;
			m_owningApplication = owningApplicationHandle.getApplication();
			m_isRootGroup = isRoot;
			m_runningOnReceiver = m_owningApplication.isRunningOnReceiver();
		}
		
		override public bool isComponent()
		{
			return false;
		}
		
		override public bool isGroup()
		{
			return true;
		}
		
		public virtual bool isRootGroup()
		{
			return m_isRootGroup;
		}

        public virtual OpenLogServer GetServer()
        {
            return this.getOwningApplication();
        }

        /// <summary>
        /// On the receiver, requestUpdate may first send a GET GROUP request to the sender; the
        /// method then returns the components known locally.
        /// </summary>
        public virtual OpenLogServerComponent[] GetServerComponents()
        {
            if (this.m_owningApplication.isRunningOnReceiver())
            {
                this.requestUpdate();
            }
            return this.getComponentArray();
        }


        public virtual OpenLogServerGroup[] GetServerGroups()
        {
            if (this.m_owningApplication.isRunningOnReceiver())
            {
                this.requestUpdate();
            }
            return this.getGroupArray();
        }

        /// <summary>
        /// Public single insert: passes true, so the component-set lock is taken for this one
        /// addition.
        /// </summary>
        public virtual bool addComponent(OLComponent component)
        {
            bool bSynchronize = true;
            return this.addComponent(component, bSynchronize);
        }

        /// <summary>
        /// The cast throws InvalidCastException if the argument is a server-component
        /// implementation other than OLComponent.
        /// </summary>
        public virtual bool AddServerComponent(OpenLogServerComponent component)
        {
            bool bSynchronize = true;
            return this.addComponent((OLComponent)component, bSynchronize);
        }

        public virtual bool addGroup(OLGroup group)
        {
            bool bSynchronize = true;
            return this.addGroup(group, bSynchronize);
        }

        public virtual bool AddServerGroup(OpenLogServerGroup group)
        {
            bool bSynchronize = true;
            return this.addGroup((OLGroup)group, bSynchronize);
        }

        /// <summary>
        /// Array.ConvertAll casts every element before addComponents runs, so one element of the
        /// wrong type throws and none are added. A null array makes ConvertAll throw
        /// ArgumentNullException instead of reaching the null check in addComponents.
        /// </summary>
        public virtual bool AddServerComponents(OpenLogServerComponent[] arrObjects)
        {
            return this.addComponents(Array.ConvertAll(arrObjects, c => (OLComponent)c));
        }

        public virtual bool AddServerGroups(OpenLogServerGroup[] arrObjects)
        {
            return this.addGroups(Array.ConvertAll(arrObjects, g => (OLGroup)g));
        }

        public virtual void EnableDebug(bool bEnable)
        {
			this.Enable(OKLogLevels.DEBUG, bEnable);
        }
		
		public virtual void EnableInfo(bool bEnable)
		{
			this.Enable(OKLogLevels.INFO, bEnable);
		}
		
		public virtual void EnableWarn(bool bEnable)
		{
			this.Enable(OKLogLevels.WARN, bEnable);
		}
		
		public virtual void EnableError(bool bEnable)
		{
			this.Enable(OKLogLevels.ERROR, bEnable);
		}
		
		public virtual void EnableFatal(bool bEnable)
		{
			this.Enable(OKLogLevels.FATAL, bEnable);
		}
		
		public virtual void EnableAction(bool bEnable)
		{
			this.Enable(OKLogLevels.ACTION, bEnable);
		}
		
		public virtual void EnableFunction(bool bEnable)
		{
			this.Enable(OKLogLevels.FUNCTION, bEnable);
		}
		
		public virtual void EnablePerformance(bool bEnable)
		{
			this.Enable(OKLogLevels.PERFORMANCE, bEnable);
		}

        /// <summary>
        /// The owning application upper-cases the name, returns a matching standard level, or
        /// defines a custom level; a null name gives a null level.
        /// </summary>
        public virtual void Enable(System.String strLevel, bool bEnable)
        {
            IOKLogLevel level = m_owningApplication.defineFlag(strLevel);
            this.Enable(level, bEnable);
        }


		/// <summary>
		/// The level is first applied to every reachable component. A set-flag message goes to the
		/// sender only on the receiver and only when enabling, so disabling changes local state
		/// alone.
		/// </summary>
		virtual public void Enable(IOKLogLevel level, bool enable)
		{
			enableLoggingLevel(level, enable);
			if(m_runningOnReceiver)
			{
				if(enable)
				{
					if(LogLogger.isDebugEnabled())
					{
						System.String strLogMessage = "Sending SET GROUP message. " +
							"App=" + m_owningApplication.GetApplicationName();
						strLogMessage += " group=" + this.GetName();
						strLogMessage += " flag=" + level.GetName();
						LogLogger.logMessage(LogLogger.DEBUG, strLogMessage);
					}
					
					FilterMessageUtilities.sendFlagSetMessageToSender(this, level);
				}
			}
		}

		/// <summary>
		/// A null level list counts as empty and null entries are skipped. Each level goes through
		/// Enable, so on the receiver enabling sends one message per level.
		/// </summary>
		virtual public void EnableAllLevels(bool enable)
		{
			IOKLogLevel[] levels = OKLogLevels.GetLevels();
			int numLevels = (levels == null) ? 0 : levels.Length;
			
			for(int i = 0; i < numLevels; i++)
			{
				IOKLogLevel currentLevel = levels[i];
				if(currentLevel != null)
					this.Enable(currentLevel, enable);
			}
		}
		
		/// <summary> Returns an array of all the OpenLogComponents that are members of this group.
		/// A member of the group is any component that has been constructed as
		/// belonging to the group.
		/// 
		/// </summary>
		/// <returns> All of the components that currently belong to this Group.
		/// </returns>
		public virtual OLComponent[] getComponentArray()
		{
			// The root group keeps no IDs, so it asks the application for all of its components.
			if(m_isRootGroup)
				return m_owningApplication.getAllComponents();
			else if(m_componentMemberIDSet.GetSize() == 0)
				return ZERO_LENGTH_ARRAY_OF_COMPONENTS;
			else
			{
				// The lock keeps concurrent additions from changing the ID set while the
				// application resolves it into component objects.
				lock(m_componentSetLock)
				{
					return m_owningApplication.getComponentSubset(m_componentMemberIDSet);
				}
			}
		}
		
		/// <summary> Returns an array of all the OpenLogGroups that are members of this group.
		/// A member of the group is any group that has been constructed as
		/// belonging to the group.
		/// 
		/// </summary>
		/// <returns> All the groups that currently belong to this Group.
		/// </returns>
		public virtual OLGroup[] getGroupArray()
		{
			// The root returns only non-root groups, so it never lists itself among its own
			// subgroups.
			if(m_isRootGroup)
				return m_owningApplication.getAllNonRootGroups();
			else if(m_groupMemberIDSet.GetSize() == 0)
				return ZERO_LENGTH_ARRAY_OF_SUBGROUPS;
			else
			{
				lock(m_groupSetLock)
				{
					return m_owningApplication.getGroupSubset(m_groupMemberIDSet);
				}
			}
		}
		
		/// <summary>
		/// Private worker. The bulk adders already hold m_componentSetLock for their whole loop and
		/// pass false. Returns false only when the component belongs to another application; for
		/// the root it returns true without storing anything.
		/// </summary>
		private bool addComponent(OLComponent component, bool synchronize)
		{
			SenderApplication componentOwningApplication = component.getOwningApplication();
			// IDs are resolved against this group's application, so a component from any other
			// application can't be a member.
			if(!componentOwningApplication.Equals(m_owningApplication))
			{
				// Not in this product universe.
				return false;
			}
			if(m_isRootGroup)
			{
				// The root group contains all the components anyway.
				return true;
			}
			if(synchronize)
			{
				lock(m_componentSetLock)
				{
					// The table is used as a set: the component ID is the key and the shared dummy
					// object is the value.
					m_componentMemberIDSet.PutElement(component.getID(), dummy);
				}
			}
			else
			{
				m_componentMemberIDSet.PutElement(component.getID(), dummy);
			}
			
			return true;
		}
		
		/// <summary>
		/// Each element is cast to OKLogComponent and unwrapped to its OLComponent; a wrong type
		/// throws InvalidCastException partway through and leaves the earlier ones added. A null or
		/// empty array returns false.
		/// </summary>
		public virtual bool addComponents(IOKLogComponent[] components)
		{
			int numComponents = (components == null)?0:components.Length;
			if(numComponents == 0)
				return false;
			bool bSuccess = true;
			bool synchronize = false;
			
			lock(m_componentSetLock)
			{
				for(int i = 0; i < numComponents; i++)
				{
					OKLogComponent okLogComponent = (OKLogComponent) components[i];
					OLComponent olComponent = okLogComponent.getUnderlyingComponent();
					// &= keeps the loop going after a rejection. Example: results true, false,
					// true give false, while the first and third components are still added.
					bSuccess &= addComponent(olComponent, synchronize);
				}
			}
			
			return bSuccess;
		}
		
		public virtual bool addComponents(OLComponent[] components)
		{
			int numComponents = (components == null)?0:components.Length;
			if(numComponents == 0)
				return false;
			
			bool bSuccess = true;
			bool synchronize = false;
			
			lock(m_componentSetLock)
			{
				for(int i = 0; i < numComponents; i++)
				{
					OLComponent component = components[i];
					bSuccess &= addComponent(component, synchronize);
				}
			}
			
			return bSuccess;
		}

		/// <summary>
		/// Returns false for a group from another application, for any root group and for the group
		/// itself. A root target accepts every other group without storing it, since it lists all
		/// non-root groups anyway.
		/// </summary>
		private bool addGroup(OLGroup group, bool synchronize)
		{
			if(!group.getOwningApplication().Equals(m_owningApplication))
			{
				// Not in this product universe.
				return false;
			}
			if(group.m_isRootGroup)
				return false;	// already have access to root.
			if(group == this)
				return false;	// can't add to itself.
			if(m_isRootGroup)
			{
				// root contains all groups anyway.
				return true;
			}
			if(synchronize)
			{
				lock(m_groupSetLock)
				{
					m_groupMemberIDSet.PutElement(group.getID(), dummy);
				}
			}
			else
			{
				m_groupMemberIDSet.PutElement(group.getID(), dummy);
			}
			
			return true;
		}
		
		public virtual bool addGroups(OLGroup[] groups)
		{
			int numGroups = (groups == null)?0:groups.Length;
			if(numGroups == 0)
				return false;
			
			bool bSuccess = true;
			bool synchronize = false;
			
			lock(m_groupSetLock)
			{
				for(int i = 0; i < numGroups; i++)
				{
					OLGroup currentGroup = groups[i];
					// Same accumulation as in addComponents: one rejected group makes the result
					// false, but the remaining groups are still added.
					bSuccess &= addGroup(currentGroup, synchronize);
				}
			}
			
			return bSuccess;
		}
		
		public virtual bool addGroups(IOKLogGroup[] groups)
		{
			int numGroups = (groups == null)?0:groups.Length;
			if(numGroups == 0)
				return false;
			
			bool bSuccess = true;
			bool synchronize = false;
			
			lock(m_groupSetLock)
			{
				for(int i = 0; i < numGroups; i++)
				{
					// A wrong element type throws InvalidCastException here, after earlier groups
					// have been added.
					OKLogGroup okLogGroup = (OKLogGroup) groups[i];
					OLGroup olGroup = okLogGroup.getUnderlyingGroup();
					bSuccess &= addGroup(olGroup, synchronize);
				}
			}
			return bSuccess;
		}
		
		/// <summary>
		/// Throttles GET GROUP requests. Example: last request at 5000 ms and now 12000 ms gives
		/// 7000, which is not over 10000, so nothing is sent. At 15001 ms the gap is 10001, so the
		/// request is sent and 15001 is recorded. Because the field starts at 0, the first call
		/// sends as soon as the clock reads over 10000.
		/// </summary>
		private void requestUpdate()
		{
			long lastRefreshRequest;
			lock(m_refreshTimeLock)
			{
				lastRefreshRequest = m_lastRefreshRequest;
			}
			
			long now = XPSystem.GetCurrentTimeMilliSec();
			if(now - lastRefreshRequest > ALLOWED_STALE_MILLISECONDS)
			{
				lock(m_refreshTimeLock)
				{
					// Once this write is done, later callers see the new time and skip sending
					// until another full window passes.
					m_lastRefreshRequest = now;
				}
				
				if(LogLogger.isDebugEnabled())
				{
					System.String strLogMessage = "Sending GET GROUP message. " +
						"app=" + m_owningApplication.GetApplicationName();
					strLogMessage += " group=" + this.GetName();
					LogLogger.logMessage(LogLogger.DEBUG, strLogMessage);
				}
				
				FilterMessageUtilities.sendGetGroupMessageToSender(this);
			}
		}

        /// <summary>
        /// A fresh visited set per call means earlier traversals don't suppress this one.
        /// </summary>
        public override void enableLoggingLevel(IOKLogLevel level, bool enable)
        {
            XPHashtable hashtTableOfProcessedGroups = new XPHashtable();
            this.recursiveEnableLoggingLevel(level, enable, hashtTableOfProcessedGroups);
        }
		
		/// <summary> Enables/Disables sending log messages of the specified level.
		/// 
		/// </summary>
		/// <param name="enable">False to disable sending of this message.
		/// </param>
		/// <param name="traceLevel">The log level.
		/// </param>
		private void recursiveEnableLoggingLevel(IOKLogLevel traceLevel, bool enable, XPHashtable setOfProcessedGroups)
		{
			// Components are handled first. The group is then marked visited before its subgroups,
			// so a subgroup that lists this group back is skipped instead of recursing forever.
			// Example: A holds B and B holds A; enabling on A updates A's components, marks A,
			// enters B, and B skips A.
			OLComponent[] components = getComponentArray();
			int numComponents = (components == null)?0:components.Length;
			
			for(int i = 0; i < numComponents; i++)
			{
				OLComponent currentComponent = components[i];
				currentComponent.enableLoggingLevel(traceLevel, enable);
			}
			
			setOfProcessedGroups.PutElement(this, dummy);
			// The root stops here: it already covered every component of the application, and
			// walking the non-root groups would only apply the level to those same components
			// again.
			if(m_isRootGroup)
				return;
			
			OLGroup[] groups = getGroupArray();
			int numGroups = (groups == null)?0:groups.Length;
			
			for(int i = 0; i < numGroups; i++)
			{
				OLGroup currentGroup = groups[i];
				if(!setOfProcessedGroups.ContainsKey(currentGroup))
					currentGroup.recursiveEnableLoggingLevel(traceLevel, enable, setOfProcessedGroups);
			}
		}
		
		/// <summary>
		/// Set once in the constructor from the owning application.
		/// </summary>
		private bool m_runningOnReceiver;

		private bool m_isRootGroup = false;
		/// <summary>
		/// Member ID sets: IDs are the keys and dummy is the value.
		/// </summary>
		private XPHashtable m_componentMemberIDSet = new XPHashtable(100);
		private XPHashtable m_groupMemberIDSet = new XPHashtable(50);
		
		/// <summary>
		/// Time in ms of the last GET GROUP request, read and written only under m_refreshTimeLock.
		/// </summary>
		private long m_lastRefreshRequest = 0;
		private System.Object m_refreshTimeLock = new System.Object();
		
		/// <summary>
		/// Separate locks for the component set, the group set and the refresh time, so work on one
		/// doesn't block the others.
		/// </summary>
		private System.Object m_componentSetLock = new System.Object();
		private System.Object m_groupSetLock = new System.Object();
		
		/// <summary>
		/// Shared empty results for a non-root group with no members, so no new array is made per
		/// call.
		/// </summary>
		private static readonly OLGroup[] ZERO_LENGTH_ARRAY_OF_SUBGROUPS = new OLGroup[0];
		private static readonly OLComponent[] ZERO_LENGTH_ARRAY_OF_COMPONENTS = new OLComponent[0];
		
		/// <summary>
		/// Minimum gap in ms between GET GROUP requests sent by requestUpdate.
		/// </summary>
		private const long ALLOWED_STALE_MILLISECONDS = 10000;
		private const int SLEEP_AFTER_MESSAGE_SENT_MILLIS = 300; 
		/// <summary>
		/// Shared value object stored under each key in the ID sets and the visited set.
		/// </summary>
		private static readonly object dummy = new object();
	}


    /// <summary>
    /// Carries only a message; SenderApplication throws it on misuse, and UninitializedException
    /// derives from it.
    /// </summary>
    public class OpenLogException : System.Exception
    {
     
        public OpenLogException(string strException)
            : base(strException)
		{
        }
    }
}
