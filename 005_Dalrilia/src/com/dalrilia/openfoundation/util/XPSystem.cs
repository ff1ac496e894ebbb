using System;
using System.Timers;
using System.IO;
using System.Net;
using com.dalrilia.openfoundation.io;
using com.dalrilia.openfoundation.reflect;
using com.dalrilia.openfoundation.internationalization;


namespace com.dalrilia.openfoundation.util
{
	/// <summary>
	/// <para>XPSystem is a collection of system-related methods that corresponds to java.lang.System in J2SE.</para>
	/// <para>In order to ensure compatibility between classes in openfoundation_java.jar and openfoundation_dotnet.dll, 
	/// XPSystem must be used where java.lang.System would normally be used in J2SE. There must be equivalent methods for each XPSystem method in both 
	/// implementations of XPSystem in both openfoundation_java.jar and openfoundation_dotnet.dll.</para>
	/// </summary>
	public class XPSystem
	{
		/// <summary>
		/// Constructs a XPSystem.
		/// </summary>
		public XPSystem()
		{
		}

		/// <summary>
		/// Get the current time in milliseconds.
		/// <para>This method is equivalent to java.lang.System.currentTimeMillis().</para>
		/// </summary>
		/// <returns> the current time in milliseconds.</returns>
		public static long GetCurrentTimeMilliSec()
		{
			// DateTime ticks are 100 ns units. Using UtcNow keeps the result independent of the
			// local time zone.
			long ticks = System.DateTime.UtcNow.Ticks;
			long epoch_unix = TimeZoneUtility.EPOCH_IN_TICKS;
			// Ticks counted from TimeZoneUtility.EPOCH_IN_TICKS are divided by 10 to give
			// microseconds and by 1000 to give milliseconds, and integer division drops any
			// remainder. For example, a difference of 15,000,000,005 ticks gives 1,500,000 ms.
			return ((ticks - epoch_unix) / 10 / 1000);
		}
		
		/// <summary>
		/// Exits the program, i.e. shuts down the VM.
		/// <para>This method is equivalent to java.lang.System.exit(int)</para>
		/// </summary>
		/// <param name="exitCode">The exit code to used when the program exits.</param>
		public static void Exit(int exitCode)
		{
			// This ends the whole process, not only the calling thread, and the call does not
			// return.
			System.Environment.Exit(exitCode);
		}

		/// <summary>
		/// Returns the current working directory - such as /home/user
		/// </summary>
		/// <returns>The working directory</returns>
		public static String GetCurrentDirectory()
		{			
			// The value is read at call time, so it follows later changes to
			// Environment.CurrentDirectory. It is not necessarily the executable's folder.
			return System.Environment.CurrentDirectory;
		}

		/// <summary>
		/// Runs a garbage collector on the system.
		/// <para>This method is equivalent to java.lang.System.gc().</para>
		/// </summary>
		public static void GarbageCollect()
		{
			System.GC.Collect();
		}

		/// <summary>
		/// Returns true if the current environment is .NET.
		/// </summary>
		/// <returns>True if the current environment is .NET</returns>
		public static bool IsRunningInDotNet()
		{
			// This assembly always answers true.
			return true;
		}

		/// <summary>
		/// Returns the new line supported by this system.
		/// </summary>
		/// <returns>The new line supported by the system</returns>
		public static String NewLine()
		{
			// The value is fixed to CR LF on every host. The WriteLine methods below use the
			// writer's own NewLine, which defaults to Environment.NewLine and is a bare LF on
			// Unix-like systems, so the two can differ.
			return "\r\n";
		}

		/// <summary>
		/// Returns the directory separator used by this system. For example, on .NET either "/" or "\"
		/// </summary>
		/// <returns>The directory separator used by the system</returns>
		public static String GetDirectorySeparator()
		{
			// The separator comes from the running platform: a backslash on Windows, a slash on
			// Unix-like systems.
			return Path.DirectorySeparatorChar.ToString();
		}

		/// <summary>
		/// Returns the search path separator used by this system, for example ";" (path1;path2;...;pathN)
		/// </summary>
		/// <returns>The search path separator used by the system</returns>
		public static String GetSearchPathSeparator()
		{
			// The separator is a semicolon on Windows and a colon on Unix-like systems.
			return Path.PathSeparator.ToString();
		}

		/// <summary>
		/// Returns the development kit version (if appropriate for this environment).
		/// </summary>
		/// <returns>The development kit version</returns>
		public static String GetDevKitVersion()
		{
			// Environment.Version is the version of the runtime executing the code, not the
			// version of this library.
			return Environment.Version.ToString();
		}

		/// <summary>
		/// Returns the local host name
		/// </summary>
		/// <returns>The local host name</returns>
		public static String GetLocalHostName()
		{
			try
			{
				// Socket failures from the name lookup are rethrown through
				// XPException.GetInstance.
				return Dns.GetHostName();
			}
			catch(Exception ex)
			{
                throw XPException.GetInstance(ex);	
			}		
		}

		/// <summary>
		/// This class is not defined by the Microsoft .NET API. The nested classes which are not defined
		/// by the Microsoft .NET are defined by the Dalrilia "openfoundation.openfoundation_dotnet.dll"
		/// package.
		/// </summary>
		public class In
		{
			
			/// <summary>
			/// This method reads a character from the standard input.
			/// </summary>
			/// <returns> the character read, or -1 if there is none.</returns>
			public static int Read() 
			{
				// Console.Read returns -1 at end of input. This variable also keeps -1 when the
				// read throws, because the assignment never happens.
				int ret_value = -1;
				try 
				{
					ret_value = Console.Read();
				} 
				catch (Exception ex) 
				{
					XPException.GetInstance(ex);		
				}
				return ret_value;
			}

            /// <summary>
            /// This method reads a line from the standard input.
            /// </summary>
            /// <returns> the rest of the line, with newline characters discarded, or null if EOF.</returns>
			public static String ReadLine() 
			{
				String ret_value = null;
				try 
				{
					// Console.ReadLine strips the line terminator and returns null at end of
					// input.
					ret_value = Console.ReadLine();
				} 
				catch (Exception ex) 
				{
					XPException.GetInstance(ex);		
				}
				return ret_value;
			}


            /// <summary>
            /// Fetches a XPReader to this standard input. Note that the standard java.lang.System
            /// includes an InputStream rather than a Reader for standard input. This method (and
            /// the XPWriter and XPOutputStream) are provided in the XPSystem to enable Java and .NET
            /// functionality to be the same for stand-alone Java and .NET environments.
            /// </summary>
            /// <returns>A reader pointed to the standard input stream</returns>
			public static com.dalrilia.openfoundation.io.XPReader GetReader()
			{			
				// Each call makes a new XPReader over the shared Console.In. Several readers in
				// use at once consume the same stream.
				return new com.dalrilia.openfoundation.io.XPReader(Console.In);
			}
		}

		/// <summary>
		/// This class corresponds exactly with the <code>java.lang.System.out</code> output stream
		/// in J2SE. The nested classes which are not defined by the Microsoft .NET 
		/// are defined by the Dalrilia "openfoundation.openfoundation_dotnet.dll" package.
		/// </summary>
		public class Out
		{
			/// <summary>
			/// This method writes a boolean to the standard out.
			/// </summary>
			/// <param name="b">a bool to write.</param>
			public static void Write(bool b) 
			{
				// A bool is written as True or False with a capital letter, the .NET form, not
				// Java's lowercase.
				Console.Write(b);
			}

			/// <summary>
			/// This method writes a char to the standard out.
			/// </summary>
			/// <param name="c">a char to write.</param>
			public static void Write(char c) 
			{
				Console.Write(c);
			}
			
			/// <summary>
			/// This method writes a char array to the standard out.
			/// </summary>
			/// <param name="c">a char array to write.</param>
			public static void Write(char[] c) 
			{
				Console.Write(c);
			}
			
			/// <summary>
			/// This method writes a double to the standard out.
			/// </summary>
			/// <param name="d">a double to write.</param>
			public static void Write(double d) 
			{
				// Numbers are formatted with the console writer's culture, so the decimal
				// separator can be a comma.
				Console.Write(d);
			}
			
			/// <summary>
			/// This method writes a float to the standard out.
			/// </summary>
			/// <param name="f">a float to write.</param>
			public static void Write(float f) 
			{
				Console.Write(f);
			}
			
			/// <summary>
			/// This method writes an int to the standard out.
			/// </summary>
			/// <param name="i">an int to write.</param>
			public static void Write(int i) 
			{
				Console.Write(i);
			}

			/// <summary>
			/// This method writes a long to the standard out.
			/// </summary>
			/// <param name="l">a long to write.</param>
			public static void Write(long l) 
			{
				Console.Write(l);
			}
			
			/// <summary>
			/// This method writes an Object to the standard out.
			/// </summary>
			/// <param name="obj">an object to write.</param>
			public static void Write(Object obj) 
			{
				// A null object writes nothing.
				Console.Write(obj);
			}
			
			/// <summary>
			/// This method writes a String to the standard out.
			/// </summary>
			/// <param name="s">a String to write.</param>
			public static void Write(String s) 
			{
				Console.Write(s);
			}

			/// <summary>
			/// This method writes a bool to the standard out and then follows with a carriage return.
			/// </summary>
			/// <param name="b">a bool to write.</param>
			public static void WriteLine(bool b) 
			{
				// The line end comes from Console.Out.NewLine, not from XPSystem.NewLine.
				Console.WriteLine(b);
			}
			
			/// <summary>
			/// This method writes a char to the standard out and then follows with a carriage return.
			/// </summary>
			/// <param name="c">a char to write.</param>
			public static void WriteLine(char c) 
			{
				Console.WriteLine(c);
			}
			
			/// <summary>
			/// This method writes a char array to the standard out and then follows with a carriage return.
			/// </summary>
			/// <param name="c">a char array to write.</param>
			public static void WriteLine(char[] c) 
			{
				Console.WriteLine(c);
			}
			
			/// <summary>
			/// This method writes a double to the standard out and then follows with a carriage return.
			/// </summary>
			/// <param name="d">a double to write.</param>
			public static void WriteLine(double d) 
			{
				Console.WriteLine(d);
			}
			
			/// <summary>
			/// This method writes a float to the standard out and then follows with a carriage return.
			/// </summary>
			/// <param name="f">a float to write.</param>
			public static void WriteLine(float f) 
			{
				Console.WriteLine(f);
			}
			
			/// <summary>
			/// This method writes an int to the standard out and then follows with a carriage return.
			/// </summary>
			/// <param name="i">an int to write.</param>
			public static void WriteLine(int i) 
			{
				Console.WriteLine(i);
			}
			
			/// <summary>
			/// This method writes a long to the standard out and then follows with a carriage return.
			/// </summary>
			/// <param name="l">a long to write.</param>
			public static void WriteLine(long l) 
			{
				Console.WriteLine(l);
			}
			
			/// <summary>
			/// This method writes an object to the standard out and then follows with a carriage return.
			/// </summary>
			/// <param name="obj">an Object to write.</param>
			public static void WriteLine(Object obj) 
			{
				Console.WriteLine(obj);
			}
			
			/// <summary>
			/// This method writes a String to the standard out and then follows with a carriage return.
			/// </summary>
			/// <param name="s">a String to write.</param>
			public static void WriteLine(String s) 
			{
				Console.WriteLine(s);
			}			

            /// <summary>
            /// Fetches a XPWriter to this standard output. Note that the standard java.lang.System
            /// includes an OutputStream rather than a Writer for standard output. This method (and
            /// the XPReader and XPInputStream) are provided in the XPSystem to enable Java and .NET
            /// functionality to be the same for stand-alone Java and .NET environments.
            /// </summary>
            /// <returns>A writer pointed to the standard output stream</returns>
			public static com.dalrilia.openfoundation.io.XPWriter GetWriter()
			{			
				// Every writer returned here wraps the same shared Console.Out.
				return new com.dalrilia.openfoundation.io.XPWriter(Console.Out);
			}
		}
		
		/// <summary>
		/// This class corresponds exactly with the <code>java.lang.System.err</code> output stream in J2SE.
		/// The nested classes which are not defined by the Microsoft .NET 
		/// are defined by the Dalrilia "openfoundation.openfoundation_dotnet.dll" package.
		/// </summary>
		public class Error
		{
			/// <summary>
			/// This method writes a boolean to the standard error.
			/// </summary>
			/// <param name="b">a bool to write.</param>
			public static void Write(bool b) 
			{
				// These methods behave like the Out methods, but the output goes to Console.Error.
				Console.Error.Write(b);
			}
			
			/// <summary>
			/// This method writes a char to the standard error.
			/// </summary>
			/// <param name="c">a char to write.</param>
			public static void Write(char c) 
			{
				Console.Error.Write(c);
			}
			
			/// <summary>
			/// This method writes a char array to the standard error.
			/// </summary>
			/// <param name="c">a char array to write.</param>
			public static void Write(char[] c) 
			{
				Console.Error.Write(c);
			}
			
			/// <summary>
			/// This method writes a double to the standard error.
			/// </summary>
			/// <param name="d">a double to write.</param>
			public static void Write(double d) 
			{
				Console.Error.Write(d);
			}
			
			/// <summary>
			/// This method writes a float to the standard error.
			/// </summary>
			/// <param name="f">a float to write.</param>
			public static void Write(float f) 
			{
				Console.Error.Write(f);
			}
			
			/// <summary>
			/// This method writes an int to the standard error.
			/// </summary>
			/// <param name="i">an int to write.</param>
			public static void Write(int i) 
			{
				Console.Error.Write(i);
			}
			
			/// <summary>
			/// This method writes a long to the standard error.
			/// </summary>
			/// <param name="l">a long to write.</param>
			public static void Write(long l) 
			{
				Console.Error.Write(l);
			}
			
			/// <summary>
			/// This method writes an Object to the standard error.
			/// </summary>
			/// <param name="obj">an object to write.</param>
			public static void Write(Object obj) 
			{
				Console.Error.Write(obj);
			}
			
			/// <summary>
			/// This method writes a String to the standard error.
			/// </summary>
			/// <param name="s">a String to write.</param>
			public static void Write(String s) 
			{
				Console.Error.Write(s);
			}

			// Methods for writing to standard err
			/// <summary>
			/// This method writes a bool to the standard error and then follows with a carriage return.
			/// </summary>
			/// <param name="b">a bool to write.</param>
			public static void WriteLine(bool b) 
			{
				Console.Error.WriteLine(b);
			}
			
			/// <summary>
			/// This method writes a char to the standard error and then follows with a carriage return.
			/// </summary>
			/// <param name="c">a char to write.</param>
			public static void WriteLine(char c) 
			{
				Console.Error.WriteLine(c);
			}
			
			/// <summary>
			/// This method writes a char array to the standard error and then follows with a carriage return.
			/// </summary>
			/// <param name="c">a char array to write.</param>
			public static void WriteLine(char[] c) 
			{
				Console.Error.WriteLine(c);
			}
			
			/// <summary>
			/// This method writes a double to the standard error and then follows with a carriage return.
			/// </summary>
			/// <param name="d">a double to write.</param>
			public static void WriteLine(double d) 
			{
				Console.Error.WriteLine(d);
			}
	
			/// <summary>
			/// This method writes a float to the standard error and then follows with a carriage return.
			/// </summary>
			/// <param name="f">a float to write.</param>
			public static void WriteLine(float f) 
			{
				Console.Error.WriteLine(f);
			}
			
			/// <summary>
			/// This method writes an int to the standard error and then follows with a carriage return.
			/// </summary>
			/// <param name="i">an int to write.</param>
			public static void WriteLine(int i) 
			{
				Console.Error.WriteLine(i);
			}
			
			/// <summary>
			/// This method writes a long to the standard error and then follows with a carriage return.
			/// </summary>
			/// <param name="l">a long to write.</param>
			public static void WriteLine(long l) 
			{
				Console.Error.WriteLine(l);
			}
			
			/// <summary>
			/// This method writes an object to the standard error and then follows with a carriage return.
			/// </summary>
			/// <param name="obj">an Object to write.</param>
			public static void WriteLine(Object obj) 
			{
				Console.Error.WriteLine(obj);
			}
			
			/// <summary>
			/// This method writes a String to the standard error and then follows with a carriage return.
			/// </summary>
			/// <param name="s">a String to write.</param>
			public static void WriteLine(String s) 
			{
				Console.Error.WriteLine(s);
			}

			/// <summary>
			/// This will flush any buffered contents to the system.
			/// </summary>
			public static void Flush() 
			{
				// This pushes out anything the error writer has buffered.
				Console.Error.Flush();
			}

            /// <summary>
            /// Fetches a XPWriter to this standard error. Note that the standard java.lang.System
            /// includes an OutputStream rather than a Writer for standard output. This method (and
            /// the normal XPWriter) are provided in the XPSystem to enable Java and .NET
            /// functionality to be the same for stand-alone Java and .NET environments.
            /// </summary>
            /// <returns>A writer pointed to the standard error stream</returns>
			public static com.dalrilia.openfoundation.io.XPWriter GetWriter()
			{
				// Every writer returned here wraps the same shared Console.Error.
				return new com.dalrilia.openfoundation.io.XPWriter(Console.Error);
			}
		}
	}
}
