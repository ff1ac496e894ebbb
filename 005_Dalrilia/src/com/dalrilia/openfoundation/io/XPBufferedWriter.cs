using System;
using System.IO;

using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.io 
{
	/// <summary>
	/// This class is a thin wrapper around an underlying StreamWriter.
	/// </summary>
	public class XPBufferedWriter : XPWriter {
		/// <summary>
		/// Either the writer of another XPWriter, a caller's writer, or one created here. This
		/// class never uses the base writer field.
		/// </summary>
		private TextWriter bufferedWriter;

		/// <summary>
		/// Constructor creates an instance of <c>XPBufferedWriter</c> 
		/// by wrapping the given XPWriter.
		/// </summary>
		/// <param name="xpw">XPWriter object to be wrapped</param>
		public XPBufferedWriter(XPWriter xpw) {
			// This check runs before the try, so a failed assertion is not passed through
			// XPException.GetInstance here.
			XPAssert.AssertArgumentNotNull("Argument xpw cannot be null", xpw);
			
			try {
				// The TextWriter instance is shared with xpw. Closing or flushing either wrapper
				// acts on both.
				bufferedWriter = XPWriter.Unwrap(xpw);
			}
			catch (Exception ex) {
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Constructor creates an instance of 
		/// <c>XPBufferedWriter</c> by wrapping the given StreamWriter.
		/// </summary>
		/// <param name="sWriter">StreamWriter to be wrapped</param>
		public XPBufferedWriter(StreamWriter sWriter) {
			try {
				// Unlike the XPWriter constructor, this assertion runs inside the try and is
				// wrapped.
				XPAssert.AssertArgumentNotNull("Argument sWriter cannot be null", sWriter);
				bufferedWriter = sWriter;
			}
			catch (Exception ex) {
				throw XPException.GetInstance(ex);
			}

		}

		/// <summary>
		/// Constructor creates an instance of <c>XPBufferedWriter</c> 
		/// by wrapping the given .Net TextWriter.
		/// </summary>		
		/// <param name="bufferedWriter">.NET TextWriter to be wrapped.</param>
		public XPBufferedWriter(TextWriter bufferedWriter) {
			try {
				XPAssert.AssertArgumentNotNull("Argument bufferedWriter cannot be null", bufferedWriter);
				this.bufferedWriter = bufferedWriter;
			}
			catch (Exception ex) {
				throw XPException.GetInstance(ex);
			}			
		}

		/// <summary>
		/// Constructor creates an instance of 
		/// <c>XPBufferedWriter</c> by wrapping the given BufferedStream.
		/// </summary>
		/// <param name="bufferedStream">BufferedStream to be wrapped</param>
		public XPBufferedWriter(BufferedStream bufferedStream) {
			try {
				// This StreamWriter owns the stream. Close closes the BufferedStream too. A null
				// stream makes the StreamWriter constructor throw, and the catch wraps it.
				bufferedWriter =  new StreamWriter(bufferedStream);
			}
			catch (Exception ex) {
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Calls the <c>Close</c> method of the underlying Stream to release all underlying resources.
		/// </summary>
		public override void Close(){
			try {
				bufferedWriter.Close();
			}
			catch (Exception ex) {
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Flushes and writes any buffered content of the underlying writer to the file or other output.
		/// </summary>
		public override void Flush() {
			try {
				bufferedWriter.Flush();
			}
			catch (Exception ex) {
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Writes the given int to the underlying stream.
		/// </summary>
		/// <param name="b">int to be written to the underlying stream.</param>
		public override void Write(int b) {
			try {
				// The int is cut to its low 16 bits. For example, 65601 is written as 'A' (65601 -
				// 65536 = 65).
				bufferedWriter.Write((char) b);
			}
			catch (Exception ex) {
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Writes the given char[] stream to the underlying stream.
		/// </summary>
		/// <param name="buffer">chars to be written to the underlying stream.</param>
		public override void Write(char[] buffer) {
			try {
				// A null buffer throws NullReferenceException here, and it is wrapped.
				int bufLen = buffer.Length;
				bufferedWriter.Write(buffer, 0, bufLen);
			}
			catch (Exception ex) {
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Writes the chars between the given offset, for a length of count, 
		/// from the given string via the underlying writer.
		/// </summary>
		/// <param name="buffer">the string to be written out via the underlying writer</param>
		/// <param name="offset">offset into the given string from where chars will be written</param>
		/// <param name="count">length of chars (from offset) to be written via the underlying writer</param>
		public override void Write(string buffer, int offset, int count) {
			try {
				// Substring throws when offset + count exceeds the string length. The base class
				// slices through ToCharArray instead.
				bufferedWriter.Write(buffer.Substring(offset, count));
			}
			catch (Exception ex) {
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Writes the given string via the underlying writer.
		/// </summary>
		/// <param name="outStr">the string to be written out via the underlying writer</param>
		public override void Write(string outStr) {
			try {
				bufferedWriter.Write(outStr);
			}
			catch (Exception ex) {
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Writes the line terminating character sequence via the underlying writer.
		/// </summary>
		public override void WriteLine() {
			try {
				// The terminator is the NewLine setting of the wrapped TextWriter.
				bufferedWriter.WriteLine();
			}
			catch (Exception ex) {
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Writes a line (the info being passed along with a line terminating 
		/// character sequence. The line terminating char sequence is
		/// 'FileOutputStreamback'. A few chars are 'Line Feed'(v.imp), 'Carriage Return', 
		/// 'Paragraph Break'.
		/// </summary>
		/// <param name="b">info to be written out with the line terminating char</param>
		public override void WriteLine(int b) {
			try {
				// Same 16-bit truncation as Write(int), followed by the terminator.
				bufferedWriter.WriteLine((char) b);
			}
			catch (Exception ex) {
				throw XPException.GetInstance(ex);
			}
		}
		
		/// <summary>
		/// Writes the char[] stream passed along with a line terminating 
		/// character sequence. The line terminating char sequence is
		/// 'FileOutputStreamback'. A few chars are 'Line Feed'(v.imp), 'Carriage Return', 
		/// 'Paragraph Break'.
		/// </summary>
		/// <param name="buffer">char[] to be written out with the line terminating char seq.</param>
		public override void WriteLine(char[] buffer) {
			try {
				int bufLen = buffer.Length;
				bufferedWriter.WriteLine(buffer, 0, bufLen);
			}
			catch (Exception ex) {
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Writes the chars between the given offset, for a length of count, 
		/// along with a line terminating 
		/// character sequence from the given string via the underlying writer.
		/// The line terminating char sequence is
		/// 'FileOutputStreamback'. A few chars are 'Line Feed'(v.imp), 'Carriage Return', 
		/// 'Paragraph Break'.
		/// </summary>
		/// <param name="buffer">the string to be written out via the underlying writer</param>
		/// <param name="offset">offset into the given string from where chars will be written</param>
		/// <param name="count">length of chars (from offset) to be written via the underlying writer</param>
		public override void WriteLine(string buffer, int offset, int count) {
			try {
				bufferedWriter.WriteLine(buffer.Substring(offset, count));
			}
			catch (Exception ex) {
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Writes the string passed along with a line terminating 
		/// character sequence. The line terminating char sequence is
		/// 'FileOutputStreamback'. A few chars are 'Line Feed'(v.imp), 'Carriage Return', 
		/// 'Paragraph Break'.
		/// </summary>
		/// <param name="buffer">string to be written out with the line terminating char seq.</param>
		public override void WriteLine(string buffer) {
			try {
				bufferedWriter.WriteLine(buffer);
			}
			catch (Exception ex) {
				throw XPException.GetInstance(ex);
			}
		}
		
		/// <summary>
		/// Returns the underlying TextWriter object.
		/// </summary>
		/// <returns>
		/// The underlying .NET TextWriter object.
		/// </returns>
		public TextWriter GetUnderlyingObject() {
			// The same instance is returned. Writes made through it bypass this wrapper.
			return(this.bufferedWriter);
		}
	}
}
