using System;
using System.IO;

using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.io {
	/// <summary>
	/// This class is a thin wrapper around an underlying .Net StreamReader.
	/// </summary>
	public class XPBufferedReader {
		private StreamReader reader;

		/// <summary>
		/// Constructor creates an instance of 
		/// <c>XPBufferedReader</c> by wrapping the given StreamReader.
		/// </summary>
		/// <param name="reader">StreamReader to be wrapped</param>
		public XPBufferedReader(StreamReader reader) {
			this.reader = reader;
		}

		/// <summary>
		/// Constructor creates an instance of 
		/// <c>XPBufferedReader</c> by wrapping the given BufferedStream.
		/// </summary>
		/// <param name="stream">BufferedStream to be wrapped</param>
		public XPBufferedReader(BufferedStream stream) {
			reader =  new StreamReader(stream);
		}

		/// <summary>
		/// Constructor creates an instance of 
		/// <c>XPBufferedReader</c> by wrapping the given XPInputStreamReader.
		/// </summary>
		/// <param name="reader">XPInputStreamReader to be wrapped</param>
		public XPBufferedReader(XPInputStreamReader reader) {
			this.reader = reader.GetUnderlyingObject();
		}

		/// <summary>
		/// Closes the underlying stream reader.
		/// </summary>
		public void Close() {
			try {
				reader.Close();
			}
			catch (Exception ex) {
				throw XPException.GetInstance(ex);
			}
		}

		/// <summary>
		/// Reads the next character from the input stream. 
		/// </summary>
		/// <returns>
		/// The character read, as an integer in the range 0 to 65535, or -1 at the end of the stream
		/// </returns>
		public int Read() {
			int retCharVal = 0;

			try {
				retCharVal = reader.Read();
			}
			catch (Exception ex) {
				throw XPException.GetInstance(ex);
			}
			return(retCharVal);
		}
		
		/// <summary>
		/// Reads a portion of text from the underlying stream reader.
		/// </summary>
		/// <param name="buffer">
		/// The char[] buffer into which to read the chars.
		/// </param>
		/// <param name="index">
		/// The index to be the start of read.
		/// </param>
		/// <param name="count">
		/// The max chars to be read.
		/// </param>
		/// <returns>
		/// Number of chars succefully read. -1 indicates end of stream.
		/// </returns>
		/// <exception cref="XPException">
		/// </exception>
		/// <exception cref="IOException">
		/// If the wrapped StreamReader throws an IOException while reading.
		/// </exception>
		public int Read(char[] buffer, int index, int count) {
			int retCount = 0;
			
			try {
				retCount = reader.Read(buffer, index, count);
			}
			catch (Exception ex) {
				throw XPException.GetInstance(ex);
			}
			
			return((retCount!=0)?retCount:-1);
		}

		/// <summary>
		/// This method reads & returns a line at a time from the underlying stream Reader.
		/// </summary>
		/// <returns>
		/// A string containing the characters from the underlying reader upto the 
		/// next new-line character completely excluding the new-line character.
		/// By default the characters of new-line included in the returned 
		/// string are 'line feed' (ASCII value 10), 'carriage return' (ASCII value 13), 
		/// and characters of 'paragraph seperator'.
		/// If no characters were read from the underlying stream reader due to 
		/// it's end being reached, then null is returned.
		/// </returns>
		public string ReadLine() {
			String retStr="";
			
			try {
				retStr = reader.ReadLine();
			}
			catch (Exception ex) {
				throw XPException.GetInstance(ex);
			}
						
			return(retStr);
		}
	}
}
