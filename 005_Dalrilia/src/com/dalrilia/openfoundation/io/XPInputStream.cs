namespace com.dalrilia.openfoundation.io
{
	using System;
    using System.IO;
	using com.dalrilia.openfoundation.util;

	/// <summary>
	/// Stream to read bytes from a file or device.
	/// </summary>
	public class XPInputStream
	{
		/// <summary>
		/// This is null only when the protected constructor is used. Every member dereferences it
		/// directly.
		/// </summary>
		private System.IO.Stream stream;			// Stream to help read from: Typically will be System.IO.FileStream

		/// <summary>
		/// No argument constructor - used by subclasses
		/// </summary>
		protected XPInputStream()
		{
		}

		/// <summary>
		/// Wrap a stream - typically from a System.IO.FileStream
		/// </summary>
		public XPInputStream(System.IO.Stream stream)
		{
			try
			{
				this.stream = stream;
			}
			catch (Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		} //XPInputStream

		/// <summary>
		/// Return the number of bytes available in the input stream.
		/// This is returns the size of the underlying stream, NOT the number NOT yet read
		/// 
		/// </summary>
		/// <returns> int of bytes available for reading</returns>
		public virtual int GetAvailableBytes()
		{
			try
			{
				// This is the total length, not what remains: after reading 10 of 100 bytes it
				// still returns 100. The stream must support seeking, otherwise Length throws and
				// XPException is raised.
				return (int)stream.Length;
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// Close the XPInputStream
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
		/// Read a byte from the file
		/// </summary>
		/// <returns> int if next read is END OF FILE, else int </returns>
		public virtual int Read()
		{
			try
			{
				// ReadByte returns 0 to 255 for a byte, or -1 at end of stream.
				return stream.ReadByte();
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// Read a buffer from the file.
		/// </summary>
		/// <param name="buffer"> the byte[] to read into </param>
		/// <returns> int number of bytes read -1 means EOF. </returns>
		public virtual int Read(byte[] buffer)
		{
			try
			{
				int size = buffer.Length;
				// An empty buffer makes count zero, which the overload below reports as -1.
				return Read(buffer, 0, size);
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// Read a byte stream from the file
		/// </summary>
		/// <param name="buffer"> the byte[] to read into </param>
		/// <param name="offset"> int the index to start storing into.
		/// </param>
		public virtual int Read(byte[] buffer, int offset, int count)
		{
			int len = 0;


			try
			{
				len = stream.Read(buffer, offset, count);
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}

			// Stream.Read returns 0 at end of stream or when count is 0. Mapping 0 to -1 matches
			// the end-of-file value of Read().
			if (len != 0)
			{
				return len;
			}

			return -1;
		}

		/// <summary>
		/// Skip a number of bytes in the file.
		/// </summary>
		/// <param name="n"> number of bytes to skip </param>
		/// <returns> int number of bytes skipped </returns>
		public virtual long Skip(long n)
		{
			try
			{
				long oldPos = stream.Position;
				// Position may be set beyond the end of a seekable stream, so the returned
				// difference can equal n even past the end of the data.
				stream.Position += n;
				return stream.Position - oldPos;
			}
			catch (Exception e)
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
