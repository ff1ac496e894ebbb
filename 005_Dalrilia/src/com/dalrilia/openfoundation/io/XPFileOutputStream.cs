namespace com.dalrilia.openfoundation.io
{
	using System;
	using FileInfo = System.IO.FileInfo;
    using FileStream = System.IO.FileStream;
    using FileAccess = System.IO.FileAccess;
    using FileMode = System.IO.FileMode;
	using XPException = com.dalrilia.openfoundation.util.XPException;

	/// <summary>
	/// Stream to write bytes to a file.
	/// </summary>
	public class XPFileOutputStream : XPOutputStream
	{
		/// <summary>
		/// The stream is held, not copied; Close on this wrapper closes it for every other holder
		/// too.
		/// </summary>
		private System.IO.FileStream fileStream;		// Stream to help write to: Typically will be FileStream

		/// <summary>
		/// Handler for when we are wrapping around a FileStream
		/// </summary>
		public XPFileOutputStream(System.IO.FileStream fileStream)
		{
			try
			{
				this.fileStream = fileStream;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		} //XPFileOutputStream

		/// <summary>
		/// Handler to create a XPFileOutputStream from the path/name
		/// </summary>
		public XPFileOutputStream(System.String fileName) : this(fileName, false)
		{
		} //XPFileOutputStream

		/// <summary> Handler to create a XPFileOutputStream from the path/name
		/// 
		/// </summary>
		/// <param name="fileName">Location of the file to write to
		/// 
		/// </param>
		/// <param name="append">  true  - do not destroy the current data - append
		/// false - destroy current contents and overwrite
		/// </param>
		public XPFileOutputStream(System.String fileName, bool append)
		{
			if (append)
			{
				try
				{
					// FileMode.Append requires write-only access; it creates a missing file and
					// starts at its end.
					fileStream = new FileStream(fileName, FileMode.Append, FileAccess.Write);
				}
				catch (System.Exception e)
				{
					throw XPException.GetInstance(e);
				}
			}
			else
			{
				try
				{
					// FileMode.Create makes a new file or truncates an existing one to zero
					// length, opened for read and write.
					fileStream = new FileStream(fileName, FileMode.Create);
				}
				catch (System.Exception e)
				{
					throw XPException.GetInstance(e);
				}
			}
		}

		/// <summary>
		/// Close the XPFileOutputStream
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
		/// Flush the XPFileOutputStream.  
		/// You would need to call this if you were using the XPFileOutputStream in a XPPrintWriter
		/// </summary>
		public override void Flush()
		{
			try
			{
				// Pushes the FileStream's internal buffer to the operating system; without it,
				// buffered bytes stay in memory until Close.
				fileStream.Flush();
			}
			catch (System.Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// Write a byte to the file
		/// </summary>
		/// <param name="b"> int to write
		/// 
		/// </param>
		public override void Write(int b)
		{
			try
			{
				// Only the low 8 bits are written, e.g. 321 (0x141) writes 65 (0x41).
				fileStream.WriteByte((byte) b);
			}
			catch (System.Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary> Write the whole buffer to the file.
		/// 
		/// </summary>
		/// <param name="buffer">      byte[] to write
		/// </param>
		public override void Write(byte[] buffer)
		{
			try
			{
				int bufferSize = buffer.Length;

				// Unlike XPOutputStream.Write(byte[]), the whole array goes out in one call with
				// no 4096-byte chunking.
				fileStream.Write(buffer, 0, bufferSize);
			}
			catch (System.Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// Write a specific portion of a byte[] to the file
		/// </summary>
		/// <param name="buffer"> byte[] to write </param>
		/// <param name="offset"> int offset to write from </param>
		/// <param name="count"> int length to write </param>
		public override void Write(byte[] buffer, int offset, int count)
		{
			try
			{
				fileStream.Write(buffer, offset, count);
			}
			catch (System.Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary> Return the underlying fileStream object
		/// 
		/// </summary>
		/// <returns> underlying fileStream object
		/// </returns>
		public override System.IO.Stream GetUnderlyingObject()
		{
			return fileStream;
		}
	}
}
