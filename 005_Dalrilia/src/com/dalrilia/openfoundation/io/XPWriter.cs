using System;
using System.IO;
using System.Security.Permissions;

using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.io {
	/// <summary>
	/// Encapsulates the functionality of the .NET TextWriter class	
	/// (see http://msdn.microsoft.com/library/default.asp?url=/library/en-us/cpref/html/frlrfsystemiotextwriterclasstopic.asp)
	/// This class is a wrapper around an underlying .NET TextWriter object.
	/// </summary>
	public class XPWriter {
		/// <summary>
		/// The TextWriter object wrapped by this class.
		/// </summary>
		protected TextWriter writer;
		// Constructor called from derived classes that keep their own underlying writer.
		protected XPWriter() {}



		/// <summary>
		/// Constructs a new instance of <c>XPWriter</c> 
		/// by wrapping the given underlying TextWriter object.
		/// </summary>
		/// <param name="underlyingWriter">The .NET wrapped object.</param>
		public XPWriter(TextWriter underlyingWriter) {
			// A null writer is not rejected here. It fails on the first write.
			writer = underlyingWriter;
		}

		/// <summary>
		/// Constructor creates an instance of <c>XPWriter</c> 
		/// by wrapping the given Stream object.
		/// </summary>
		/// <param name="stdOutOrError">Stream object to be wrapped.</param>
		public XPWriter(Stream stdOutOrError) {
			// The StreamWriter takes over the stream. Close closes it as well.
			writer = new StreamWriter(stdOutOrError);
		}
		
		/// <summary>
		/// Returns a new instance of XPWriter that writes to the system's null
		/// stream (ie: System.IO.TextWriter.Null).
		/// </summary>
		/// <returns></returns>
		public static XPWriter NullWriter() {
			// Each call makes a new wrapper around the one shared TextWriter.Null.
			return new XPWriter(TextWriter.Null);
		}

		/// <summary>
		/// Returns the wrapped instance itself, not a copy.
		/// </summary>
		internal static TextWriter Unwrap(XPWriter xpw) {
				 return xpw.writer;
			 }

		/// <summary>
		/// Calls the <c>Close</c> method of the underlying TextWriter object.
		/// </summary>
		public virtual void Close() {
			try {
				writer.Close();
			}
			catch (Exception ex) {
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Flushes and writes any buffered content of the underlying writer to the file or other output.
		/// </summary>
		public virtual void Flush() {
			try	{
				writer.Flush();
			}
			catch (Exception ex)	{
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Writes an array of characters.
		/// </summary>
		/// <param name="buffer">The character buffer to write to the output stream.</param>
		public virtual void Write(char[] buffer) {
			try	{
				writer.Write(buffer, 0, buffer.Length);
			}
			catch(Exception ex) {
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Write a single character.
		/// </summary>
		/// <param name="outChar">The character to write.</param>
		public virtual void Write(int outChar) {
			try	{
				writer.Write((char)outChar);
			}
			catch(Exception ex)	{
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Writes a portion of a string. 
		/// </summary>
		/// <param name="buffer">The string buffer to write.</param>
		/// <param name="offset">Offset in buffer where the write operation begins.</param>
		/// <param name="count">The number of characters to write.</param>
		public virtual void Write(string buffer, int offset, int count) {
			try	{
				// The whole string is copied to an array before the slice is written.
				// TextWriter.Write checks the offset and count against that array.
				writer.Write(buffer.ToCharArray(), offset, count);
			}
			catch(Exception ex)	{
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Writes a string.
		/// </summary>
		/// <param name="outStr">
		/// String to be serviced by the writer.
		/// </param>
		public virtual void Write(string outStr) {
			try	{
				writer.Write(outStr);
			}
			catch(Exception ex)	{
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Writes a line of information, to reduce line termination problems.
		/// </summary>
		/// <param name="outStr">
		/// String to be serviced, plus the line termination character(s) for the current platform. 
		/// </param> 
		public virtual void WriteLine(string outStr) {
			try	{
				writer.Write(outStr);
				// This is a virtual call, so a subclass that overrides WriteLine() changes the
				// terminator used by every WriteLine overload here.
				this.WriteLine();
			}
			catch(Exception ex)	{
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Terminates the current line by writing the line termination string.
		/// </summary>
		public virtual void WriteLine() {
			try	{
				// The terminator is written explicitly, so writer.NewLine decides the sequence.
				writer.Write(writer.NewLine);
			}
			catch(Exception ex)	{
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Write a single character followed by the line termination string.
		/// </summary>
		/// <param name="outChar">
		/// Character to write, plus the line termination character(s) for the current platform. 
		/// </param>
		public virtual void WriteLine(int outChar) {
			try	{
				writer.Write((char)outChar);
				this.WriteLine();
			}
			catch(Exception ex) {
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Writes an array of characters followed by a line termination string.
		/// </summary>
		/// <param name="buffer">
		/// An array of characters, plus the line termination character(s) for the current platform. 
		/// </param>
		public virtual void WriteLine(char[] buffer) {
			try	{
				// A null buffer throws before the terminator is written.
				writer.Write(buffer, 0 , buffer.Length);
				this.WriteLine();
			}
			catch(Exception ex)	{
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Writes a portion of a string followed by a line termination string.
		/// </summary>
		/// <param name="buffer">
		/// A string, plus the line termination character(s) for the current platform. 
		/// </param>
		/// <param name="offset">The offset into the string where writing is to begin.</param>
		/// <param name="count">The number of characters to write.</param>
		public virtual void WriteLine(string buffer, int offset, int count) {
			try	{
				// The terminator is written only after the slice succeeds.
				writer.Write(buffer.ToCharArray(), offset, count);
				this.WriteLine();
			}
			catch(Exception ex)	{
				throw XPException.GetInstance(ex);
			}
		}
	}
}
