using System;
using com.dalrilia.openfoundation.io;
using System.Diagnostics;


namespace com.dalrilia.openfoundation.util
{
	/// <summary>
	/// XPThread corresponds to java.lang.Thread.
	/// A thread represents all of the control information for an independent flow of execution.
	/// Multiple threads of execution are started from a single runtime entry point (for example main).
	/// </summary>
	public class XPThread
	{
		private System.Threading.Thread thread;
		private XPThreadPriority priority;
            
		/// <summary>
		/// This wraps an existing thread and is used by GetCurrentThread. The ThreadPriority value,
		/// 0 for Lowest up to 4 for Highest, is used directly as an XPThreadPriority index.
		/// </summary>
		private XPThread(System.Threading.Thread thread)
		{
			this.thread = thread;
			priority = XPThreadPriority.GetXPThreadPriority((int)(thread.Priority));
		}

		/// <summary>
		/// Constructs a XPThread
		/// </summary>
		/// <param name="runnable">The runnable to start the thread</param>
		public XPThread(IXPRunnable runnable)
		{
            // The check runs before the try, so this error is thrown as is rather than through
            // XPException.GetInstance.
            if(runnable == null)
            {
                throw new XPIllegalArgumentException("Parameter 'runnable' can not be null");
            }
			try
			{
				// The thread is only created here; it does not run until Start is called.
				this.thread = new System.Threading.Thread(runnable.run);
				priority = XPThreadPriority.GetXPThreadPriority((int)(thread.Priority));
			} 
			catch(Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}
            
		/// <summary>
		/// Starts the thread.
		/// </summary>
		public void Start()
		{
			this.thread.Start();
		}

		/// <summary>
		/// Returns a XPThread structure representing the current thread of execution
		/// </summary>
		/// <returns>Corresponds in J2SE with java.lang.Thread.currentThread()</returns>
		public static XPThread GetCurrentThread()
		{
			// Each call returns a new wrapper, and its priority is a snapshot taken at this
			// moment.
			return new XPThread(System.Threading.Thread.CurrentThread);
		}

		/// <summary>
		/// Write a stack-trace to System.error - in J2SE, java.lang.Thread.
		/// </summary>
		public static void DumpStack()
		{
			XPSystem.Error.WriteLine(GetStackTrace());
		}

		/// <summary>
		/// Return a string representing the current thread's stack trace - in J2SE, java.lang.Thread.
		/// </summary>
		/// <returns>A string representation of the stack-trace</returns>
		public static String GetStackTrace()
		{
			// The exception is never thrown; it exists only to supply the stack text.
			XPException ex = new XPException("Stack Trace");
			return ex.GetStackTrace();
		}

		/// <summary>
        /// set the current thread name - standard <code>java.lang.Thread</code> API
		/// </summary>
        /// <param name="name">The name of the thread name</param>
		public void SetName(String name)
		{
			thread.Name = name;
		}

		/// <summary>
        /// get the current thread name - standard <code>java.lang.Thread</code> API
        /// </summary>
        /// <returns> the current thread name</returns>
		public String GetName()
		{
			return thread.Name;
		}

		/// <summary>
        /// set the current thread priority - standard <code>java.lang.Thread</code> API
		/// </summary>
        /// <param name="priority">The priority of the thread</param>
		public void SetPriority(XPThreadPriority priority)
		{
		    // The cast relies on the XPThreadPriority values 0 to 4 equalling the ThreadPriority
		    // enum values. The thread is changed first, so the cached value stays unchanged if
		    // that step fails.
		    thread.Priority = (System.Threading.ThreadPriority)priority.GetPriority();
            this.priority = priority;
		}

		/// <summary>
        /// get the current thread priority - standard <code>java.lang.Thread</code> API
		/// </summary>
		/// <returns>The priority of the thread</returns>
		public XPThreadPriority GetPriority()
		{
            // This returns the cached value rather than reading the thread again. A change made
            // through another wrapper or directly on the thread is not seen.
            return this.priority;
		}

		/// <summary>
        /// Interrupts this thread, causing it to continue execution if it was waiting for some long operation - standard <code>java.lang.Thread</code> API
		/// </summary>
		/// <exception cref="XPRTException">XPRTException</exception>
		public void Interrupt()
		{
            try
            {
		        // A thread that is not blocked keeps running. .NET delivers the interrupt the next
		        // time it waits, sleeps or joins.
		        thread.Interrupt();
            }
            catch(Exception ex)
            {
                throw XPException.GetInstance(ex);
            }
		}

		/// <summary>
		/// Tells whether or not this thread is active.
		/// </summary>
		/// <returns>true if the thread has been started and has not died, otherwise returns false</returns>
		public bool IsAlive()
		{
			return thread.IsAlive;
		}


		/// <summary>
        /// Sets the thread as a background (run independently of other threads that are part of an application - ie. daemon thread).
		/// </summary>
		/// <param name="b">true if the thread should be a daemon, false otherwise</param>
		public void SetBackground(bool b)
		{
			// This follows java.lang.Thread.setDaemon, which refuses a started thread; .NET itself
			// would allow the change. The throw is outside the try, so it is not wrapped.
			if (thread.IsAlive)
				throw new XPIllegalStateException("Can not call SetBackground on a live thread");

			try 
			{
				thread.IsBackground = b;
			} 
			catch (Exception ex) 
			{
				throw XPException.GetInstance(ex);
			}
		}

        /// <summary>
        /// Tells whether or not this thread is a background thread (run independently of other threads that are part of an application - ie. daemon thread).
        /// </summary>
        /// <returns>true if the thread is a daemon, otherwise returns false</returns>
		public bool IsBackgroundThread()
		{
			return thread.IsBackground;
		}

		/// <summary>
		/// Blocks until this thread terminates.
		/// </summary>
		public void Join()
		{
			try 
			{
				thread.Join(); 
			} 
			catch (Exception ex) 
			{
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Blocks until this thread terminates or until the specified amount of time passes.
		/// </summary>
		/// <param name="milliseconds">the number of milliseconds to wait (1,000 milliseconds equal 1 second). 
		/// A timeout of 0 milliseconds means wait indefinitely</param>
		public void Join(int milliseconds)
		{
			if (milliseconds < 0) 
			{
				throw XPException.GetInstance(new System.ArgumentException("timeout value is negative"));
			}
			try 
			{
				// Java treats 0 as wait forever, while .NET returns at once for 0, so 0 is mapped
				// to Infinite. Negative values were rejected above because -1 means Infinite in
				// .NET.
				if (milliseconds == 0) 
				{
					thread.Join(System.Threading.Timeout.Infinite);
				} 
				else 
				{
					thread.Join(milliseconds);
				}
			} 
			catch (Exception ex) 
			{
				throw XPException.GetInstance(ex);
			}
		}
	
		/// <summary>
		/// Blocks until this thread terminates or until the specified amount of time passes.
		/// </summary>
		/// <param name="milliseconds">the number of milliseconds to wait.</param>
		/// <param name="nanoseconds">the additional number of nanoseconds to wait, between 0 and 999999</param>
		public void Join(int milliseconds, int nanoseconds)
		{
			if (milliseconds < 0) 
			{
				throw XPException.GetInstance(new System.ArgumentException("timeout value is negative"));
			}
			if ((nanoseconds < 0) || (nanoseconds > 999999)) 
			{
				throw XPException.GetInstance(new System.ArgumentException("nanosecond timeout value out of range"));
			}
			try 
			{
				// TimeSpan counts 100 ns ticks, so 5 ms and 250,000 ns give 50,000 + 2,500 =
				// 52,500 ticks. Nanoseconds under 100 are dropped, and the L keeps large values
				// from overflowing int. With 0 and 0 the call returns at once rather than waiting
				// forever.
				thread.Join(new TimeSpan(milliseconds * 10000L + nanoseconds / 100));
			} 
			catch (Exception ex) 
			{
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Kills the current thread.
		/// <para>Deprecated in JDK1.4. The behavior of this method is not guaranteed. Do not use it in product code.</para>
		/// </summary>
		[Obsolete("Deprecated in JDK1.4 - behaviour not guaranteed. DO NOT USE IN PRODUCTION CODE!")] 
		public void Kill()
		{
			try 
			{
				// Newer .NET runtimes throw PlatformNotSupportedException from Abort, and it is
				// rethrown through XPException.GetInstance.
				thread.Abort();
			} 
			catch (Exception ex) 
			{
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Causes the currently executing thread to sleep for the specified number of milliseconds, subject to the 
		/// precision and accuracy of system timers and schedulers.
		/// </summary>
		/// <param name="milliSeconds">Time in milliseconds</param>
		public static void Sleep(int milliSeconds)
		{
			try 
			{
				// .NET treats -1 as wait forever and 0 as giving up the rest of the time slice;
				// any other negative value throws.
				System.Threading.Thread.Sleep(milliSeconds);
			} 
			catch (Exception ex) 
			{
				throw XPException.GetInstance(ex);
			}
		}
	}
}
