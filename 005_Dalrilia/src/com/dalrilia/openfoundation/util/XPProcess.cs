/*
 * Launches an external program with standard output and error redirected, and copies each stream
 * line by line to a writer on its own thread. By default both streams go to the console with a
 * label prefix such as "out> ". The returned wrapper waits for exit, reads the exit code once the
 * process has ended, or kills it.
 */
using System;
using System.Threading;
using System.IO;
using System.Diagnostics;
using com.dalrilia.openfoundation.io;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.util
{
	public class XPProcess
	{
		public XPProcess(System.Diagnostics.Process process)
		{
			try
			{
				this.process = process;
			} 
			catch (Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}

		public static XPProcess Start(String processName)
		{
			return Start(processName, "");
		}

		public static XPProcess Start(String processName, String arguments)
		{
			return Start(processName, arguments, new ConsoleDrain("out"), new ConsoleDrain("err"));
		}

		public static XPProcess Start(String processName, String arguments, XPWriter outputDrain, XPWriter errorDrain)
		{
			ProcessStartInfo psi = null;
			// Null or empty arguments select the one-argument ProcessStartInfo constructor;
			// Start(name) arrives here with "".
			if ((arguments == null) || (arguments.Length == 0))
			{
				psi = new ProcessStartInfo(processName);
			}
			else
			{
				psi = new ProcessStartInfo(processName, arguments);
			}
			// Redirecting standard streams requires shell execute to be off.
			psi.UseShellExecute = false;
			psi.RedirectStandardError = true;
			psi.RedirectStandardOutput = true;
			System.Diagnostics.Process p = null;
			try
			{
				p = System.Diagnostics.Process.Start(psi);
			} 
			catch (Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
			// Each stream gets its own reader thread, because a child can stall once an unread
			// pipe buffer fills.
			OutputStreamer errHandler = new OutputStreamer(p.StandardError, errorDrain);
			ThreadStart errTs = new ThreadStart(errHandler.HandleThread);
			OutputStreamer outHandler = new OutputStreamer(p.StandardOutput, outputDrain);
			ThreadStart outTs = new ThreadStart(outHandler.HandleThread);
			// outThread runs the standard error copier and errThread the standard output one; both
			// start together, so the naming has no effect.
			Thread outThread = new Thread(errTs);
			Thread errThread = new Thread(outTs);

			outThread.Start();
			errThread.Start();

			XPProcess xpProcess = new XPProcess(p);
			return xpProcess;
		}

		public void WaitForExit()
		{
			try
			{
				process.WaitForExit();
			} 
			catch (Exception ex)
			{
				throw XPException.GetInstance(ex);
			}
		}

		public bool HasExited()
		{
			return process.HasExited;
		}

		/// <summary>
		/// ExitCode is only readable after exit.
		/// </summary>
		public int GetReturnValue()
		{
			if (!HasExited())
			{
				throw new XPIllegalStateException("Process is still running, no return value.");
			}
			return process.ExitCode;
		}

		public void Destroy()
		{
			process.Kill();
		}

		private System.Diagnostics.Process process;
	}

	internal class OutputStreamer
	{
		public OutputStreamer(StreamReader isr, XPWriter writer)
		{
			this.isr = isr;
			w = writer;
		}

		public void HandleThread()
		{
			try
			{
				String input;
				// ReadLine returns null at end of stream; any exception is printed to the console
				// and ends the thread.
				while ((input = isr.ReadLine()) != null)
				{
					w.WriteLine(input);
				}
			} 
			catch (Exception ex)
			{
				System.Console.Out.WriteLine(ex.ToString());
			}
		}

		private StreamReader isr;
		private XPWriter w;
	}

	internal class ConsoleDrain : XPWriter
	{
		public ConsoleDrain(String drainName) : base(System.Console.Out)
		{
			label = drainName + "> ";
		}

		/// <summary>
		/// Writes the label, the line and the newline as three separate writes, e.g. "err&gt; "
		/// then the text.
		/// </summary>
		public override void WriteLine(String line)
		{
			Write(label);
			Write(line);
			Write(XPSystem.NewLine());
		}

		private String label;
	}
}
