using System;
using System.Threading;

namespace com.dalrilia.openfoundation.util
{
	internal class XPMutex
	{
        protected bool inuse_ = false;    // whether the lock is in use

          /* 
           * Note that wait() and notify() are defined only if you have
           * popular object locks. So for example the mutex 
           * would not work if you locked on its classname (the trick used 
           * in nested monitors example in Lea) instead of 'this'.
           */

        public void acquire()
        {
            // A Stopped thread is refused before it touches the monitor.
            if (Thread.CurrentThread.ThreadState == System.Threading.ThreadState.Stopped)
            {
                throw new ThreadInterruptedException();
            }

            lock (this)
            {
                try
                {
                    // this code allows only one thread to get past the wait at a time
                    while (inuse_)
                    {
                        // Pulse wakes only one waiter, but another thread may take the flag first,
                        // so inuse_ is re-checked after every wake.
                        Monitor.Wait(this);
                    }

                    inuse_ = true;
                }
                catch (ThreadInterruptedException ex)
                {
                    // propagate, but first notify someone, just in case we
                    // were interrupted during lock process
                    Monitor.Pulse(this);
                    throw ex;
                }
            }
        }

        public void   release() 
        {
            lock (this)
            {
                inuse_ = false;
                Monitor.Pulse(this);
            }
        }

        public bool     attempt(long msecs) 
		{
			if (Thread.CurrentThread.ThreadState == System.Threading.ThreadState.Stopped)
			{
				throw new ThreadInterruptedException();
			}

			lock (this)
			{
				if (!inuse_) 
				{
					inuse_ = true;
					return true;

				}
				else if (msecs <= 0) 
				{
					// A zero or negative timeout never waits; it tries once only.
					return false;

				} 
				else 
				{
					long waitTime = msecs;
					long start = DateTime.Now.Ticks;
					try 
					{
						for (;;) 
						{
							Monitor.Wait(this, (int)waitTime); 

							if (!inuse_) 
							{
								inuse_ = true;
								return true;
							}

							// Ticks are 100 ns, so dividing by 10000 gives milliseconds. With
							// msecs 1000 and 2,500,000 ticks elapsed, 750 ms remain.
							waitTime = msecs - ((DateTime.Now.Ticks - start)/10000); 
							if (waitTime <= 0) 
							{
								return false;
							}
						}
					}
					catch(ThreadInterruptedException ex) 
					{
						// As in acquire, pass on a possibly consumed wake-up before rethrowing.
						Monitor.Pulse(this);
						throw ex;
					} 
				}
			}
		}
	}
}
