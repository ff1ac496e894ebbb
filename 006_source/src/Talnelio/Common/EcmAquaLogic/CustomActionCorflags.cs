/*
 * Installer custom action that runs CorFlags.exe from the install folder on TalnelioExporter.exe
 * with /32BIT-, clearing the flag that forces the exporter to run as a 32-bit process. The folder
 * comes from CustomActionData under INSTALLLOCATION. The tool is only started: the action neither
 * waits for it nor checks its exit code. A failure to start it is logged rather than reported, so
 * the action still returns Success.
 */
using System;

using System.Diagnostics;
using System.IO;
using Microsoft.Deployment.WindowsInstaller;


namespace Talnelio.Common.EcmAquaLogic
{
	public static class CustomActionCorflags
	{
		[CustomAction]
		public static ActionResult ActionToApplyCorFlags(Session session)
		{
		    try
		    {
		        ApplyCorFlags(session);
		    }
		    catch(Exception)
		    {
			    return ActionResult.Failure;
		    }
		    
		    return ActionResult.Success;
		}
		
		
		public static void ApplyCorFlags(Session session)
		{
			string installlocation = session.CustomActionData["INSTALLLOCATION"];
            string corflags = Path.Combine(installlocation, "CorFlags.exe");
            string executable = Path.Combine(installlocation, "TalnelioExporter.exe");
            try
            {
	            var proc = new Process { StartInfo = { FileName = corflags } };
                // Quoting the path keeps an install folder that contains spaces as a single
                // argument.
                string arg = "\"" + executable + "\" /32BIT-";
                proc.StartInfo.Arguments = arg;
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.CreateNoWindow = true;
                proc.Start();
            }
            catch (Exception ex)
            {
                LogInstallMessage(EventLogEntryType.Error, ex.Message);
            }
		}
		
		#region Logging
		/// <summary>
		/// Logs a message to both the Console and to the Application event log.
		/// </summary>
		/// <param name="format">Formatted message.</param>
		/// <param name="logLevel">Level to log message</param>
		private static void LogInstallMessage(EventLogEntryType logLevel, string format, params object[] args)	
		{
			var message =  string.Format(format, args);
			Console.WriteLine(message);
			try
			{
				EventLog.WriteEntry("ExporterCorFlags", message, logLevel);
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.ToString());
			}
		}
		#endregion
	}
}
