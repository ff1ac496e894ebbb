using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.io {
	/// <summary>
	/// The XPFileSystemObject class is an abstract class representing
	/// objects residing in a file system.  This class forms the
	/// basis for the XPDirectory and XPFile classes.
	/// </summary>
	/// <remarks>See also:<seealso cref="XPDirectory"/>, XPFile</remarks>
	public abstract class XPFileSystemObject {
		/// <summary>
		/// The separator is returned as a string so it can be concatenated into paths, as
		/// XPDirectory.GetChild does when joining a child name. It is the character of the platform
		/// the program runs on, for example a backslash on Windows. Derived classes share this
		/// static helper and do not override it.
		/// </summary>
		public static string GetPathSeparator() {
			return System.IO.Path.DirectorySeparatorChar.ToString();
		}
		/// <summary>
		/// Checks if the actual file pointed by the file object exists or not
		/// </summary>
		/// <returns>true if the file exists and false if it does not exist</returns>
		public abstract bool Exists() ;

		/// <summary>
		/// Deletes the underlying file represented by the XPFileSystemObject
		/// from file system
		/// </summary>
		public abstract void Delete();

		/// <summary>
		/// Returns the complete pathname of the file pointed by underlying
		/// XPFileSystemObject.
		/// </summary>
		/// <returns>path to the underlying file</returns>
		public abstract string GetFullPath();

		/// <summary>
		/// Returns the name of the file pointed by underlying XPFileSystemObject
		/// </summary>
		/// <returns>name of the file</returns>
		public abstract string GetName();

		/// <summary>
		/// Returns the parent directory of the current file
		/// </summary>
		/// <returns>a XPDirectory object that represents the parent directory</returns>
		public abstract XPDirectory GetParent();

		/// <summary>
		/// Indicates whether the XPFileSystemObject references a directory or not.
		/// </summary>
		/// <returns><c>true</c> if XPFileSystemObject references directory</returns>
		public abstract bool IsDirectory();

		/// <summary>
		/// Constructor invoked by derived constructors
		/// </summary>
		protected XPFileSystemObject() {}

		/// <summary>
		/// Returns the date and time when the associated file was last modified.
		/// </summary>
		/// <returns>Returns the date and time when the associated file was last modified.</returns>
		public abstract XPDateTime GetLastModifiedTime();

		/// <summary>
		/// Marks the file as read-only.
		/// </summary>
		/// <returns>true, indicating success.</returns>
		public abstract bool SetReadOnly();

		/// <summary>
		/// Checks if the file is read-only.
		/// </summary>
		/// <returns>true if the file is marked read-only.</returns>
		public abstract bool IsReadOnly();

		/// <summary>
		/// Checks if the file is hidden.
		/// </summary>
		/// <remarks>On Win32 platforms this function checks the hidden file attribute.</remarks>
		/// <returns>true if the file is hidden.</returns>
		public abstract bool IsHidden();
	}
}
