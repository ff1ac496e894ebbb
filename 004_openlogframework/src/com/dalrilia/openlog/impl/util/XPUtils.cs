/*
 * Static helpers that wrap .NET platform calls: local time as an OLCalendar, the thread name, the
 * process user name, in-memory output streams and their bytes, exception text, and the machine's
 * non-loopback addresses. The methods share no state and can be called in any order.
 * newByteArrayOutputStream and toByteArray work as a pair, because toByteArray only returns bytes
 * from a stream backed by a MemoryStream.
 */
namespace com.dalrilia.openlog.impl.util
{
    using System;
    using System.Collections;
    using System.IO;
    using System.Threading;
    using com.dalrilia.openlog.impl;
    using XPFile = com.dalrilia.openfoundation.io.XPFile;
    using XPOutputStream = com.dalrilia.openfoundation.io.XPOutputStream;
    using XPSystem = com.dalrilia.openfoundation.util.XPSystem;
    using XPStringUtility = com.dalrilia.openfoundation.util.XPStringUtility;
    using XPDocument = com.dalrilia.openfoundation.xml.dom.XPDocument;
    using XPElement = com.dalrilia.openfoundation.xml.dom.XPElement;

    public class XPUtils
    {
        public static OLCalendar getNow()
        {
            DateTime ourDateTime = DateTime.Now;
            int year = ourDateTime.Year;
            // Takes local time and passes the month one lower than DateTime.Month, so January is 0
            // and December is 11.
            int month = ourDateTime.Month - 1;
            int day = ourDateTime.Day;
            int hours = ourDateTime.Hour;
            int minute = ourDateTime.Minute;
            int second = ourDateTime.Second;
            int milliseconds = ourDateTime.Millisecond;
            OLCalendar cal = new OLCalendar(year, month, day, hours, minute, second, milliseconds);
            return cal;
        }

		/// <summary>
		/// Returns the thread name. If the thread has none, returns a unique name based on the thread id.
		/// </summary>
		/// <returns> The name of the current thread. </returns>
		public static string GetThreadName()
		{
			Thread currentThread = Thread.CurrentThread;
			string threadName = currentThread.Name;
			if (threadName == null)
				threadName = ".NET #" + currentThread.GetHashCode();
			return threadName;
		}

        /// <summary>
        /// Returns the process user name in lower case.
        /// </summary>
        /// <returns>The lower-cased name of the user the process runs under.</returns>
        public static string GetUserNameProcessIsRunningUnder()
        {
            String user = Environment.UserName;
            user = user.ToLower();
            return user;
        }

        public static XPOutputStream newByteArrayOutputStream(int size)
        {
            XPOutputStream xpOutputStream = new XPOutputStream(new MemoryStream(size));
            return xpOutputStream;
        }

        /// <summary>
        /// Returns the bytes written so far when the stream wraps a MemoryStream. Any other
        /// underlying stream fails the cast, the exception is caught and the result is null; a null
        /// underlying stream also gives null.
        /// </summary>
        public static byte[] toByteArray(XPOutputStream stream)
        {
            Stream underlyingStream = stream.GetUnderlyingObject();
            MemoryStream ms = null;
            try
            {
                ms = (MemoryStream)underlyingStream;
            }
            catch (Exception)
            {
            }
            if (ms != null)
            {
                return ms.ToArray();
            }
            return null;
        }

		public static string getStackTrace(Exception e) {
			string stackTrace = e.GetType().FullName + ": " + e.Message;
			// Produces the full type name and message, such as "System.InvalidOperationException:
			// bad state", followed by CRLF and the stack trace when one was captured.
			if (e.StackTrace != null)
				stackTrace += "\r\n" + e.StackTrace;
			return stackTrace;
		}

		/// <summary>
		/// Returns the dotted-quad IP addresses of the network interfaces
		/// associated with the local machine that is running this process,
		/// excluding loopback addresses.
		/// </summary>
        /// <returns>List of IP Addresses - may be null</returns>
        public static String[] getLocalIPAddresses()
        {
            try
            {
                ArrayList returnList = new ArrayList(5);
                String hostname = System.Net.Dns.GetHostName();
                LogLogger.logMessage(LogLogger.INT_DEBUG_MESSAGE, "Local machine name is ", hostname);

                System.Net.IPHostEntry host = System.Net.Dns.GetHostByName(hostname);
                System.Net.IPAddress[] nics = host.AddressList;
                int nicCount = (nics == null) ? 0 : nics.Length;
                for (int i = 0; i < nicCount; i++)
                {
                    System.Net.IPAddress address = nics[i];
                    String addressAsString = address.ToString();
                    if (addressAsString != null)
                    {
                        if (addressAsString.StartsWith("/"))
                            addressAsString = addressAsString.Substring(1);

                        if (StringUtils.isDottedQuad(addressAsString))
                        {
                            // Addresses starting with "127." are loopback and are left out.
                            if (!addressAsString.StartsWith("127."))
                                returnList.Add(addressAsString);
                        }
                    }

                }
                int size = returnList.Count;
                String[] retVal = new String[size];
                for (int i = 0; i < size; i++)
                {
                    retVal[i] = (String)returnList[i];
                }
                return retVal;
            }
            catch (Exception ex)
            {
                // Any failure during lookup is logged and returns null. A host with no matching
                // addresses returns an empty array instead.
                LogLogger.logMessage(LogLogger.INT_ERROR_MESSAGE, "Unable to get local machine network interfaces.", ex);
                return null;
            }
        }
    }
}
