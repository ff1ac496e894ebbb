using System;

namespace com.dalrilia.openfoundation.util
{
	public class XPLock
	{
		public XPLock()
		{
			// Each lock owns its own mutex, so separate XPLock instances never block each other.
			mutex = new XPMutex();
		}

		/// <summary>Attempt to lock the mutex.  If the mutex is already locked, block until it can
		/// be locked.</summary>
		/// <exception cref="XPThreadInterruptedException">The owner of the mutex has been interrupted, and the lock cannot be acquired.</exception>
		public void Acquire()
		{
			try
			{
				mutex.acquire();
			} 
			catch (Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>Attempt to lock the mutex.  If the mutex is already locked, block until it can
		/// be locked, or until <i>msecs</i> have passed.</summary>
		/// <param name="msecs">Number of milliseconds to wait before giving up.</param>
		/// <exception cref="XPThreadInterruptedException">The lock could not be acquired within <i>msecs</i> milliseconds, or
		/// the owner of the mutex has been interrupted, and the lock cannot be acquired.</exception>
		public void Attempt(long msecs)
		{
			bool success;

			try
			{
				success = mutex.attempt(msecs);
			} 
			catch (Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
			// A timeout is reported as XPThreadInterruptedException, so a caller cannot tell it
			// from an interrupt by type alone.
			if (!success)
			{
				throw new XPThreadInterruptedException("Lock not acquired in " + msecs + "milliseconds.");
			}
			return;
		}


		/// <summary>Unlock the mutex.</summary>
		public void Release()
		{
			// This call is not wrapped in a try, so failures here reach the caller unconverted.
			mutex.release();
		}

		private XPMutex mutex;
	}
}
