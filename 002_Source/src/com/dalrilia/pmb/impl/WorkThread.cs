/*
 * Background thread that calls OKPmbReceiver.Run forever; the receiver's constructor starts four
 * of them, all sharing its socket and handler table.
 */
using com.dalrilia.openkernel.pmb;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.pmb.impl
{
	/// <summary>
	/// WorkThread (class) The basic callback handler thread running
	/// </summary>
	internal class WorkThread : IXPRunnable
	{
		private XPThread _myThread;
		private OKPmbReceiver m_rcvr;
		
		public WorkThread(OKPmbReceiver rcvr)
		{
			m_rcvr=rcvr;
			_myThread=new XPThread(this);
			_myThread.SetName("PMB Message Processor");
			_myThread.SetBackground(true);
		}
		public virtual void Start()
		{
			_myThread.Start();
		}
		public virtual void run()
		{
			while (true)
			{
				// Run returns after each dispatch, timeout or bad datagram, so this loop re-enters
				// it with a fresh 10-second window.
				m_rcvr.Run(10000);
			}
		}
	}
}
