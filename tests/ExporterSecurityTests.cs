using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Talnelio.Common.EcmAquaLogic;
using Talnelio.Common.EcmAquaLogicV5Exporter;
using Talnelio.Common.EcmAquaLogicV6Exporter;
using Talnelio.Common.EcmExporter;
using Xunit;
using V5Parser = Talnelio.Common.EcmAquaLogicV5Exporter.CustomOptionsParser;
using V6Parser = Talnelio.Common.EcmAquaLogic.CustomOptionsParser;

namespace Tests
{
	// issue 9, jobs 3-7: security, properties, analysis, pause and stop through the V6 exporter; the V5 exporter without its databases
	public class ExporterSecurityTests : IDisposable
	{
		/// <summary>
		/// A fresh fixture per test, loaded in the constructor with the users, tree and security
		/// rows.
		/// </summary>
		readonly PortalFixture portal = new PortalFixture();

		public ExporterSecurityTests() { portal.Load("users.sql", "tree.sql", "security.sql"); }

		public void Dispose() { portal.Dispose(); }

		static Folder Sub(IEcmXmlStoreExporter exporter, Folder parent, string name) { return exporter.GetSubFolders(parent).Single(f => f.Name == name); }

		static Item Item(IEcmXmlStoreExporter exporter, Folder parent, string name) { return exporter.GetFolderItems(parent, null, false, -1).First(i => i.Name == name); }

		static object Value(Item item, string id) { return item.PropertyValues.SingleOrDefault(p => p.Property.Id == id)?.Value; }

		/// <summary>
		/// Entries become "name:mask" and are sorted, so comparisons do not depend on the order the
		/// exporter gives them.
		/// </summary>
		static string[] Acl(AccessControlList acl) { return acl.Entries.Select(e => e.Entity.Name + ":" + e.Mask).OrderBy(e => e).ToArray(); }

		static string Counts(AnalysisReport r)
		{
			// Six fields in this order: folders, data items, items and bytes without versions,
			// items and bytes with versions; "21 6 2 150 3 190" is 21 folders, 6 data items, 2
			// items of 150 bytes, 3 items of 190 bytes.
			return string.Join(" ", r.FolderCount, r.DataItemCount, r.ItemCountWithoutVersion, r.SizeWithOutVersion, r.ItemCountWithVersion, r.SizeWithVersion);
		}

		[Fact]
		public void V6ReadsAclsPermissionsRolesUsersAndGroups()
		{
			AquaLogicV6Exporter v6 = PortalFixture.ConnectV6("jane", "secret");
			Folder home = v6.GetRootFolders()[0], kd = Sub(v6, home, "Knowledge Directory");
			// Masks are those of GetPermissions below: 1 read, 2 select, 4 write, 8 edit, 16
			// admin.
			Assert.Equal(new[] { "Everyone:1" }, Acl(v6.GetFolderACL(kd)));
			Assert.Equal(new[] { "Editors:8" }, Acl(v6.GetFolderACL(Sub(v6, Sub(v6, kd, "Policies"), "Travel"))));
			Assert.Equal(new[] { "Editors:2", "jane:8" }, Acl(v6.GetItemACL(Item(v6, Sub(v6, kd, "Policies"), "Handbook.pdf"))));

			// role access through the remote API (codes 15, 7, 3, 1: admin, edit, write, read) and, for events and archived objects, by SQL
			Folder website = Sub(v6, Sub(v6, home, "Projects"), "Website"), specs = Sub(v6, Sub(v6, website, "Documents"), "Specs");
			Assert.Equal(new[] { "Editors:4", "jane:16" }, Acl(v6.GetFolderACL(website)));
			Assert.Equal(new[] { "Editors:1", "jane:8" }, Acl(v6.GetFolderACL(specs)));
			Assert.Equal(new[] { "Editors:1", "jane:16" }, Acl(v6.GetItemACL(Item(v6, specs, "spec.doc"))));
			Assert.Equal(new[] { "Editors:8" }, Acl(v6.GetItemACL(Item(v6, Sub(v6, website, "Calendar"), "Launch party"))));
			Folder oldSite = Sub(v6, Sub(v6, home, "Archived Projects"), "Old site");
			Assert.Equal(new[] { "administrator:8" }, Acl(v6.GetFolderACL(oldSite)));
			Folder records = Sub(v6, oldSite, "Records");
			Assert.Equal(new[] { "administrator:16" }, Acl(v6.GetItemACL(Item(v6, records, "minutes.txt"))));

			Assert.Equal(new[] { "none:0", "read:1", "select:2", "write:4", "edit:8", "admin:16" }, v6.GetPermissions().Select(p => p.Id + ":" + p.Mask));
			// In this order each role carries one permission more, from none's 1 to admin's 6.
			Assert.Equal(new[] { "none:1", "read:2", "select:3", "write:4", "edit:5", "admin:6" }, v6.GetRoles().Select(r => r.Id + ":" + r.Permissions.Length));
			Group editors = (Group)v6.GetEntityDetails("g60");
			Assert.Equal("Editors", editors.Name);
			Assert.Equal(new[] { "bob", "jane" }, editors.Members.Select(m => m.Name).OrderBy(n => n));
			User bob = (User)v6.GetEntityDetails("u300");
			Assert.Equal("Bob Stone", bob.FullName);
			// An id that exists nowhere gives null rather than throwing.
			Assert.Null(v6.GetEntityDetails("u999"));
		}

		[Fact]
		public void V6InheritsTheParentsSecurityOnlyWhenTheParentIsExportedAndTheSame()
		{
			AquaLogicV6Exporter v6 = PortalFixture.ConnectV6("jane", "secret");
			Folder home = v6.GetRootFolders()[0], kd = Sub(v6, home, "Knowledge Directory");
			Folder policies = Sub(v6, kd, "Policies"), forms = Sub(v6, kd, "Forms");
			Assert.Equal(new[] { "Everyone:1" }, Acl(v6.GetFolderACL(policies)));
			// Setting Exported on the parent changes what the child's next ACL call returns; the
			// call above ran before it. Policies matches its parent and comes back empty with
			// InheritSecurity set, while Forms differs and keeps its own entries.
			kd.Exported = true;
			Assert.Empty(v6.GetFolderACL(policies).Entries);
			Assert.True(policies.InheritSecurity);
			Assert.Equal(new[] { "jane:16" }, Acl(v6.GetFolderACL(forms)));
			Assert.False(forms.InheritSecurity);

			Folder website = Sub(v6, Sub(v6, home, "Projects"), "Website"), documents = Sub(v6, website, "Documents");
			Assert.Equal(new[] { "Editors:4", "jane:16" }, Acl(v6.GetFolderACL(documents)));
			website.Exported = true;
			Assert.Empty(v6.GetFolderACL(documents).Entries);
			Assert.True(documents.InheritSecurity);
		}

		[Fact]
		public void V6AddsCustomPropertiesWithPickListsAndReadsTheDocumentsValues()
		{
			AquaLogicV6Exporter v6 = PortalFixture.ConnectV6("jane", "secret");
			Folder home = v6.GetRootFolders()[0], kd = Sub(v6, home, "Knowledge Directory"), policies = Sub(v6, kd, "Policies");
			PropertySet documents = v6.GetPropertiesSets().Single(s => s.Id == "KnowledgeDocument");
			Property region = documents.Properties.Single(p => p.Id == "Region");
			// Restricted in V6, where Region has a pick list; the V5 test expects it unrestricted.
			Assert.True(region.Restricted);
			Assert.Equal(PropertyType.Date, documents.Properties.Single(p => p.Id == "Reviewed").PropertyType);
			Assert.Equal(PropertyType.Url, documents.Properties.Single(p => p.Id == "Document Upload DocID").PropertyType);
			Assert.DoesNotContain(documents.Properties, p => p.Id == "Internal code");
			Assert.All(new[] { "KnowledgeDirectory", "Link" }, id => Assert.Contains(region, v6.GetPropertiesSets().Single(s => s.Id == id).Properties));
			Assert.Equal(new[] { "type", "author", "created", "modified", "title", "ownerId", "Id", "description" }, v6.GetFilterFields().Properties.Select(p => p.Id));

			Item handbook = Item(v6, policies, "Handbook.pdf");
			Assert.Equal("South", Value(handbook, "Region"));
			Assert.Equal(new DateTime(2011, 2, 3, 10, 0, 0), Value(handbook, "Reviewed"));
			Assert.Equal("HR", Value(handbook, "Author1"));
			Assert.Null(Value(handbook, "Internal code"));
			Assert.Equal(true, Value(handbook, "isLocalized"));
			Assert.Equal(false, Value(policies, "isLocalized"));
			Assert.Equal(true, Value(handbook, "approved"));
			Assert.Equal(new object[] { 3, 7 }, new[] { Value(handbook, "popularity"), Value(handbook, "number of times accessed") });
			Assert.Equal("<A HREF='http://127.0.0.1:8080/portal/server.pt?space=Dir&control=OpenSubFolder&subfolderID=100&DirMode=1'>Knowledge Directory/Policies</A>",
				Value(handbook, "more documents like this"));
			Assert.Equal(new[] { 5, 10 }, new[] { "Projects", "Archived Projects" }.Select(name => v6.GetImageListIconIndex(Sub(v6, home, name))));
		}

		[Fact]
		public void V6CountsAndSizesFoldersIntoTheHostsReport()
		{
			// 1000 bytes under PTUpload as handbook.ACT, the file of 9500 counted below.
			File.WriteAllText(Path.Combine(portal.Documents("PTUpload"), "handbook.ACT"), new string('x', 1000));
			AquaLogicV6Exporter v6 = PortalFixture.ConnectV6("jane", "secret");
			Folder home = v6.GetRootFolders()[0];
			AnalysisReport report = new AnalysisReport(), roots = new AnalysisReport();
			// Home holds what its roots hold, the archive's project 30 and its file among it (its folder count also has the roots themselves)
			v6.GetFoldersize(home, report);
			foreach (Folder root in v6.GetSubFolders(home))
				v6.GetFoldersize(root, roots);
			// Home's folder count also has the roots themselves, so it is copied over and only the
			// other five fields are compared.
			roots.FolderCount = report.FolderCount;
			Assert.Equal(Counts(roots), Counts(report));
			report = new AnalysisReport();
			// projects 10, 20 and 25 (20 and 25 in project folder Marketing), each with its tasks, discussions, calendar and announcements
			// roots; project 10's document folders, task list and discussion; 6 items (2 tasks, 2 messages, an event, an announcement), 2 files
			v6.GetFoldersize(Sub(v6, home, "Projects"), report);
			Assert.Equal("21 6 2 150 3 190", Counts(report));
			// Policies and Travel: 1 folder, the file of 9500, the link 9502 (no size) and the collaboration file of 9501 (100 bytes, 140 with versions)
			v6.GetFoldersize(Sub(v6, Sub(v6, home, "Knowledge Directory"), "Policies"), report);
			// Counts accumulate in one report: 21+1 folders, 2+3 items and 150+1100 bytes without
			// versions, 3+3 items and 190+1140 bytes with versions.
			Assert.Equal("22 6 5 1250 6 1330", Counts(report));
			// the archive (project folder 5): project 30 with its 5 roots and its file of 20 bytes
			v6.GetFoldersize(Sub(v6, home, "Archived Projects"), report);
			// Added again: 6 folders (project 30 and its 5 roots) and one item of 20 bytes, giving
			// 1250+20 and 1330+20.
			Assert.Equal("28 6 6 1270 7 1350", Counts(report));
			// 1000 for 9500 plus 100 for 9501; with versions 9501 counts 140, giving 1140.
			Assert.Equal(1100, v6.GetKDFileSize(new[] { 9500, 9501 }));
			Assert.Equal(1140, v6.GetKDFileSize(new[] { 9500, 9501 }, true));
		}

		[Fact]
		public void V6PauseHoldsAWalkUntilResumeAndStopEndsIt()
		{
			AquaLogicV6Exporter v6 = PortalFixture.ConnectV6("jane", "secret");
			ManualResetEvent host = new ManualResetEvent(true);
			// The host's event starts set; Pause resets it and Resume sets it again, as the
			// WaitOne(0) checks show.
			v6.SetMRE(host);
			v6.Pause();
			Assert.False(host.WaitOne(0));
			Folder[] roots = null;
			Thread walk = new Thread(() => roots = v6.GetRootFolders());
			walk.Start();
			// Still running after 500 ms is taken to mean the walk is held by the pause.
			Assert.False(walk.Join(500));
			v6.Resume();
			Assert.True(walk.Join(10000));
			Assert.True(host.WaitOne(0));

			Folder policies = Sub(v6, Sub(v6, roots[0], "Knowledge Directory"), "Policies");
			v6.Pause();
			walk = new Thread(() => v6.GetSubFolders(policies));
			walk.Start();
			Assert.False(walk.Join(500));
			// Stop ends the held walk, so the join below returns, and later reads give nothing.
			Assert.Contains(v6.Stop().Entries, e => e.Message == "Execution stopped by user");
			Assert.True(walk.Join(10000));
			Assert.Empty(v6.GetFolderItems(policies, null, false, -1));
		}

		[Fact]
		public void V6TakesThePortalsApiPortWhenTheHostsConfigHasNone()
		{
			string config = Path.Combine(portal.Home, "settings", "configuration.xml"), host = Path.Combine(portal.Home, "TalnelioExporter.exe.config");
			// The portal's API port goes from 11905 to 11999 in its configuration, so the URL
			// shows the port came from there.
			File.WriteAllText(config, File.ReadAllText(config).Replace(">11905<", ">11999<"));
			File.WriteAllText(host, "<configuration><appSettings><add key='PortalAPIServiceHostName' value='127.0.0.1'/></appSettings></configuration>");
			AquaLogicV6Exporter v6 = PortalFixture.Exporter<AquaLogicV6Exporter>(new V6Parser());
			// The host's configuration, which names the host but no port, is put into the
			// exporter's private _config field.
			typeof(AquaLogicBase).GetField("_config", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(v6,
				ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = host }, ConfigurationUserLevel.None));
			Assert.True(v6.Connect(null, "jane", "secret", true));
			Folder website = Sub(v6, Sub(v6, v6.GetRootFolders()[0], "Projects"), "Website");
			Assert.StartsWith("http://127.0.0.1:11999/", (string)Value(website, "targetUrl"));
		}

		[Fact]
		public void V5ReadsSecurityAndPropertiesThroughThePortalApiButAnalysesNothing()
		{
			// The V5 exporter is made after PORTAL_HOME points at the fixture's 5.0 portal home.
			Environment.SetEnvironmentVariable("PORTAL_HOME", Path.Combine(portal.Home, "ptportal", "5.0"));
			AquaLogicV5Exporter v5 = PortalFixture.Exporter<AquaLogicV5Exporter>(new V5Parser());
			Assert.True(v5.Connect(null, "jane", "secret", true));
			Folder kd = Assert.Single(v5.GetSubFolders(v5.GetRootFolders()[0]));
			Assert.Equal(new[] { "Everyone:1" }, Acl(v5.GetFolderACL(kd)));
			Assert.Equal(new[] { "bob", "jane" }, ((Group)v5.GetEntityDetails("g60")).Members.Select(m => m.Name).OrderBy(n => n));
			Assert.Equal(6, v5.GetRoles().Length);
			// its pick lists are read from the portal database
			Assert.False(v5.GetPropertiesSets().Single(s => s.Id == "KnowledgeDocument").Properties.Single(p => p.Id == "Region").Restricted);
			AnalysisReport report = new AnalysisReport();
			v5.GetFoldersize(kd, report);
			// The V5 exporter puts nothing into the report.
			Assert.Equal("0 0 0 0 0 0", Counts(report));
			v5.Pause();
			// Stop after Pause still reports the stop, though no walk was running.
			Assert.Contains(v5.Stop().Entries, e => e.Message == "Execution stopped by user");
		}
	}
}
