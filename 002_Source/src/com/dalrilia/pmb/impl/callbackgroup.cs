using System;
using com.dalrilia.openkernel.pmb;
namespace com.dalrilia.pmb.impl
{
	// A CBGroup holds three components that respond to a Callback request
	// Making a class out of this allows us to add data items to the callbacks in the future
	
	internal class _CBGroup
	{
		public IOKPmbListener m_PmbL;
		public Object m_Parm;
		public namesignature m_ns;
		
		internal _CBGroup(IOKPmbListener listener, Object parm, namesignature ns)
		{
			m_PmbL = listener;
			m_Parm = parm;
			m_ns = ns;
		}
		
		/// <summary>
		/// Compares listener and parameter by reference and ignores m_ns. This overload does not
		/// override Object.Equals.
		/// </summary>
		public virtual bool Equals(_CBGroup other)
		{
			if (other.m_PmbL == this.m_PmbL && other.m_Parm == this.m_Parm)
				return true;
			return false;
		}
	}
}
