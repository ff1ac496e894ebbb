/*
 * Parses integers with a fallback and resolves host names to PmbIPAddress through a five-minute
 * cache shared by all threads. Resolve rejects names containing '@' and checks the cache under a
 * reader lock. Next it tries to parse the name as a literal IP address, then asks DNS, and stores
 * the DNS result, even a failed null one, under a writer lock.
 */
namespace com.dalrilia.pmb.impl
{
    using System;
    using System.Collections;
    using System.Net;
    using System.Threading;
    public class PmbUtility
    {
        /// <summary>
        /// If str does not parse, the stack trace is printed and defaultValue is returned; for
        /// example parseInt("abc", 80) returns 80.
        /// </summary>
        internal static int parseInt(string str, int defaultValue)
        {
            int iisPort = defaultValue;
            try
            {
                iisPort = System.Int32.Parse(str);
            }
            catch (System.Exception e)
            {
                System.Console.Out.WriteLine(e.StackTrace);
            }
            return iisPort;
        }

        //cache hosts
        internal static System.Collections.Hashtable m_sAddrMap = new System.Collections.Hashtable();
        internal static ReaderWriterLock m_sMapLock = new ReaderWriterLock();

        internal static PmbIPAddress Resolve(System.String host)
        {
            NameRecord rec;
            PmbIPAddress resolvedAddress;
            // check if the address contains '@'
            if (host.IndexOf('@') != -1)
            {
                return null;
            }
            rec = null;
            //Get the lock in order to access the addr_map
            try
            {
                // An ApplicationException means the 30-second lock wait timed out, so the lock is
                // not held and the cache check is skipped.
                m_sMapLock.AcquireReaderLock(30000);
                rec = (NameRecord)m_sAddrMap[host];
                m_sMapLock.ReleaseReaderLock();
            }
            catch (ApplicationException)
            {
            }
            catch (System.Exception)
            {
                m_sMapLock.ReleaseReaderLock();
            }

            if (rec != null)
            {
                TimeSpan timespan = DateTime.Now - rec.timestamp;
                // Entries under five minutes old are returned even when their address is null from
                // a failed lookup.
                if ((timespan.TotalMinutes < 5))
                {
                    return rec.addr;
                }
            }

            try{
                // Literal addresses are returned directly and never cached.
                return new PmbIPAddress(System.Net.IPAddress.Parse(host));
            }
            catch (System.Exception){
            }
            resolvedAddress = null;
            rec = null;
            try
            {
                IPHostEntry addr = System.Net.Dns.GetHostByName(host);
                // Only the first address that DNS returns is used.
                if (addr.AddressList.Length > 0)
                    resolvedAddress = new PmbIPAddress(addr.AddressList[0]);
            }
            catch (System.Exception)
            {
            }
            // Failures are cached too, so repeated lookups of a bad host skip DNS for five
            // minutes.
            rec = new NameRecord(resolvedAddress);
            try
            {
                m_sMapLock.AcquireWriterLock(30000);
                m_sAddrMap[host] = rec;
                m_sMapLock.ReleaseWriterLock();
            }
            catch (ApplicationException)
            {
            }
            catch (System.Exception)
            {
                m_sMapLock.ReleaseWriterLock();
            }
            return resolvedAddress;
        }
    }

    class NameRecord
    {
        public PmbIPAddress addr;
        public System.DateTime timestamp;

        public NameRecord(PmbIPAddress a)
        {
            addr = a;
            timestamp = System.DateTime.Now;
        }
    }
}
