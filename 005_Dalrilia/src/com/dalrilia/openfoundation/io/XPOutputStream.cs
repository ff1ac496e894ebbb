namespace com.dalrilia.openfoundation.io
{
	using System;
    using System.IO;
	using com.dalrilia.openfoundation.util;

	/// <summary>
	/// Stream to output bytes (NOT Unicode - Characters)
	/// </summary>
	public class XPOutputStream
	{
		/// <summary>
		/// Stays null when the protected constructor is used; subclasses then override every member
		/// and use their own stream.
		/// </summary>
		private System.IO.Stream stream;			// Stream to help write to: Typically will be System.IO.FileStream

		/// <summary>
		/// No argument constructor - used by subclasses
		/// </summary>
		protected XPOutputStream()
		{
		}

		/// <summary>
		/// Wrap a stream - typically from a System.IO.FileStream
		/// </summary>
		public XPOutputStream(System.IO.Stream stream)
		{
			try
			{
				this.stream = stream;
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		} //XPOutputStream

		/// <summary>
		/// Closes the stream
		/// </summary>
		public virtual void Close()
		{
			try
			{
				stream.Close();
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// Flushes the stream.  Necessary when using it as a PrintWriter, for example
		/// </summary>
		public virtual void Flush()
		{
			try
			{
				stream.Flush();
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// Write a byte to the stream
		/// </summary>
		/// <param name="b"> int to write
		/// 
		/// </param>
		public virtual void Write(int b)
		{
			try
			{
				// Only the low 8 bits are written, e.g. 300 writes 44.
				stream.WriteByte((byte) b);
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		}

		/// <summary> Chunk the buffer into 4096 pieces (if necessary) writing 4k
		/// chunks at a time to the stream.
		/// 
		/// </summary>
		/// <param name="buffer"> byte[] to write
		/// </param>
		public virtual void Write(byte[] buffer)
		{
			try
			{
				int bufferSize = buffer.Length;
				int i = 0;
				int len = 4096;

				// For 10000 bytes this writes 4096, then 4096, then 1808; len shrinks only on the
				// last chunk. An empty array writes nothing.
				for (; i < bufferSize; i += 4096)
				{
					if (i + len > bufferSize)
					{
						len = bufferSize - i;
					}
					stream.Write(buffer, i, len);
				}
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// Write a specific portion of a byte[] buffer to the stream
		/// </summary>
		/// <param name="buffer"> byte[] to write </param>
		/// <param name="offset"> int offset to write from </param>
		/// <param name="count"> int length to write </param>
		public virtual void Write(byte[] buffer, int offset, int count)
		{
			try
			{
				stream.Write(buffer, offset, count);
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		}

		/// <summary> Return the underlying stream object
		/// 
		/// </summary>
		/// <returns> underlying stream
		/// </returns>
		public virtual System.IO.Stream GetUnderlyingObject()
		{
			return stream;
		}
	}
}
