using com.dalrilia.openlog.impl;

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
	public class OKLogRootGroup : OKLogGroup
	{
		/// <summary>
		/// The null name never reaches defineGroup, because the override below ignores groupName.
		/// </summary>
		internal OKLogRootGroup(OKLogService service):base(service, null)
		{
		}

		/// <summary>
		/// Also runs again from getUnderlyingGroup whenever the service's application changes, so
		/// the root group follows the new application as well.
		/// </summary>
		protected override void initialize(SenderApplication application, string groupName)
		{
			m_applicationCached = application;
			m_groupCached = m_applicationCached.getRootGroup();
		}
	}

}
