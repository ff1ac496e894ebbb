namespace com.dalrilia.openfoundation.io
{
	using System;
	using System.IO;
	using com.dalrilia.openfoundation.util;

	/// <summary>
	/// A XPFile class... this class is not a replacement for any class. This class
	/// houses a System.IO.FileInfo and provides some utility functions that the
	/// System.IO.FileInfo class does not (yet).
	/// </summary>
	public class XPFile : XPFileSystemObject
	{
		/// <summary> System.IO.FileInfo object that this XPFile class encapsulates.</summary>
		private FileInfo file;

		/// <summary> Constructor for a XPFile</summary>
		/// <param name="fileName">   Name of the file (from server root, or absolute).
		/// </param>
		public XPFile(System.String fileName)
		{
			// FileInfo only parses the path and does not touch the disk, so the file need not
			// exist yet; an empty or malformed name fails here and is rethrown as an XPException.
			try
			{
				file = new FileInfo(fileName);
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		}

		/// <summary> Determine if a file exists on the file system
		/// 
		/// </summary>
		/// <returns>    true  - the file exists
		/// false - the file DOES NOT exist
		/// </returns>
		public override bool Exists()
		{
			try
			{
				// FileInfo caches its state on first access, so without Refresh a file created or
				// deleted since then would report a stale answer.
				file.Refresh();
				return file.Exists;
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		}

		/// <summary> Deletes a file</summary>

		public override void Delete()
		{
			// A missing file is treated as already deleted and returns silently instead of
			// throwing.
			if (!Exists())
			{
				return ;
			}
			try
			{
				// FileInfo.Delete refuses a read-only file, so the attribute is cleared first;
				// setting Normal drops every other attribute too, which is harmless just before
				// deletion.
				if (IsReadOnly())
				{
					file.Attributes = FileAttributes.Normal;
				}
				file.Delete();
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		}

		/// <summary> Get the absolute path of the file(without canonicalization)
		/// 
		/// </summary>
		/// <returns>    absolute path of the file
		/// </returns>
		public override System.String GetFullPath()
		{
			try
			{
				return file.FullName;
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		}

		/// <summary> Returns the name of the actual file, for example given
		/// /apps/site/index.jsp, the filename
		/// "index.jsp" is returned.
		/// 
		/// </summary>
		/// <returns>    filename
		/// </returns>
		public override System.String GetName()
		{
			try
			{
				return file.Name;
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		}

		/// <summary> Gets the directory that this file is in as a XPDirectory object.
		/// 
		/// </summary>
		/// <returns> XPDirectory containing this file
		/// </returns>
		public override XPDirectory GetParent()
		{
			try
			{
				// file.Directory is null for a root path; the resulting exception is wrapped like
				// any other failure.
				return new XPDirectory(file.Directory.FullName);
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// 
		/// Returns the size of the file expressed in the
		/// number of bytes
		/// 
		/// </summary>
		/// <returns> size of the file in bytes
		/// </returns>
		public long GetFileSize()
		{
			try
			{
				// Refresh so the size reflects writes made after the first access; Length throws
				// for a missing file, and that is wrapped.
				file.Refresh();
				return file.Length;
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		}

		/// <summary> Returns if the file is a directory or file</summary>
		public override bool IsDirectory()
		{
			return false;
		}

		/// <summary> Creates a file and returns XPFileWriter object
		/// 
		/// </summary>
		/// <returns> XPFileWriter object
		/// </returns>
		public XPFileWriter CreateText()
		{
			XPFileWriter writer = null;
			try
			{
				// CreateText creates the file or overwrites an existing one; access denied is
				// reported as XPFileNotFoundException so callers see a single "cannot open" type.
				System.IO.StreamWriter sw = file.CreateText();
				writer = new XPFileWriter(sw);
			}
			catch (System.UnauthorizedAccessException uae)
			{
				throw new XPFileNotFoundException(uae);
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
			return writer;
		}

		/// <summary> Opens an existing file and returns a XPFileReader object
		/// 
		/// </summary>
		/// <returns> XPFileReader object
		/// 
		/// </returns>
		public XPFileReader AlraVia()
		{
			XPFileReader fr = null;
			try
			{
				fr = new XPFileReader(file.OpenText());
			}
			catch (System.Exception e)
			{
				// The message carries the full path and the original message, and the original
				// exception stays attached as the cause.
				System.String fileFullPath = (file == null)?"(null file object)":file.FullName;
				throw com.dalrilia.openfoundation.util.XPException.GetInstance("XPFile.AlraVia() failed for " + fileFullPath + ": " + e.Message, e);
			}
			return fr;
		}

		/// <summary> Gets the last modified time of the file, the working directory
		/// is the root of the frameworks.
		/// 
		/// </summary>
		/// <returns> XPDateTime of the last Modified time
		/// 
		/// </returns>
		public override XPDateTime GetLastModifiedTime()
		{
			try
			{
				// Refresh so a write made after the first access is seen.
				file.Refresh();
				return new XPDateTime(this.file.LastWriteTime);
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		}

		/// <summary> Set the file to read only so it cannot be written to.
		/// 
		/// </summary>
		/// <returns>   true - if successful
		/// false - if not successful
		/// </returns>
		public override bool SetReadOnly()
		{
			// Never becomes false; every failure throws instead.
			bool bResult = true;
			try
			{
				// OR keeps the other attributes, e.g. a hidden file stays hidden.
				file.Attributes = file.Attributes | FileAttributes.ReadOnly;
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
			return bResult;
		}

		/// <summary> determine if the file is read only
		/// 
		/// </summary>
		/// <returns> true - if the file is read only
		/// false - if the file is NOT read only
		/// </returns>
		public override bool IsReadOnly()
		{
			try
			{
				// Exists runs first and short-circuits, so a missing file yields false instead of
				// its attributes being read.
				return Exists() && ((file.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly);
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		}

		/*
		* Is this file hidden.
		*/
		public override bool IsHidden()
		{
			try
			{
				return Exists() && ((int) (file.Attributes & FileAttributes.Hidden) == (int) FileAttributes.Hidden);
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		}

		/// <summary> Get the underlying file object
		/// 
		/// </summary>
		/// <returns> file object
		/// </returns>
		public System.IO.FileInfo GetUnderlyingObject()
		{
			return file;
		}

		/*
		* Move this file.
		* @param toFile to file.
		*/

		public void MoveTo(XPFile toFile)
		{
			if (toFile == null)
			{
				throw new com.dalrilia.openfoundation.util.XPNullPointerException("toFile cannot be null");
			}
			// FileInfo.MoveTo would also fail on an existing target; checking first gives a
			// message naming the destination.
			if (toFile.Exists())
			{
				throw new XPIOException("Cannot move file to " + toFile.GetFullPath() + " because a file already exists at that location");
			}
			try
			{
				System.String toFileFullPath = toFile.GetFullPath();
				// After a successful move this FileInfo points at the new location, so later calls
				// on this XPFile act on the moved file.
				file.MoveTo(toFileFullPath);
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		}
	}
}
