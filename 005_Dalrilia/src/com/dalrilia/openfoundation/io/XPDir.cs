using System;
using System.IO;

using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.io {
	/// <summary>
	/// Implements the XPFileSystemObject interface for providing operations
	/// on directories such as creating, deleting a directory etc.
	/// <seealso cref="XPFileSystemObject"/>
	/// </summary>
	public class XPDirectory : XPFileSystemObject {
		/// <summary>
		/// Holds the DirectoryInfo for the path given at construction. Every member reads or
		/// changes it, and none replaces it.
		/// </summary>
		DirectoryInfo directory;
		/// <summary>
		/// Creates a XPDirectory without underlying physical directory
		/// </summary>
		/// <param name="directoryName">full path of the directory which
		/// the directory object will represent.</param>
		public XPDirectory(string directoryName) {
				// Building a DirectoryInfo does not touch the disk, so the directory need not
				// exist yet. Only the path itself can make this fail, and that exception is
				// rethrown as XPException.
				try {
						directory = new DirectoryInfo(directoryName);
				}
				catch (Exception ex) {
						throw XPException.GetInstance(ex);
				}
		}

		/// <summary>
		/// Checks whether a directory exists or not.
		/// </summary>
		/// <returns>true if the directory pointed by directory object exists</returns>
		public override bool Exists() {
				try
				{
						// DirectoryInfo caches its state. Refresh rereads it, so the result
						// reflects changes made since construction or since the last call.
						this.directory.Refresh();
						return this.directory.Exists;
				}
				catch (Exception ex) {
						throw XPException.GetInstance(ex);
				}
		}

		/// <summary>
		/// Deletes the directory pointed by directory object, assuming it is
		/// empty and the permissions are in place.
		/// </summary>
		public override void Delete() {
			// For directories, we currently only represent a Normal or ReadOnly.
			// Any Hidden or System directories will be deleted anyway using this
			// setting (which basically says, Normal or whatever).
			this.directory.Attributes = FileAttributes.Normal;
			try {
					// DirectoryInfo.Delete without arguments fails on a non-empty directory. That
					// failure reaches the caller as XPException.
					this.directory.Delete();
			}
			catch (Exception ex) {
					throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Returns the complete pathname of the directory pointed by directory object
		/// </summary>
		/// <returns>path of the directory as a string</returns>
		public override string GetFullPath() {
				try
				{
						return this.directory.FullName;
				}
				catch (Exception ex) {
						throw XPException.GetInstance(ex);
				}
		}

		/// <summary>
		/// Returns the name of the directory pointed by directory object
		/// </summary>
		/// <returns>name of the directory pointed by directory object as a string</returns>
		public override string GetName() {
				try
				{
						return this.directory.Name;
				}
				catch (Exception ex) {
						throw XPException.GetInstance(ex);
				}
		}

		/// <summary>
		/// Returns the XPDirectory object pointing to the parent directory of the
		/// current directory
		/// </summary>
		/// <returns>XPDirectory pointing to the parent directory of the current directory</returns>
		public override XPDirectory GetParent() {
				try
				{
						// Parent is null for a root directory, so calling this on a root raises an
						// exception, reported as XPException.
						return new XPDirectory(this.directory.Parent.FullName );
				}
				catch (Exception ex) {
						throw XPException.GetInstance(ex);
				}
		}

		/// <summary>
		/// Returns an array of XPFileSystemObjects that represent the
		/// files and directories inside the current directory.
		/// </summary>
		/// <returns>file system objects inside the current directory</returns>
		public XPFileSystemObject[] GetChildren() {
			XPFileSystemObject[] children = null;
			try {
				// The entries are full paths, files and subdirectories together, in the order the
				// file system returns them.
				String[] childrenNames = System.IO.Directory.GetFileSystemEntries(GetFullPath());
				int len = childrenNames.Length;
				children = new XPFileSystemObject[len];
				for (int i = 0; i < len; i++) {
					// Each entry's kind is checked again here. An entry that is neither a
					// directory nor a file at this moment, for example one removed meanwhile,
					// leaves its slot null.
					if (System.IO.Directory.Exists(childrenNames[i])) {
							children[i] = new XPDirectory(childrenNames[i]);
					} else if (System.IO.File.Exists(childrenNames[i])) {
							children[i] = new XPFile(childrenNames[i]);
						}
				}
			}
			catch(Exception ex) {
				throw XPException.GetInstance(ex);
			}
			return children;
		}
		/// <summary>
		/// Returns a XPFileSystemObject representing the child of the
		/// current directory that has the specified name.
		/// Note to Subclass Implementors: This will need to specifically
		/// instantiate XPFile or XPDirectory objects.
		/// </summary>
		/// <param name="name">the name of the child</param>
		/// <returns>an XPFileSystemObject representing the child of the
		/// current directory named <br/><code>name</code>, or 
		/// <code>null</code> if the specified child is not found.</returns>
		public XPFileSystemObject GetChild(string name) {
			XPFileSystemObject retVal = null;
			try {
				String path = GetFullPath() + GetPathSeparator() + name;
				// Directory is tested before file, so a path naming a directory yields an
				// XPDirectory. Null is returned when neither exists.
				if(System.IO.Directory.Exists(path)) {
					retVal = new XPDirectory(path);
				} else if (System.IO.File.Exists(path)) {
					retVal = new XPFile(path);
				}
			}
			catch(Exception ex) {
				throw XPException.GetInstance(ex);
			}
			return retVal;
		}
		/// <summary>
		/// Indicates whether the XPFileSystemObject references a directory or not.
		/// </summary>
		/// <returns><c>true</c> if XPFileSystemObject references directory</returns>
		public override bool IsDirectory() {
				// Always true, because the type decides this, whether or not the directory exists
				// on disk.
				return true;
		}

		/// <summary>
		/// Creates the directory named by the directory attribute
		/// of Directory.
		/// </summary>
		/// <exception cref="XPException">If exception occurs during creation of
		/// directory .
		/// <br/> Java code from which this was ported ( for more info ) :<br/></exception>
		/// <example>
		/// <code>
		/// throw new IOException("Unable to create directory " + absolutePath);
		/// 	while creating directories</code>
		/// </example>
		public void Create() {
			try {
				// DirectoryInfo.Create also creates missing parent directories. It does nothing if
				// the directory already exists.
				this.directory.Create();
			}
			catch(Exception ex) {
				throw XPException.GetInstance(ex);
			}
		}
		/// <summary>
		/// Returns the date and time when the associated file was last modified. 
		/// </summary>
		/// <returns>returns the date and time when the associated file was last modified.</returns>

		public override XPDateTime GetLastModifiedTime()
		{
			XPDateTime t;
			try {
				// No Refresh is done here, unlike Exists, so a value cached by an earlier access
				// can be returned.
				t = new XPDateTime(this.directory.LastWriteTime);
			}
			catch (Exception ex) {
				throw XPException.GetInstance(ex);
			}

			return t;
		}
		

		/// <summary>
		/// Set the current file's read only attribute.
		/// </summary>
		/// <returns>true, indicating success.</returns>
		public override bool SetReadOnly()
		{
			bool retVal = true;
			try {
				// Assignment replaces all attributes rather than adding ReadOnly, so Hidden,
				// System and any others are cleared.
				this.directory.Attributes =FileAttributes.ReadOnly;
			}
			catch (Exception ex) {
				throw XPException.GetInstance(ex);
			}
			return retVal;
		}
		/// <summary>
		/// Checks if the file is read-only.
		/// </summary>
		/// <returns>true if the file is marked read-only.</returns>
		public override bool IsReadOnly()
		{
			try {
				// Only the ReadOnly bit is tested, and any other attributes are ignored.
				return (this.directory.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
			}
			catch (Exception ex) {
				throw XPException.GetInstance(ex);
			}
		}
		/// <summary>
		/// Checks if the file is hidden.
		/// </summary>
		/// <remarks>On Win32 platforms this function checks the hidden file attribute.</remarks>
		/// <returns>true if the file is hidden.</returns>
		public override bool IsHidden()
		{
			try {
				return	(this.directory.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden;
			} 
			catch (Exception ex) {
				throw XPException.GetInstance(ex);
			}
		}
		/// <summary>
		/// Returns the underlying untouched .NET
		/// DirectoryInfo object.
		/// </summary>
		/// <returns>
		/// The underlying untouched .NET
		/// DirectoryInfo object.
		/// </returns>
		public DirectoryInfo GetUnderlyingObject() {
			// The same instance is returned, so changes made through it affect this object.
			return(directory);
		}

		/// <summary>
		/// Console check that prints the full path of each child of a fixed directory, then waits
		/// for Enter.
		/// </summary>
		public static void Main(string[] args) {
			string path = "C:\\temp\\com\\dalrilia\\openfoundation";
			XPDirectory frameworkDirectory = new XPDirectory(path);
			XPFileSystemObject[] children = frameworkDirectory.GetChildren();	
			int len = children.Length;
            for (int i = 0; i < len; i++) {
			  Console.WriteLine(children[i].GetFullPath());
            }
            Console.ReadLine();
		}
	}
}
