/*
 * Installer custom action that finds the portal install path in the PORTAL_HOME environment
 * variable and turns its last folder name into a major-version flag on the installer session.
 * ActionALIntegration wraps CheckALVersion and reports Failure only when an exception escapes. A
 * missing variable or an unrecognised version is logged or ignored and still ends in Success.
 * Messages go to the console and, when possible, to the Application event log.
 */
using System;

using System.Diagnostics;
using Microsoft.Deployment.WindowsInstaller;

namespace Talnelio.Common.EcmAquaLogic
{
	public static class CustomActionALIntegration
	{
		private const string InstallerName = "Talnelio AquaLogic Exporter setup";
		private const string PORTAL_HOME = "PORTAL_HOME";
		
		
		[CustomAction]
		public static ActionResult ActionALIntegration(Session session)
		{
		    try
		    {
		        CheckALVersion(session);
		    }
		    catch(Exception)
		    {
			    return ActionResult.Failure;
		    }
		    
		    return ActionResult.Success;
		}
		

		public static void CheckALVersion(Session session)
		{
			// The machine-wide value wins; the user value is read only when the machine value is
			// null or empty.
			String portalVariableValue = Environment.GetEnvironmentVariable(PORTAL_HOME,EnvironmentVariableTarget.Machine);
			if(string.IsNullOrEmpty(portalVariableValue) )
			{
                portalVariableValue = Environment.GetEnvironmentVariable(PORTAL_HOME,EnvironmentVariableTarget.User);
			    if (string.IsNullOrEmpty(portalVariableValue)) 
			    {
                    LogInstallMessage(EventLogEntryType.Error, "Portal path could not be read.");
				    return;
			    }
			}
			LogInstallMessage(EventLogEntryType.Information, "Portal path read: {0}", portalVariableValue);

			// Takes the text after the last backslash, so for "C:\portal\6.1" that is "6.1", which
			// sets GETAL6VERSION to "6". A value without a backslash gives LastIndexOf -1, so the
			// whole value is used. A value ending in a backslash gives an empty string and leads
			// to the error below.
			string portalVersion = portalVariableValue.Substring(portalVariableValue.LastIndexOf("\\")+1);
			if(String.IsNullOrEmpty(portalVersion))
			{
                LogInstallMessage(EventLogEntryType.Error, "Version could not be read from the path.");
                return;
            }
            // Only a leading 5 or 6 is recognised; any other version sets neither session property
            // and logs nothing.
            if(portalVersion.StartsWith("5"))
			{
                session["GETAL5VERSION"] = "5";
            }else if(portalVersion.StartsWith("6"))
            {
                LogInstallMessage(EventLogEntryType.Information, "version 6 detected");
				LogInstallMessage(EventLogEntryType.Information, portalVersion);
				session["GETAL6VERSION"] = "6";
				LogInstallMessage(EventLogEntryType.Information, "sessionvalue: {0}", session["GETAL6VERSION"] );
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
				// Any exception from writing the event log is caught and printed, so logging never
				// makes the custom action fail.
				EventLog.WriteEntry(InstallerName, message, logLevel);
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.ToString());
			}
		}
		#endregion
	}
}
