using System;
using System.IO;
using System.Linq;
using Talnelio.Common.EcmAquaLogicV5Exporter;
using Talnelio.Common.EcmAquaLogicV6Exporter;
using Talnelio.Common.EcmExporter;
using Xunit;
using V6Parser = Talnelio.Common.EcmAquaLogic.CustomOptionsParser;

namespace Tests
{
	// issue 8: the exporters connect and browse the stand-in portal
	public class ExporterTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so this fixture belongs to one test only.
		/// Dispose runs after every test, and the null check covers a test that fails before
		/// creating it.
		/// </summary>
		PortalFixture portal;

		public void Dispose() { portal?.Dispose(); }

		static string[] Names(Folder[] folders) { return folders.Select(f => f.Name).ToArray(); }

		/// <summary>
		/// Single fails the test when the name is missing or appears twice, so folder names under
		/// one parent must be unique.
		/// </summary>
		static Folder Sub(IEcmXmlStoreExporter exporter, Folder parent, string name) { return exporter.GetSubFolders(parent).Single(f => f.Name == name); }

		static string Error(IEcmXmlStoreExporter exporter)
		{
			// The return value is dropped; only the message is wanted, and it is "" when the
			// connection works.
			exporter.TestConnection(out string error);
			return error;
		}

		static string[] Report(IEcmXmlStoreExporter exporter) { return exporter.ExecutionReport.Entries.Select(e => e.Type + ": " + e.Message).ToArray(); }

		[Fact]
		public void V6ConnectsTestsTheConnectionAndCloses()
		{
			portal = new PortalFixture();
			portal.Load("users.sql");
			AquaLogicV6Exporter v6 = PortalFixture.Exporter<AquaLogicV6Exporter>(new V6Parser());
			// The execution report is the failure message, so a refused connection shows its
			// logged reason.
			Assert.True(v6.Connect(null, "jane", "secret", true), string.Join("\n", Report(v6)));
			Assert.True(v6.IsConnected);
			Assert.True(v6.TestConnection(out string error));
			Assert.Equal("", error);
			v6.Close();
			Assert.False(v6.IsConnected);

			// A refused Connect leaves IsConnected false and keeps its error for both
			// TestConnection and the report.
			Assert.False(v6.Connect(null, "jane", "wrong", true));
			Assert.False(v6.IsConnected);
			Assert.Equal("Failed connecting to AquaLogic. Invalid password.", Error(v6));
			Assert.Contains("ERROR: Failed connecting to AquaLogic. Invalid password.", Report(v6));
			AquaLogicV6Exporter nobody = PortalFixture.ConnectV6("nobody", "secret");
			Assert.False(nobody.IsConnected);
			Assert.Equal("Failed connecting to AquaLogic. Invalid user name.", Error(nobody));
		}

		[Fact]
		public void V6BrowsesTheKnowledgeDirectoryAndTheProjects()
		{
			portal = new PortalFixture();
			portal.Load("users.sql", "tree.sql");
			AquaLogicV6Exporter v6 = PortalFixture.ConnectV6("jane", "secret");
			Assert.True(v6.IsConnected, Error(v6));
			Folder home = Assert.Single(v6.GetRootFolders());
			Assert.Equal("Home", home.Name);
			// The expected arrays are compared in order, so GetSubFolders must return folders in
			// this order.
			Assert.Equal(new[] { "Knowledge Directory", "All Users My Projects", "Projects", "Archived Projects" }, Names(v6.GetSubFolders(home)));

			Folder kd = Sub(v6, home, "Knowledge Directory");
			Assert.Equal(new[] { "Forms", "Policies" }, Names(v6.GetSubFolders(kd)));
			Assert.Equal(new[] { "Travel" }, Names(v6.GetSubFolders(Sub(v6, kd, "Policies"))));
			Assert.Equal(new[] { "Everyone" }, v6.GetFolderACL(kd).Entries.Select(e => e.Entity.Name));

			Folder projects = Sub(v6, home, "Projects");
			Assert.Equal(new[] { "Marketing", "Website" }, Names(v6.GetSubFolders(projects)));
			Assert.Equal(new[] { "Campaign" }, Names(v6.GetSubFolders(Sub(v6, projects, "Marketing"))));
			Folder myProjects = Sub(v6, home, "All Users My Projects");
			Assert.Equal(new[] { "Administrator", "Jane Doe" }, Names(v6.GetSubFolders(myProjects)));
			Assert.Empty(v6.GetSubFolders(Sub(v6, myProjects, "Administrator")));
			Assert.Equal(new[] { "Personal Project: Jane Doe" }, Names(v6.GetSubFolders(Sub(v6, myProjects, "Jane Doe"))));
			Assert.Equal(new[] { "Old site" }, Names(v6.GetSubFolders(Sub(v6, home, "Archived Projects"))));

			Folder website = Sub(v6, projects, "Website");
			Assert.Equal(new[] { "Documents", "Tasks", "Discussions", "Calendar", "Announcements" }, Names(v6.GetSubFolders(website)));
			Assert.Equal(new[] { "Drafts", "Specs" }, Names(v6.GetSubFolders(Sub(v6, website, "Documents"))));
			Assert.Equal(new[] { "Launch" }, Names(v6.GetSubFolders(Sub(v6, website, "Tasks"))));
			Assert.Equal(new[] { "Design" }, Names(v6.GetSubFolders(Sub(v6, website, "Discussions"))));
			// Browsing the whole tree must log no ERROR entry.
			Assert.DoesNotContain(Report(v6), line => line.StartsWith("ERROR"));
		}

		[Fact]
		public void V6OptionsAndTheCollaborationDatabaseDecideTheRoots()
		{
			portal = new PortalFixture();
			portal.Load("users.sql", "tree.sql");
			AquaLogicV6Exporter v6 = PortalFixture.ConnectV6("jane", "secret",
				"<Options ExportKnowledgeDocuments='false' ExportArchiveProjectsFolder='false'><ExportTaskLists>false</ExportTaskLists><ExportCalendars>false</ExportCalendars></Options>");
			Folder home = v6.GetRootFolders()[0];
			Assert.Equal(new[] { "All Users My Projects", "Projects" }, Names(v6.GetSubFolders(home)));
			Assert.Equal(new[] { "Documents", "Discussions", "Announcements" }, Names(v6.GetSubFolders(Sub(v6, Sub(v6, home, "Projects"), "Website"))));

			// the collaboration tables out of reach: Connect goes on, only the Knowledge Directory is browsed
			string config = Path.Combine(portal.Home, "settings", "configuration.xml");
			// Renaming the collaboration database in the portal configuration makes its tables
			// unreachable for the next Connect.
			File.WriteAllText(config, File.ReadAllText(config).Replace(">collab<", ">nocollab<"));
			v6 = PortalFixture.ConnectV6("jane", "secret");
			Assert.True(v6.IsConnected);
			Assert.Equal(new[] { "Knowledge Directory" }, Names(v6.GetSubFolders(v6.GetRootFolders()[0])));
		}

		[Fact]
		public void V6ConnectChecksItsPrerequisitesAndThePortalVersion()
		{
			portal = new PortalFixture();
			portal.Load("users.sql");
			try
			{
				// NetFx2Installed is static and shared by every test. The finally block restores
				// it even when an assert fails.
				PortalFixture.NetFx2Installed = false;
				AquaLogicV6Exporter v6 = PortalFixture.ConnectV6("jane", "secret");
				Assert.False(v6.IsConnected);
				Assert.StartsWith("Required .NET framework was not found on this machine.", Error(v6));
			}
			finally
			{
				PortalFixture.NetFx2Installed = true;
			}
			// PORTAL_HOME now points at a 5.0 install, so the V6 exporter finds a version it
			// refuses.
			Environment.SetEnvironmentVariable("PORTAL_HOME", Path.Combine(portal.Home, "ptportal", "5.0"));
			Assert.Equal("Failed connecting to AquaLogic. This exporter does not support AquaLogic Version 5.0", Error(PortalFixture.ConnectV6("jane", "secret")));
		}

		[Fact]
		public void V5ConnectReportsThePortalDatabaseItCannotReach()
		{
			portal = new PortalFixture("5.0");
			portal.Load("users.sql");
			// told to warn: Connect stops with the warning (a message box, none from the command line), and warns only once
			AquaLogicV5Exporter v5 = PortalFixture.Exporter<AquaLogicV5Exporter>(new CustomOptionsParser(), "<Options NotWarnOnPortalDBAccessErr='false'/>");
			Assert.False(v5.Connect(null, "jane", "secret", true));
			// After warning once, Connect sets the option so the same warning is not given again.
			Assert.True(((CustomOptionsV5)v5.CustomOptions).NotWarnOnPortalDBAccessErr);
			Assert.DoesNotContain(Report(v5), line => line.StartsWith("ERROR"));

			v5 = PortalFixture.Exporter<AquaLogicV5Exporter>(new CustomOptionsParser());
			Assert.True(v5.Connect(null, "jane", "secret", true));
			// The exporter without that option connects anyway and logs the unreachable database
			// as an ERROR entry.
			Assert.Contains("ERROR: Failed connecting to Portal database 'portal' as user 'portal'. See logs for details.", Report(v5));
			// A wrong password still fails while the portal database is unreachable.
			Assert.False(PortalFixture.Exporter<AquaLogicV5Exporter>(new CustomOptionsParser()).Connect(null, "jane", "wrong", true));
		}
	}
}
