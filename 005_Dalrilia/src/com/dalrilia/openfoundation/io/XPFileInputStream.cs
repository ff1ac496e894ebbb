namespace com.dalrilia.openfoundation.io
{
	using System;
    using System.IO;
	using XPException = com.dalrilia.openfoundation.util.XPException;

	/// <summary>
	/// Stream to read bytes from a file.
	/// </summary>
	public class XPFileInputStream : XPInputStream
	{
		/// <summary>
		/// The stream is held, not copied; Close on this wrapper closes it for every other holder
		/// too.
		/// </summary>
		private System.IO.FileStream fileStream;		// Stream to help read from: Typically will be FileStream

		/// <summary>
		/// Handler for when we are wrapping around a FileStream
		/// </summary>
		public XPFileInputStream(System.IO.FileStream fileStream)
		{
			try
			{
				this.fileStream = fileStream;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		} //XPFileInputStream

		/// <summary>
		/// Handler to create a XPFileInputStream from the path/name
		/// </summary>
		public XPFileInputStream(System.String fileName)
		{
			try
			{
				// OpenRead opens read-only and lets other readers share the file; a missing file
				// throws and is wrapped.
				fileStream = System.IO.File.OpenRead(fileName);
			}
			catch (System.Exception e)
			{
				throw XPException.GetInstance(e);
			}
		} //XPFileInputStream

		/// <summary>
		/// Return the number of bytes available in the input stream.
		/// (I.e. the number not yet read)
		/// 
		/// </summary>
		/// <returns> int of bytes available for reading</returns>
		public override int GetAvailableBytes()
		{
			try
			{
				// Bytes left from the current position, e.g. Length 100 at Position 30 gives 70.
				return (int)(fileStream.Length - fileStream.Position);
			}
			catch (System.Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// Close the XPFileInputStream
		/// </summary>
		public override void Close()
		{
			try
			{
				fileStream.Close();
			}
			catch (System.Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// Read a byte from the file
		/// </summary>
		/// <returns> int if next read is END OF FILE, else int </returns>
		public override int Read()
		{
			try
			{
				// ReadByte already returns -1 at end of file, so no mapping is needed here.
				return fileStream.ReadByte();
			}
			catch (System.Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// Read an buffer from the file.
		/// </summary>
		/// <param name="buffer"> the byte[] to read into </param>
		public override int Read(byte[] buffer)
		{
			try
			{
				int size = buffer.Length;
				return Read(buffer, 0, size);
			}
			catch (System.Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// Read a byte stream from the file
		/// </summary>
		/// <param name="buffer"> the byte[] to read into </param>
		/// <param name="offset"> int the index to start storing into.
		/// </param>
		public override int Read(byte[] buffer, int offset, int count)
		{
			int len = 0;


			try
			{
				len = fileStream.Read(buffer, offset, count);
			}
			catch (System.Exception e)
			{
				throw XPException.GetInstance(e);
			}

			// Stream.Read returns 0 at end of file; this maps it to -1. A call with count 0 also
			// returns -1.
			if (len != 0)
			{
				return len;
			}

			return - 1;
		}

		/// <summary>
		/// Skip a number of bytes in the file.
		/// </summary>
		/// <param name="n"> number of bytes to skip </param>
		/// <returns> int number of bytes skipped </returns>
		public override long Skip(long n)
		{
			try
			{
				long oldPos = fileStream.Position;
				// A FileStream may be positioned past its end, so the result is normally n, e.g.
				// Position 10 with n 5 returns 5. A negative n moves backwards.
				fileStream.Position += n;
				return fileStream.Position - oldPos;
			}
			catch (System.Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary> Return the underlying fileStream object
		/// 
		/// </summary>
		/// <returns> underlying file stream object
		/// </returns>
		public override System.IO.Stream GetUnderlyingObject()
		{
			return fileStream;
		}
	}
}
