namespace com.dalrilia.openfoundation.util
{
    using System;
    using System.IO;
    using com.dalrilia.openfoundation.io;

    ///<summary>
    /// The XPCRC class provides a set of static method
    /// to calculate CRCs (Cyclic Reduntancy Checks) on a string or file.
    /// </summary>
    public class XPCRC 
    {
        ///<summary>
        /// Class to hold the 64 CRC value (2-int)
        ///</summary>
        public class XPCRCValue
        {

            ///<summary>
            /// crc value
            ///</summary>
            public int m_crcA = 0;

            ///<summary>
            /// crc value
            ///</summary>
            public int m_crcB = 0;


            ///<summary>
            /// Constructor
            ///</summary>
            ///<param name="crcA">crc value</param>
            ///<param name="crcB">crc value</param>
            public XPCRCValue(int crcA, int crcB)
            {
                // Both halves are stored exactly as the CRC routines return them.
                m_crcA = crcA;
                m_crcB = crcB;
            }
            ///<summary>
            /// Constructor
            ///</summary>
            ///<param name="crcA">crc value</param>
            public XPCRCValue(int crcA)
            {
                // The single-value form leaves the second half 0, which matches a 64-bit result
                // over input of at most one byte.
                m_crcA = crcA;
                m_crcB = 0;
            }

            ///<summary>
            /// toString, for debugging
            ///</summary>
            public override System.String ToString()
            {
                return "<XPCRCValue crcA=" + m_crcA + " crcB=" + m_crcB + ">";
            }
        }

        // CRC32 table
        private class CRC32Table
        {
            public readonly int[] m_Table = new int[256];

            public CRC32Table()
            {
                // Builds the MSB-first lookup table for polynomial 0x04C11DB7. Each entry is byte
                // n moved to the top bits and run through eight shift-and-reduce steps. Entry 0 is
                // 0, and entry 1 is 0x04C11DB7 itself, because the single bit needs seven plain
                // shifts to reach the top.
                for (int n = 0; n < 256; n++)
                {
                    int i;
                    int tn;
                    tn = n << 24;
                    for (i = 0; i < 8; i++)
                    {
                        // The mask needs unchecked because 0x80000000 does not fit a signed int.
                        // The top bit decides whether the shifted-out bit triggers the reduction.
                        if ((tn & unchecked((int)0x80000000)) == 0)
                        {
                            tn = tn << 1;
                        }
                        else
                        {
                            tn = (tn << 1) ^ unchecked((int)0x04c11db7);
                        }
                    }
                    m_Table[n] = tn;
                }
            }
        }

        /// <summary>
        /// Built once when the type is first used, then shared read-only by every call.
        /// </summary>
        private static readonly CRC32Table CRC32_TABLE = new CRC32Table();

        ///<summary>
        /// Constructor, this is a utility function and there is no need
        /// have any state or real functionality.
        ///</summary>
        public XPCRC()
        {
        }

        ///<summary>
        /// Generate the 64 bit CRC value on the given file's contents.
        /// Please note that all file access is 8 bit ASCII.
        ///</summary>
        ///<param name="filePath">File to read the input from</param>
        ///<returns>a XPCRCValue containing the 64 bit CRC</returns>
        public static XPCRCValue GenerateFileCRC64(System.String filePath)
        {
            try
            {
                // The register starts at 0 and gets no final inversion, so results differ from the
                // common reflected CRC-32. Empty input, or input of only zero bytes, gives 0.
                int crcA = 0;
                int crcB = 0;

                XPFileInputStream fileIn = null;
                try
                {
                    fileIn = new XPFileInputStream(filePath);
                    byte[] bin = new byte[1024];

                    int nRead = fileIn.Read(bin);

                    while (nRead > 0)
                    {
                        for (int i = 0; i < nRead; i++)
                        {
                            // Even indexes feed crcA and odd indexes feed crcB, so each half is an
                            // independent CRC-32 over every other byte.
                            if ((i & 1) == 0)
                            {
                                crcA = DoCRC32(bin[i], crcA);
                            }
                            else
                            {
                                crcB = DoCRC32(bin[i], crcB);
                            }
                        }
                        nRead = fileIn.Read(bin);
                    }
                }
                finally
                {
                    // Closes the stream whether reading finished or failed, before the result is
                    // returned or the error is wrapped.
                    if (fileIn != null)
                    {
                        fileIn.Close();
                        fileIn = null;
                    }
                }
                return new XPCRCValue(crcA, crcB);
            }
            catch (Exception exp)
            {
                throw XPException.GetInstance(exp);
            }

        }

        ///<summary>
        /// Generate the 32 bit CRC value on the given file's contents.
        /// Please note that all file access is 8 bit ASCII.
        ///</summary>
        ///<param name="filePath">File to read the input from</param>
        ///<returns>an int, a 32 bit CRC</returns>
        public static int GenerateFileCRC32(System.String filePath)
        {
            try
            {
                int crcA = 0;

                XPFileInputStream fileIn = null;
                try
                {
                    fileIn = new XPFileInputStream(filePath);
                    byte[] bin = new byte[1024];

                    int nRead = fileIn.Read(bin);

                    while (nRead > 0)
                    {
                        for (int i = 0; i < nRead; i++)
                        {
                            crcA = DoCRC32(bin[i], crcA);
                        }
                        nRead = fileIn.Read(bin);
                    }
                }
                finally
                {
                    if (fileIn != null)
                    {
                        fileIn.Close();
                        fileIn = null;
                    }
                }
                return crcA;
            }
            catch (Exception exp)
            {
                throw XPException.GetInstance(exp);
            }

        }

        ///<summary>
        /// Generate the 64 bit CRC on the given string.
        /// Please note that all string input is assumed to be 16 bit source string.
        ///</summary>
        ///<param name="inputString">input string</param>
        ///<returns>a XPCRCValue containing the 64 bit CRC</returns>
        public static XPCRCValue GenerateCRC64(System.String inputString)
        {
            try
            {
                int crcA = 0;
                int crcB = 0;

                // A null string fails on Length and leaves through XPException.GetInstance like
                // any other error.
                for (int len = inputString.Length, i = 0; i < len; i++)
                {
                    // Only the low 8 bits of each char reach the CRC, because DoCRC32 masks with
                    // 0xff. So 'A' and U+0141 contribute alike, and ASCII text gives the same
                    // value as a file holding those bytes.
                    int b = XPConvert.ToInteger(XPStringUtility.CharAt(inputString, i));

                    if ((i & 1) == 0)
                    {
                        crcA = DoCRC32(b, crcA);
                    }
                    else
                    {
                        crcB = DoCRC32(b, crcB);
                    }
                }
                return new XPCRCValue(crcA, crcB);
            }
            catch (Exception exp)
            {
                throw XPException.GetInstance(exp);
            }

        }

        ///<summary>
        /// Generate the 32 bit CRC value on the given string.
        /// Please note that all string input is assumed to be 16 bit source string.
        ///</summary>
        ///<param name="inputString">input string</param>
        ///<returns>an int, a 32 bit CRC</returns>
        public static int GenerateCRC32(System.String inputString)
        {
            try
            {
                int crcA = 0;

                for (int len = inputString.Length, i = 0; i < len; i++)
                {
                    // As in GenerateCRC64, the high byte of each char is dropped by the mask in
                    // DoCRC32.
                    int b = XPConvert.ToInteger(XPStringUtility.CharAt(inputString, i));
                    crcA = DoCRC32(b, crcA);
                }
                return crcA;
            }
            catch (Exception exp)
            {
                throw XPException.GetInstance(exp);
            }

        }


        ///<summary>
        /// Compute the CRC-32 of a byte.
        /// </summary>
        private static int DoCRC32(int ch, int crc)
        {
            // The arithmetic shift may copy the sign bit, but the 0xff mask keeps only the old top
            // byte. crc << 8 discards that byte before the table entry is folded in.
            int i = CRC32_TABLE.m_Table[((crc >> 24) ^ ch) & 0xff] ^ (crc << 8);
            return i;
        }
    }
}
