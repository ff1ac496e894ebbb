using com.dalrilia.openkernel.log;
using com.dalrilia.openlog.impl;
using com.dalrilia.openlog.impl.util;
using com.dalrilia.openlog;

namespace com.dalrilia.openkernel.log.impl
{
	/// <summary>
	/// This is an implementation of IOKLogger which is dependent on the presence of
	/// an enabled OKLogService instance.
	/// <p>
	/// Note that the enabled-ness of an OKLogService instance is not a 'set once' condition.
	/// An instance might start the lifetime of the VM disabled, only to be configured after service startup.
	/// 
	/// Also the OKLogService could then be disabled again during the lifetime. Therefore this
	/// implementation only validates the instance's underlying OpenLogger when methods are invoked.
	/// </p>
	/// </summary>
	public class OKLogger : OpenLoggerImpl
	{
		internal OKLogComponent m_component;
		/// <summary>
		/// The base gets no component. It is obtained from m_component through the getComponent
		/// override whenever the base asks for it.
		/// </summary>
		public OKLogger(OKLogComponent component, string location):base(null, location)
		{
			m_component = component;
		}

		/// <summary>
		/// Returns the underlying component
		/// </summary>

		protected override OLComponent getComponent()
		{
			return m_component.getUnderlyingComponent();
		}
	}

}
