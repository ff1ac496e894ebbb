using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using com.dalrilia.openkernel.factory;
using com.dalrilia.openkernel.log;
using com.dalrilia.openkernel.log.impl;
using com.dalrilia.openkernel.log.metadata;
using com.dalrilia.openkernel.log.synchronous;
using com.dalrilia.openlog;
using com.dalrilia.openlog.impl;
using com.dalrilia.openlog.receiver;
using Xunit;

namespace Tests
{
	public class OpenLogTests
	{
		/// <summary>
		/// Collects every message it is given, from the client side and as a synchronous receiver.
		/// Got is locked on every add and in Texts because messages can be added while a test is
		/// reading them.
		/// </summary>
		class Receiver : OpenLogReceiverInterface, IOKLogSynchReceiver, IOKLogMetadataCallback
		{
			public List<IOKLogSynchMessage> Got = new List<IOKLogSynchMessage>();
			public IOKLogService Service;
			public void OnMessageReceived(OpenLogMessage message) { lock (Got) Got.Add(message); }
			public void ReceiveMessage(IOKLogSynchMessage message) { lock (Got) Got.Add(message); }
			/// <summary>
			/// Only Error passes, so as a synchronous receiver this sees Error messages alone. The
			/// test that checks synchronous output depends on that.
			/// </summary>
			public bool IsEnabled(IOKLogLevel level) { return level == OKLogLevels.ERROR; }
			/// <summary>
			/// Service must be assigned before this is registered as a metadata callback. Otherwise
			/// this dereferences null.
			/// </summary>
			public IOKLogMetadata GetMetadata()
			{
				IOKLogMetadata metadata = Service.GetMetadataInstance(1);
				metadata.SetProperty("user", "alice");
				return metadata;
			}
			/// <summary>
			/// One "Level:message" string per message, in arrival order, for example "Warning:w x"
			/// for Warn("w {0}", "x").
			/// </summary>
			public string[] Texts() { lock (Got) return Got.Select(m => m.GetLevel() + ":" + m.GetMessage()).ToArray(); }
		}

		/// <summary>
		/// The receiver interface is set before the server is added, so it is already in place when
		/// that server's messages begin.
		/// </summary>
		static Receiver Listen(string application)
		{
			Receiver receiver = new Receiver();
			OpenLogClientService.SetReceiverInterface(receiver);
			OpenLogClientService.AddServer(application);
			return receiver;
		}

		[Fact]
		public void LoggerSendsEveryLevelToAReceiver()
		{
			Receiver receiver = Listen("LevelsApp");
			IOKLogService service = OKLogFactory.getInstance("LevelsApp", false);
			IOKLogger log = service.GetLogger(service.GetComponent("Comp"), "Loc");
			Assert.True(log is OpenLogger);
			// This pause lets the client connect before anything is logged. The later pause waits
			// for delivery to finish.
			Thread.Sleep(500);
			log.Debug("d"); log.Info("i"); log.Warn("w {0}", "x"); log.Error("e"); log.Fatal("f"); log.Action("a");
			log.FunctionBegin("fn"); log.PerformanceEnd("perf", log.PerformanceBegin());
			Thread.Sleep(1500);
			// Only the first six are compared in order. The Function and Performance texts carry
			// more than their argument, so they are matched by prefix below.
			Assert.Equal(new[] { "Debug:d", "Info:i", "Warning:w x", "Error:e", "Fatal:f", "Action:a" }, receiver.Texts().Take(6));
			Assert.Contains(receiver.Texts(), t => t.StartsWith("Function:") && t.Contains("fn"));
			Assert.Contains(receiver.Texts(), t => t.StartsWith("Performance:perf took"));
			IOKLogSynchMessage first = receiver.Got[0];
			Assert.Equal(new[] { "LevelsApp", "Comp", "Loc" }, new[] { first.GetServer(), first.GetComponent(), first.GetLocation() });
		}

		[Fact]
		public void ReceiverFiltersReachTheSender()
		{
			IOKLogService service = ServiceFactory.createLogService("FilterApp", false);
			IOKLogComponent compA = service.GetComponent("CompA"), compB = service.GetComponent("CompB");
			service.GetGroup("GroupG").AddComponent(compB);
			IOKLogger log = service.GetLogger(compA, "L");
			SenderApplication sender = ((OKLogService)service).getApplication();
			Receiver receiver = new Receiver();
			OpenLogClientService.SetReceiverInterface(receiver);
			OpenLogServer server = OpenLogClientService.AddServer("FilterApp");
			Thread.Sleep(1000);
			Assert.Contains("CompA", server.GetComponents().Select(c => c.GetName()));
			OpenLogServerGroup group = server.GetServerRootGroup().GetServerGroups().Single(g => g.GetName() == "GroupG");
			// This result is discarded. Only the second call, a second later, is checked, which
			// gives the group's components time to arrive.
			group.GetServerComponents();
			Thread.Sleep(1000);
			Assert.Equal(new[] { "CompB" }, group.GetServerComponents().Select(c => c.GetName()));

			// An age of 0 clears every flag set so far, so debug starts off here.
			sender.clearExpiredFlags(0);
			Assert.False(compA.IsDebugEnabled());
			server.GetServerComponent("CompA").EnableDebug(true);
			group.EnableInfo(true);
			Thread.Sleep(500);
			Assert.True(compA.IsDebugEnabled());
			Assert.True(compB.IsInfoEnabled());
			// Info was enabled only for GroupG, which holds CompB, so the Info on CompA must not
			// arrive.
			log.Debug("seen"); log.Info("filtered");
			Thread.Sleep(500);
			Assert.Equal(new[] { "Debug:seen" }, receiver.Texts());

			// Flags are cleared again, and after 3.5 s the client is expected to have set them
			// back, because it still asks for them.
			sender.clearExpiredFlags(0);
			Thread.Sleep(3500);
			Assert.True(compA.IsDebugEnabled() && compB.IsInfoEnabled());
			server.GetServerComponent("CompA").EnableDebug(false);
			Thread.Sleep(6000);
			// Debug was turned off at the client 6 s ago and is no longer renewed, so clearing
			// flags older than 5 s drops it. Warn stays enabled with no client flag.
			sender.clearExpiredFlags(5);
			Assert.False(compA.IsDebugEnabled());
			Assert.True(compA.IsWarnEnabled());
		}

		[Fact]
		public void DiscoveryFindsSenders()
		{
			OKLogFactory.getInstance("DiscA", false);
			ServiceFactory.createLogService("DiscB", true);
			OpenLogClientService.BroadcastDiscoveryMessage();
			Thread.Sleep(500);
			string[] names = OpenLogClientService.GetDiscoveredNames(10000);
			Assert.Contains(names, n => n.StartsWith("DiscA"));
			Assert.Contains(names, n => n.StartsWith("DiscB"));
		}

		[Fact]
		public void FilterSettingsSaveAndLoad()
		{
			// The name holds XML special characters, so the settings file has to escape and
			// restore it.
			OKLogFactory.getInstance("SetApp", false).GetComponent("C&<\"2");
			// OpenLogClientService is static. Servers left over from other tests would break the
			// Single() calls below.
			OpenLogClientService.RemoveAllServers();
			OpenLogClientService.SetReceiverInterface(new Receiver());
			OpenLogServer server = OpenLogClientService.AddServer("SetApp");
			Thread.Sleep(1000);
			server.GetServerComponent("C&<\"2").EnablePerformance(true);
			string file = Path.Combine(Path.GetTempPath(), "olsettings-" + Guid.NewGuid() + ".xml");
			// The hand-written element must survive SaveSettings.
			File.WriteAllText(file, "<configuration><note>kept by hand</note></configuration>");
			OpenLogClientService.SaveSettings(file);
			Assert.Contains("kept by hand", File.ReadAllText(file));
			OpenLogClientService.RemoveAllServers();
			Assert.True(OpenLogClientService.LoadSettings(file, false));
			Assert.True(OpenLogClientService.GetServers().Single().GetServerComponent("C&<\"2").IsPerformanceEnabled());

			OpenLogClientService.RemoveAllServers();
			// With true, the file keeps being watched. The edit below relies on the saved
			// attribute order value="Info" enabled="false". The write time is moved 5 s ahead so
			// the rewrite counts as newer.
			Assert.True(OpenLogClientService.LoadSettings(file, true));
			File.WriteAllText(file, File.ReadAllText(file).Replace("value=\"Info\" enabled=\"false\"", "value=\"Info\" enabled=\"true\""));
			File.SetLastWriteTime(file, DateTime.Now.AddSeconds(5));
			Thread.Sleep(2500);
			Assert.True(OpenLogClientService.GetServers().Single().GetServerComponent("C&<\"2").IsInfoEnabled());
			OpenLogClientService.RemoveAllServers();
		}

		[Fact]
		public void ConsoleEchoSynchronousReceiversAndMetadata()
		{
			Receiver receiver = Listen("SyncApp");
			IOKLogService service = OKLogFactory.getInstance("SyncApp", false);
			// This must come before AddMetadataCallback, because GetMetadata reads Service.
			receiver.Service = service;
			service.AddMetadataCallback(receiver);
			IOKLogger log = service.GetLogger(service.GetComponent("SyncComp"), "SyncLoc");
			Receiver synchronous = new Receiver();
			log.AddSynchronousReceiver(synchronous);
			TextWriter console = Console.Out;
			StringWriter echo = new StringWriter();
			// Console output is captured and restored in finally, so a failing assertion cannot
			// leave it redirected.
			Console.SetOut(echo);
			try
			{
				service.EnableConsoleLogging(true);
				log.Debug("s debug"); log.Error("s error");
				service.EnableConsoleLogging(false);
				log.Error("not echoed");
			}
			finally { Console.SetOut(console); }
			Assert.Contains("s debug", echo.ToString());
			Assert.DoesNotContain("not echoed", echo.ToString());
			// Synchronous delivery needs no pause and ignores console logging. That is why "not
			// echoed" still arrives, and only because Receiver enables Error alone.
			Assert.Equal(new[] { "Error:s error", "Error:not echoed" }, synchronous.Texts());
			Assert.Equal("alice", synchronous.Got[0].GetMetadata().GetProperty("user"));
			Thread.Sleep(500);
			Assert.Equal("alice", receiver.Got[0].GetMetadata().GetProperty("user"));
			log.RemoveAllSynchronousReceivers();
			log.Error("after remove");
			Assert.Equal(2, synchronous.Got.Count);
		}

		[Fact]
		public void DisabledLoggingSendsNothing()
		{
			Receiver receiver = new Receiver();
			OpenLogClientService.SetReceiverInterface(receiver);
			// Both ways of getting a disabled service are checked. Adding each as a server must
			// still deliver nothing.
			foreach (IOKLogService disabled in new[] { ServiceFactory.createDisabledLogService(), OKLogFactory.getDisabledInstance() })
			{
				Assert.StartsWith("Disabled-", disabled.GetName());
				OpenLogClientService.AddServer(disabled.GetName());
				IOKLogger log = disabled.GetLogger(disabled.GetComponent("DC"), "DL");
				Assert.False(log.IsErrorEnabled() || log.IsFatalEnabled());
				log.Fatal("disabled fatal");
			}
			OpenLogger front = OpenLogService.GetLogger("OLSComp", "OLSLoc");
			Assert.False(front.IsFatalEnabled());
			front.Fatal("front door fatal");
			Thread.Sleep(1000);
			Assert.Empty(receiver.Got);
		}
	}
}
