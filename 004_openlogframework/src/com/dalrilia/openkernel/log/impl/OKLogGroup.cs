using System;
using com.dalrilia.openlog.impl;
using com.dalrilia.openlog.impl.util;
using com.dalrilia.openlog;

namespace com.dalrilia.openkernel.log.impl
{


	/// <summary>
	/// This is an implementation of IOKLogGroup which is dependent on the presence of
	/// an enabled OKLogService instance.
	/// <p>
	/// Note that the enabled-ness of an OKLogService instance is not a 'set once' condition.
	/// An instance might start the lifetime of the VM disabled, only to be configured after service startup.
	/// 
	/// Also the OKLogService could then be disabled again during the lifetime. Therefore this
	/// implementation only validates the instance's underlying OpenLogger when methods are invoked.
	/// </p>
	/// </summary>
	public class OKLogGroup : OLObject, OpenLogGroup, IOKLogGroup
	{
		/// <summary>
		/// Always replaced together with m_applicationCached in initialize, so the cached group
		/// belongs to the cached application.
		/// </summary>
		protected OLGroup m_groupCached = null;

		protected SenderApplication m_applicationCached = null;

		protected OKLogService m_service;

		/// <summary>
		/// The service may swap its SenderApplication at any time, because configure assigns a new
		/// one when the name or host restriction changes. This compares by reference and, on a
		/// change, redefines the group by name on the new application. Every public method goes
		/// through here instead of reading m_groupCached directly.
		/// </summary>
		public virtual OLGroup getUnderlyingGroup()
		{
			SenderApplication application = m_service.getApplication();

			if (!Object.ReferenceEquals(m_applicationCached, application))
			{
				// The name is read from the old group before it is replaced. For OKLogRootGroup
				// the name is passed but ignored by the override.
				initialize(application, m_groupCached.GetName());
			}
			return m_groupCached;
		}

		/// <summary>
		/// Overridable so the root group can take the application's root group instead of a named
		/// one. It is called from the base constructor before any subclass constructor body runs,
		/// so an override may use only its arguments and the fields declared here.
		/// </summary>
		protected virtual void initialize(SenderApplication application, string groupName)
		{
			m_applicationCached = application;
			m_groupCached = m_applicationCached.defineGroup(groupName);
		}

		public OKLogGroup(OKLogService service, string groupName)
		{
			m_service = service;
			initialize(service.getApplication(), groupName);
		}

		/// <summary>
		/// Returns the unique name of this group
		/// </summary>
		public override string GetName()
		{
			// Never throws. Any failure is printed as a warning-level stack trace and a fixed
			// placeholder string is returned in place of the name.
			try
			{
				OLGroup g = getUnderlyingGroup();
				return g.GetName();
			}
			catch (Exception t)
			{
				LogLogger.printStackTrace(LogLogger.LOG_TRACE_LEVEL_WARN, t);
				return "EXCEPTION OCURRED";
			}
		}


		/// <summary>
		/// Cause this group to include a reference to the specified
		/// OKLogComponent.  Subsequent <code>Enable</code> commands that
		/// operate on this group will also operate on the supplied component.
		/// The specified component MUST have been created by the same OKLogService instance.
		/// </summary>
		/// <param name="component"> An OKLogComponent reference of interest </param>
		/// <returns>  true if the provided component reference was added to
		/// the group's set of components.  false  if this component was already a member. </returns>
		/// <exception cref="OKLogBadParameterException">
		///  If the component reference
		///    is null</exception>
		/// <exception cref="OKLogException">  If a runtime error occurs</exception>
		public virtual bool AddComponent(IOKLogComponent component)
		{
			// Checked outside the try so the bad-parameter exception reaches the caller as is and
			// is not wrapped.
			if (component == null)
			{
				throw new OKLogBadParameterException("component is null");
			}
			try
			{
				// A component that is not an OKLogComponent fails this cast. The general catch
				// below turns that into an OKLogException.
				OKLogComponent okc = (OKLogComponent) component;
				OLGroup g = getUnderlyingGroup();
				return g.addComponent(okc.getUnderlyingComponent());
			}
			catch (OKLogException e)
			{
				// OKLogException and its subtypes pass through unwrapped. Everything else is
				// wrapped once below.
				throw e;
			}
			catch (Exception t)
			{
				throw new OKLogException(t);
			}
		}


		/// <summary>
		/// Cause this group to include references to the specified
		/// OKLogComponents.  Subsequent <code>Enable</code> commands that
		/// operate on this group will also operate on the supplied components.
		/// The specified components MUST have been created by the same OKLogService instance.
		/// </summary>
		/// <param name="components"> An array of OKLogComponents references of interest.  No null values are allowed in the array. </param>
		/// <returns>  true  if at least one of the provided component references was added to
		/// the group's set of components.  false  if all the components were already members. </returns>
		/// <exception cref="OKLogBadParameterException">
		///  If the components reference
		///    is null</exception>
		/// <exception cref="OKLogException">   If a runtime error occurs</exception>
		public virtual bool AddComponents(IOKLogComponent[] components)
		{
			if (components == null)
			{
				throw new OKLogBadParameterException("components is null");
			}
			try
			{
				// The array is handed to the underlying group unchanged, so entry handling is left
				// to that group.
				OLGroup g = getUnderlyingGroup();
				return g.addComponents(components);
			}
			catch (OKLogException e)
			{
				throw e;
			}
			catch (Exception t)
			{
				throw new OKLogException(t);
			}
		}


		/// <summary>
		/// Add the specified OKLogGroup to this group. The instances MUST have been created by the same OKLogService. 
		/// Any subsequent events, trace, or enable commands affecting the
		/// specified group will also affect this group.  However, changes
		/// to group membership in the specified group will not automatically be
		/// propagated to this one.  If there is a concern that this group
		/// not effect the other group, an <code>OLVariable</code> can be used to
		/// enable or disable the message pipeline for this group.  See the
		/// AND semantics described in <code>Enable(OLVariable variable, boolean bEnable)</code>
		/// </summary>
		/// <param name="group"> OKLogGroup to be added. </param>
		/// <returns> true if the group was added, false if the group was already a member</returns>
		/// <exception cref="OKLogBadParameterException">
		///  If the supplied group reference is null</exception>
		/// <exception cref="OKLogException">   If a runtime error occurs</exception>
		public virtual bool AddGroup(IOKLogGroup group)
		{
			if (group == null)
			{
				throw new OKLogBadParameterException("group is null");
			}
			try
			{
				// The other group's getUnderlyingGroup is also called, so both sides are resolved
				// against the service's current application before they are linked.
				OKLogGroup okg = (OKLogGroup) group;
				OLGroup g = getUnderlyingGroup();
				return g.addGroup(okg.getUnderlyingGroup());
			}
			catch (OKLogException e)
			{
				throw e;
			}
			catch (Exception t)
			{
				throw new OKLogException(t);
			}
		}


		/// <summary>
		/// Add the specified OKLogGroups to this group. These MUST have been created by the same OKLogService.
		/// Any subsequent events, trace, or enable commands affecting the
		/// specified group will also affect this group.  However, changes
		/// to group membership in the specified group will not automatically be
		/// propagated to this one.  If there is a concern that this group
		/// not effect the other group, an <code>OLVariable</code> can be used to
		/// enable or disable the message pipeline for this group.  See the
		/// AND semantics described in <code>Enable(OLVariable variable, boolean bEnable)</code>
		/// </summary>
		/// <param name="groups">  Array of OKLogGroups to be added. No null entries are allowed in the array. </param>
		/// <returns>  true if at least one group was added, false if all the groups were already members </returns>
		/// <exception cref="OKLogBadParameterException">
		///  If the supplied group is null</exception>
		/// <exception cref="OKLogException">  If a runtime error occurs</exception>
		public virtual bool AddGroups(IOKLogGroup[] groups)
		{
			if (groups == null)
			{
				throw new OKLogBadParameterException("groups is null");
			}
			try
			{
				OLGroup g = getUnderlyingGroup();
				return g.addGroups(groups);
			}
			catch (OKLogException e)
			{
				throw e;
			}
			catch (Exception t)
			{
				throw new OKLogException(t);
			}
		}


		/// <summary>
		/// Enable/Disable logging for the combination of this group with the supplied log level
		/// </summary>
		/// <param name="level"> A valid log level to define a logging event </param>
		/// <param name="enable">
		///            If <code>true</code>, a logging event can be developed from this call.
		///            If <code>false</code>, this supplied level plus this group's reference will prevent logging events.
		///            (However, other groups may have particpating OKLogComponents and Levels that do create logging events) </param>
		/// <exception cref="OKLogBadParameterException">
		///  If the supplied log level is null</exception>
		/// <exception cref="OKLogException">   If a runtime error occurs</exception>
		public virtual void Enable(IOKLogLevel level, bool enable)
		{
			// Same wrapping rule as the Add methods: OKLogException passes through and anything
			// else is wrapped.
			try
			{
				OLGroup g = getUnderlyingGroup();
				g.Enable(level, enable);
			}
			catch (OKLogException e)
			{
				throw e;
			}
			catch (Exception t)
			{
				throw new OKLogException(t);
			}
		}


		/// <summary>
		/// Enable/Disable logging for all levels of this group
		/// </summary>
		/// <param name="enable">
		///            If <code>true</code>, a logging event for any log level can be developed from this call.
		///            If <code>false</code>, this all levels plus this group's reference will prevent logging events.
		///            (However, other groups may have particpating OKLogComponents and Levels that do create logging events) </param>
		/// <exception cref="OKLogException">
		///   If a runtime error occurs</exception>
		public virtual void EnableAllLevels(bool enable)
		{
			try
			{
				OLGroup g = getUnderlyingGroup();
				g.EnableAllLevels(enable);
			}
			catch (OKLogException e)
			{
				throw e;
			}
			catch (Exception t)
			{
				throw new OKLogException(t);
			}
		}


		/// <summary>
		/// Dynamically enable or disable this group for the DEBUG error log level.
		/// (This is a convenience method for Enable(OKLogLevels.DEBUG, bEnable).)
		/// </summary>
		/// <param name="bEnable">
		///            If <code>true</code>, a logging event for any log level can be developed from this call.
		///            If <code>false</code>, this all levels plus this group's reference will prevent logging events.
		///            (However, other groups may have particpating OKLogComponents and Levels that do create logging events) </param>
		public virtual void EnableDebug(bool bEnable)
		{
			// Unlike Enable(IOKLogLevel, bool), the per-level shortcuts below have no try block.
			// Exceptions from the underlying group reach the caller unwrapped.
			OLGroup g = getUnderlyingGroup();
			g.EnableDebug(bEnable);
		}


		/// <summary>
		/// Dynamically enable or disable this group for the INFO error log level.
		/// (This is a convenience method for Enable(OKLogLevels.INFO, bEnable).)
		/// </summary>
		/// <param name="bEnable">
		///            If <code>true</code>, a logging event for any log level can be developed from this call.
		///            If <code>false</code>, this all levels plus this group's reference will prevent logging events.
		///            (However, other groups may have particpating OKLogComponents and Levels that do create logging events) </param>
		public virtual void EnableInfo(bool bEnable)
		{
			OLGroup g = getUnderlyingGroup();
			g.EnableInfo(bEnable);
		}


		/// <summary>
		/// Dynamically enable or disable this group for the WARN error log level.
		/// (This is a convenience method for Enable(OKLogLevels.WARN, bEnable).)
		/// </summary>
		/// <param name="bEnable">
		///            If <code>true</code>, a logging event for any log level can be developed from this call.
		///            If <code>false</code>, this all levels plus this group's reference will prevent logging events.
		///            (However, other groups may have particpating OKLogComponents and Levels that do create logging events) </param>
		public virtual void EnableWarn(bool bEnable)
		{
			OLGroup g = getUnderlyingGroup();
			g.EnableWarn(bEnable);
		}


		/// <summary>
		/// Dynamically enable or disable this group for the ERROR error log level.
		/// (This is a convenience method for Enable(OKLogLevels.ERROR, bEnable).)
		/// </summary>
		/// <param name="bEnable">
		///            If <code>true</code>, a logging event for any log level can be developed from this call.
		///            If <code>false</code>, this all levels plus this group's reference will prevent logging events.
		///            (However, other groups may have particpating OKLogComponents and Levels that do create logging events) </param>
		public virtual void EnableError(bool bEnable)
		{
			OLGroup g = getUnderlyingGroup();
			g.EnableError(bEnable);
		}


		/// <summary>
		/// Dynamically enable or disable this group for the FATAL error log level.
		/// (This is a convenience method for Enable(OKLogLevels.FATAL, bEnable).)
		/// </summary>
		/// <param name="bEnable">
		///            If <code>true</code>, a logging event for any log level can be developed from this call.
		///            If <code>false</code>, this all levels plus this group's reference will prevent logging events.
		///            (However, other groups may have particpating OKLogComponents and Levels that do create logging events) </param>
		public virtual void EnableFatal(bool bEnable)
		{
			OLGroup g = getUnderlyingGroup();
			g.EnableFatal(bEnable);
		}


		/// <summary>
		/// Dynamically enable or disable this group for the ACTION error log level.
		/// (This is a convenience method for Enable(OKLogLevels.ACTION, bEnable).)
		/// </summary>
		/// <param name="bEnable">
		///            If <code>true</code>, a logging event for any log level can be developed from this call.
		///            If <code>false</code>, this all levels plus this group's reference will prevent logging events.
		///            (However, other groups may have particpating OKLogComponents and Levels that do create logging events) </param>
		public virtual void EnableAction(bool bEnable)
		{
			OLGroup g = getUnderlyingGroup();
			g.EnableAction(bEnable);
		}


		/// <summary>
		/// Dynamically enable or disable this group for the FUNCTION error log level.
		/// (This is a convenience method for Enable(OKLogLevels.FUNCTION, bEnable).)
		/// </summary>
		/// <param name="bEnable">
		///            If <code>true</code>, a logging event for any log level can be developed from this call.
		///            If <code>false</code>, this all levels plus this group's reference will prevent logging events.
		///            (However, other groups may have particpating OKLogComponents and Levels that do create logging events) </param>
		public virtual void EnableFunction(bool bEnable)
		{
			OLGroup g = getUnderlyingGroup();
			g.EnableFunction(bEnable);
		}


		/// <summary>
		/// Dynamically enable or disable this group for the PERFORMANCE error log level.
		/// (This is a convenience method for Enable(OKLogLevels.PERFORMANCE, bEnable).)
		/// </summary>
		/// <param name="bEnable">
		///            If <code>true</code>, a logging event for any log level can be developed from this call.
		///            If <code>false</code>, this all levels plus this group's reference will prevent logging events.
		///            (However, other groups may have particpating OKLogComponents and Levels that do create logging events) </param>
		public virtual void EnablePerformance(bool bEnable)
		{
			OLGroup g = getUnderlyingGroup();
			g.EnablePerformance(bEnable);
		}


		/// <summary>
		/// Dynamically enable or disable this group for the supplied trace level
		/// </summary>
		/// <param name="strTraceLevel">  A valid OLVariable trace level name identifying a Level </param>
		/// <param name="bEnable"> Whether to enable/disable this Level for this group </param>
		public virtual void Enable(string strTraceLevel, bool bEnable)
		{
			// No wrapping here either. The level name is interpreted by the underlying group.
			OLGroup g = getUnderlyingGroup();
			g.Enable(strTraceLevel, bEnable);
		}
	}

}
