namespace com.dalrilia.openfoundation.io
{
    using System;
    using System.IO;
    using System.Text;
    using com.dalrilia.openfoundation.util;

    /// <summary> 	InputStreamReader sends a stream of input bytes to the reader and retrieves a stream of bytes
    /// 	*	(chars) from the reader.  It is mainly used to
    /// 	*	convert an FileInputStream into a Reader.
    /// </summary>
    public class XPInputStreamReader
    {
        /// <summary>
        /// Every read and close goes through this single StreamReader.
        /// </summary>
        private System.IO.StreamReader reader;	// StreamReader used to help Read from

							/// <summary> Constructor to create a XPInputStreamReader object from the StreamReader
							/// given.
							/// </summary>
        public XPInputStreamReader(System.IO.StreamReader reader)
        {
            // The reader is held, not copied; Close here closes it and its stream.
            this.reader = reader;
        }

        /// <summary> Constructor to create a XPInputStreamReader form the Stream given.
        /// </summary>
        public XPInputStreamReader(System.IO.Stream stream)
        {
            // StreamReader defaults to UTF-8 and switches encoding when it sees a byte order mark.
            reader = new StreamReader(stream);
        }

        /// <summary> Constructor to create a XPInputStreamReader form the Stream given.
        /// </summary>
        public XPInputStreamReader(System.IO.Stream stream, System.String encoding)
        {
            try
            {
                // An unknown or null encoding name throws here and is rethrown as an XPException
                // before any reader is built.
                System.Text.Encoding readEncoding = Encoding.GetEncoding(encoding);
                reader = new StreamReader(stream, readEncoding);
            }
            catch (System.Exception e)
            {
                throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
            }
        }

        /// <summary> Constructor to create a XPInputStreamReader form the XPInputStream given.
        /// </summary>
        public XPInputStreamReader(XPInputStream stream)
        {
			// CSOFT: XPInputStream.getUnderlyingObject() is not an API, so some dirty code goes here
            reader = new StreamReader(stream.GetUnderlyingObject());
        }
        #region Methods

        /// <summary> Close the XPInputStreamReader
        /// 
        /// </summary>
        public void Close()
        {
            try
            {
                reader.Close();
            }
            catch (System.Exception e)
            {
                throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
            }
            return ;
        }

        /// <summary> read a character from the reader given.
        /// 
        /// </summary>
        /// <returns> Character - current character in stream (ready for write)
        /// </returns>
        public int Read()
        {
            int outint = 0;
            try
            {
                // StreamReader.Read already returns -1 at end of stream, so the value is passed on
                // unchanged.
                outint = reader.Read();
            }
            catch (System.Exception e)
            {
                throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
            }
            return outint;
        }

        /// <summary> read characters from the reader given.
        /// 
        /// </summary>
        /// <returns> int    - number of characters read from stream (for chunking), -1 at end of stream
        /// </returns>
        public int Read(char[] buffer, int index, int count)
        {
            int outcount = 0;
            try
            {
                outcount = reader.Read(buffer, index, count);
            }
            catch (System.Exception e)
            {
                throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
            }

            // StreamReader returns 0 only at end of stream or for count 0; both become -1,
            // matching XPFileInputStream.Read.
            if (outcount != 0)
            {
                return outcount;
            }
            else
            {
                return - 1;
            }
        }
        #endregion
        /// <summary> Return the underlying reader object
        /// 
        /// </summary>
        /// <returns> underlying reader object
        /// </returns>
        public StreamReader GetUnderlyingObject()
        {
            return reader;
        }
    }
}
