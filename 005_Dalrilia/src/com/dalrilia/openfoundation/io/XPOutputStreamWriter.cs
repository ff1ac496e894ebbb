namespace com.dalrilia.openfoundation.io
{
    using System.IO;
	using XPException = com.dalrilia.openfoundation.util.XPException;

    /// <summary> 	OutputStreamWriter sends a stream of input bytes to the writer and retrieves a stream of bytes
    /// 	*	(chars) from the writer.  It is mainly used to
    /// 	*	convert an output stream into a Writer.
    /// </summary>
    public class XPOutputStreamWriter : XPWriter
    {
        private System.IO.StreamWriter streamWriter;


				/// <summary> Constructor to create a XPOutputStreamWriter object from the StreamWriter (StreamWriter)
				/// given.
				/// </summary>
        public XPOutputStreamWriter(System.IO.StreamWriter streamWriter)
        {
            try
            {
                this.streamWriter = streamWriter;
                // writer is the inherited XPWriter field; it is set so base-class members use this
                // same StreamWriter.
                writer = this.streamWriter;
            }
            catch (System.Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }

				/// <summary> Constructor to create a XPOutputStreamWriter form the Stream given.
				/// </summary>
        public XPOutputStreamWriter(System.IO.Stream outputStream)
        {
            try
            {
                // StreamWriter defaults to UTF-8 without a byte order mark.
                streamWriter = new StreamWriter(outputStream);
                writer = streamWriter;
            }
            catch (System.Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }

				/// <summary> Constructor to create a XPOutputStreamWriter form the Stream given.
				/// </summary>
        public XPOutputStreamWriter(XPOutputStream xpOutputStream)
        {
            try
            {
                // Writes go straight to the wrapped stream, so closing this writer also closes the
                // XPOutputStream's stream.
                streamWriter = new StreamWriter(xpOutputStream.GetUnderlyingObject());
                writer = streamWriter;
            }
            catch (System.Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }

				/// <summary> Constructor to create a XPOutputStreamWriter form the Stream given.
				/// </summary>
        public XPOutputStreamWriter(System.IO.Stream outputStream, System.String encoding)
        {
            System.Text.Encoding writeEncoding = null;
            try
            {
                // Matches "UTF-8" in any case. UTF8Encoding(false, false) emits no byte order mark
                // and does not throw on invalid surrogates; other spellings such as "utf8" go
                // through GetEncoding. A null name throws and is wrapped.
                if (encoding.ToUpper().Equals("UTF-8"))
                {
                    writeEncoding = new System.Text.UTF8Encoding(false, false);
                }
                else
                {
                    writeEncoding = System.Text.Encoding.GetEncoding(encoding);
                }
                streamWriter = new StreamWriter(outputStream, writeEncoding);
                writer = streamWriter;
            }
            catch (System.Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }

				/// <summary> Close the XPOutputStreamWriter
				/// </summary>
        public override void Close()
        {
            try
            {
                streamWriter.Close();
            }
			catch (System.Exception e)
			{
				throw XPException.GetInstance(e);
			}
        }

				/// <summary> Flushes the writer.
				/// </summary>
        public override void Flush()
        {
            try
            {
                streamWriter.Flush();
            }
            catch (System.Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }

				/// <summary> write a character to the file
				/// 
				/// </summary>
				/// <param name="outChar">char to write to the file
				/// </param>
        public override void Write(int outChar)
        {
            try
            {
                // The int is cut to 16 bits, so one UTF-16 code unit is written.
                streamWriter.Write((char) outChar);
            }
            catch (System.Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }

				/// <summary> Write the whole buffer to the stream.
				/// 
				/// </summary>
				/// <param name="buffer">      char[] to write
				/// </param>
        public override void Write(char[] buffer)
        {
            try
            {
                int bufferSize = buffer.Length;
                streamWriter.Write(buffer, 0, bufferSize);
            }
            catch (System.Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }

				/// <summary> Write a string to the file
				/// 
				/// </summary>
				/// <param name="buffer">String to write to the file
				/// </param>
        public override void Write(System.String buffer)
        {
            try
            {
                streamWriter.Write(buffer);
            }
            catch (System.Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }

				/// <summary> Write a specific portion of a string to the file
				/// 
				/// </summary>
				/// <param name="buffer">      string to write
				/// </param>
				/// <param name="offset">    int offset to write from
				/// </param>
				/// <param name="count">    int length to write
				/// </param>
        public override void Write(System.String buffer, int offset, int count)
        {
            try
            {
                // Only an in-range slice reaches Substring, e.g. "hello" with offset 1 and count 3
                // writes "ell".
                if (buffer != null && offset >= 0 && count >= 0 && offset + count <= buffer.Length)
                {
                    streamWriter.Write(buffer.Substring(offset, count));
                }
                else
                {
                    streamWriter.Write(buffer, offset, count);
                }
            }
			catch (System.Exception e)
			{
				throw XPException.GetInstance(e);
			}
        }

				/// <summary> Return the underlying streamWriter object
				/// 
				/// </summary>
				/// <returns> underlying streamWriter object
				/// </returns>
        public StreamWriter GetUnderlyingObject()
        {
            return streamWriter;
        }
   }
}
