using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using com.dalrilia.server.impl.core;
using Npgsql;
using Talnelio.Common.EcmAquaLogic.Models;
using Talnelio.Common.EcmAquaLogicV6Exporter;
using Talnelio.Common.EcmExporter;
using Talnelio.Common.ExecutionReport;
using Xunit;

namespace Tests
{
	// issue 9, jobs 1 and 2: the V6 exporter's items of every kind (items.sql) and their downloads
	public class ExporterItemsTests : IDisposable
	{
		/// <summary>
		/// xUnit makes a new instance for each test, so every test gets its own portal fixture, and
		/// Dispose runs after each one.
		/// </summary>
		PortalFixture portal = new PortalFixture();
		AquaLogicV6Exporter v6;
		Folder home;
		Process server;

		public void Dispose()
		{
			// v6 and server stay null when a test fails before setting them or never serves
			// documents, hence the null checks; the server is waited for after Kill so it is gone
			// before the portal fixture is disposed.
			v6?.Close();
			if (server != null) { server.Kill(); server.WaitForExit(); }
			portal.Dispose();
		}

		// the rows, the document files (each holding its name), the publisher's published file, then the exporter as the host connects it
		void Connect(string options)
		{
			portal.Load("users.sql", "tree.sql", "items.sql");
			// Each file's text is its own name, so a download is checked by reading that name
			// back.
			foreach (string name in new[] { "plan1", "plan2", "plan3", "notes", "minutes", "old1", "old2" })
				File.WriteAllText(Path.Combine(portal.Documents("PTCollab"), name + ".ACT"), name);
			File.WriteAllText(Path.Combine(portal.Documents("PTUpload"), "travel.ACT"), "travel");
			string published = Path.Combine(portal.Home, "p303.pdf");
			File.WriteAllText(published, "p303");
			// Row 303 points the publisher's directory at the file written above;
			// FailuresAreReportedWithTheirItems deletes it to make that download fail.
			using (NpgsqlConnection connection = PortalDatabase.Open())
				new NpgsqlCommand("INSERT INTO publisher.pcsdirectory VALUES (303, 'file://localhost" + published + "')", connection).ExecuteNonQuery();
			v6 = PortalFixture.ConnectV6("jane", "secret", options);
			home = v6.GetRootFolders()[0];
		}

		// the host's document server for the Knowledge Directory document 301 (http://127.0.0.1:18431/expenses)
		void ServeDocuments()
		{
			string dir = Path.Combine(portal.Home, "web");
			Directory.CreateDirectory(dir);
			File.WriteAllText(Path.Combine(dir, "expenses"), "expenses");
			server = Process.Start(new ProcessStartInfo("python3", "-m http.server --bind 127.0.0.1 18431 --directory " + dir) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
			// Polls until the port accepts a connection: attempts 0 to 100 with 100 ms between
			// them, so about 10 seconds before the last SocketException is rethrown.
			for (int i = 0; ; i++)
				try { new TcpClient("127.0.0.1", 18431).Close(); return; }
				catch (SocketException) { if (i == 100) throw; System.Threading.Thread.Sleep(100); }
		}

		Folder Find(string path)
		{
			Folder folder = home;
			// Single throws when a step's name is missing or appears twice among the subfolders,
			// so a wrong tree fails here rather than later.
			foreach (string name in path.Split('/'))
				folder = v6.GetSubFolders(folder).Single(f => f.Name == name);
			return folder;
		}

		Item[] Items(string path) { return v6.GetFolderItems(Find(path), null, false, -1); }

		/// <summary>
		/// Null when the item has no such property; the first match wins if the id repeats.
		/// </summary>
		static object P(Item item, string id) { return item.PropertyValues.FirstOrDefault(p => p.Property.Id == id)?.Value; }

		static object[] P(Item[] items, string id) { return items.Select(i => P(i, id)).ToArray(); }

		static string[] Names(Item[] items) { return items.Select(i => i.Name).ToArray(); }

		string[] Errors() { return v6.ExecutionReport.Entries.Where(e => e.Type == ExecutionReportEntryType.ERROR).Select(e => e.Message).ToArray(); }

		// downloads the item into dir under its name; the file's text
		string Download(Folder folder, Item item, string dir)
		{
			Directory.CreateDirectory(dir);
			// The message carries the exporter's error and every error in the report, so a failed
			// download says why.
			Assert.True(v6.DownloadItem(folder, item, dir, item.Name, out string error), item.Name + ": " + error + string.Join("\n", Errors()));
			return File.ReadAllText(Path.Combine(dir, item.Name));
		}

		[Fact]
		public void GetFolderItemsGivesEveryKindOfItemWithItsProperties()
		{
			// MaxNosOfVersions 2 keeps Specs to the current version and the one before it; the
			// other tests, without it, see all three.
			Connect("<Options MaxNosOfVersions='2'/>");
			Item[] kd = Items("Knowledge Directory/Policies");
			Assert.Equal(new[] { "Expenses.xls", "Handbook.HTML", "Minutes.doc", "Price list.pdf", "Travel policy.txt" }, Names(kd));
			Assert.Equal("KnowledgeDirectoryLinkAsFile", P(kd[1], "type"));
			Assert.Equal("http://intranet.example.com/handbook, Handbook", P(kd[1], "targetUrl"));
			Assert.Equal(new object[] { "policy", 12, "u1", false }, new[] { P(kd[4], "contenttag"), P(kd[4], "number of times accessed"), P(kd[4], "modifiedBy"), P(kd[2], "approved") });

			// the current version and the one before it (MaxNosOfVersions 2), the attachment
			Document[] docs = Items("Projects/Website/Documents/Specs").Cast<Document>().ToArray();
			Assert.Equal(new[] { "500", "500#2" }, docs.Select(d => d.Href));
			Assert.Equal(new[] { "3 third", "2 second" }, docs.Select(d => d.Version + " " + d.VersionComments));
			Assert.Equal(new object[] { true, false }, P(docs, "_isCurrentVersion"));
			Assert.Equal("Plan notes.txt", docs[0].Attachments.Single().Title);

			Item[] tasks = Items("Projects/Website/Tasks/Launch");
			Assert.Equal(new object[] { "Task", "FolderAttachments" }, P(tasks, "type"));
			Assert.Equal(new object[] { 0.5, "High", "First draft done" }, new[] { P(tasks[0], "%complete"), P(tasks[0], "risk"), P(tasks[0], "notes") });
			Assert.Equal(new[] { "u200" }, P(tasks[0], "assignedTo"));
			Assert.Equal("501", tasks[1].Attachments.Single().Id);

			Item[] messages = Items("Projects/Website/Discussions/Design");
			Assert.Equal(new object[] { "DiscussionMessage", "DiscussionMessageReply" }, P(messages, "type"));
			Assert.Equal(new[] { "u200" }, P(messages[0], "moderator"));
			Assert.Equal("Blue or green?", P(messages[0], "body"));

			// events (the task too) by recurrence; a weekly one without end, a yearly one whose rule the exporter does not spell out
			Item[] events = Items("Projects/Website/Calendar");
			Assert.Equal(new[] { "Write copy", "Launch party", "Weekly meeting", "Yearly review" }, Names(events));
			Assert.Equal(new object[] { false, false, true, true }, P(events, "isRecurrence"));
			Assert.Equal("<recurrence><rule><firstDayOfWeek>su</firstDayOfWeek><repeat><weekly weekFrequency=\"1\" mo=\"TRUE\" /></repeat><repeatForever>TRUE</repeatForever></rule></recurrence>",
				P(events[2], "recurrencePattern"));
			Assert.Equal("<recurrence><rule><firstDayOfWeek>su</firstDayOfWeek><repeat /><windowEnd>2015-12-01T09:00:00</windowEnd></rule></recurrence>", P(events[3], "recurrencePattern"));

			Assert.Equal(new[] { "NotStarted", "TwentyFivePercentCompleted" }, new[] { Find("Projects/Website"), Find("Archived Projects/Old site") }.Select(p => P(p, "status").ToString()));
			Item announcement = Assert.Single(Items("Projects/Website/Announcements"));
			Assert.Equal(new object[] { "Announcement 900", "Information", "The site goes live on Monday." }, new[] { announcement.Name, P(announcement, "statusType"), P(announcement, "body") });

			Item[] archived = Items("Archived Projects/Old site/Documents").Concat(Items("Archived Projects/Old site/Tasks/Old tasks"))
				.Concat(Items("Archived Projects/Old site/Discussions/Old talk")).ToArray();
			Assert.Equal(new[] { "1001", "1001#1", "1101", "1201", "1202" }, archived.Select(i => i.Href));
			Assert.All(archived, i => Assert.Equal(true, P(i, "isArchived")));
			Assert.Equal(new[] { "u1" }, P(archived[2], "assignedTo"));
			Assert.Equal(new[] { "u1" }, P(archived[3], "moderator"));

			// the exporter's own properties (the portal's own, e.g. 'Document Upload DocID', come besides them)
			Assert.All(kd.Concat(docs).Concat(tasks).Concat(messages).Concat(events).Concat(archived).Append(announcement).SelectMany(i => i.PropertyValues)
				.Where(p => p.Property.Id != "Document Upload DocID"), p => Assert.Contains(p.Property.Id.ToLowerInvariant(), v6.AllProperties));
			Assert.Empty(Errors());
		}

		[Fact]
		public void DownloadItemCopiesDocumentsWritesLinksAndDownloadsAttachments()
		{
			Connect("<Options/>");
			ServeDocuments();
			string dir = Path.Combine(portal.Home, "out");
			Folder policies = Find("Knowledge Directory/Policies");
			// from the document server, the Knowledge Directory's link, the collaboration and publisher repositories, the upload repository
			Assert.Equal(new[] { "expenses", "minutes", "p303", "travel" }, v6.GetFolderItems(policies, null, false, -1).Where(i => i.Name != "Handbook.HTML").Select(i => Download(policies, i, dir)));
			// ChildItems is taken to hold the items in the order GetFolderItems returned them,
			// with index 1 being Handbook.HTML.
			Assert.Contains("<meta http-equiv=\"refresh\" content=\"3;url=http://intranet.example.com/handbook\">", Download(policies, policies.ChildItems[1], dir));
			// 6 bytes is the length of "travel", the text of travel.ACT behind Travel policy.txt
			// (index 4).
			Assert.Equal(6L, P(policies.ChildItems[4], "fileSize"));

			Folder specs = Find("Projects/Website/Documents/Specs");
			Item[] docs = v6.GetFolderItems(specs, null, false, -1);
			Assert.Equal(3, docs.Length);
			// All versions share one name, so each goes to its own directory named from its Href
			// ("500#2" gives "500.2"); version n holds "plan" followed by n.
			Assert.All(docs, d => Assert.Equal("plan" + ((Document)d).Version, Download(specs, d, Path.Combine(dir, d.Href.Replace('#', '.')))));
			// The attachments directory is made beforehand; PhysicalPath is read relative to dir.
			Directory.CreateDirectory(Path.Combine(dir, "attachments"));
			Assert.True(v6.DownloadAttachments(docs[0], dir, "attachments", true));
			Assert.Equal("notes", File.ReadAllText(Path.Combine(dir, docs[0].Attachments[0].PhysicalPath)));
			Assert.Empty(Errors());
		}

		[Fact]
		public void LinksAndAttachmentsFollowTheOptions()
		{
			Connect("<Options LinksAsFilesType='ASPX' Attachments='Metadata' ExportVersions='false'/>");
			string dir = Path.Combine(portal.Home, "out");
			Folder policies = Find("Knowledge Directory/Policies");
			Item link = v6.GetFolderItems(policies, null, false, -1)[1];
			Assert.Equal("Handbook.ASPX", link.Name);
			Assert.Contains("<mso:URL msdt:dt=\"string\">http://intranet.example.com/handbook</mso:URL>", Download(policies, link, dir));

			Item doc = Assert.Single(Items("Projects/Website/Documents/Specs"));
			Assert.Empty(doc.Attachments);
			Assert.Equal("501", P(doc, "attachmentsIDs"));

			// Options are read at connect, so a new exporter is needed; home is taken again
			// because Find and Items start from it.
			v6.Close();
			v6 = PortalFixture.ConnectV6("jane", "secret", "<Options ExportLinksAsFiles='false'/>");
			home = v6.GetRootFolders()[0];
			link = Items("Knowledge Directory/Policies")[1];
			Assert.Equal(new[] { "Handbook", "KnowledgeDirectoryLink" }, new[] { P(link, "title"), P(link, "type") });
		}

		[Fact]
		public void FailuresAreReportedWithTheirItems()
		{
			Connect("<Options/>");
			// no document server: the download fails and says so
			Folder policies = Find("Knowledge Directory/Policies");
			Item[] items = v6.GetFolderItems(policies, null, false, -1);
			// ServeDocuments is not called here, so nothing answers on port 18431.
			Assert.False(v6.DownloadItem(policies, items[0], portal.Home, "Expenses.xls", out string error));
			// a published document that neither the publisher's directory nor the remote API holds any more
			using (NpgsqlConnection connection = PortalDatabase.Open())
				new NpgsqlCommand("DELETE FROM publisher.pcsdirectory", connection).ExecuteNonQuery();
			Assert.False(v6.DownloadItem(policies, items[3], portal.Home, "Price list.pdf", out error));
			Assert.Contains(Errors(), e => e.StartsWith("Failed to download Knowledge Directory document 'Expenses.xls' from 'Home/Knowledge Directory/Policies'."));

			// a folder without a type and an archived project without an id: logged with their handles
			string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", "AquaLogic Exporter.log");
			// Deleted first so the checks below only see lines this test writes.
			File.Delete(log);
			Folder broken = new Folder(null, "Broken", "x", null);
			Assert.Empty(v6.GetFolderItems(broken, null, false, -1));
			// Copying type and isArchived from Old site makes GetSubFolders read Broken as an
			// archived project, with "x" as its handle.
			foreach (PropertyValuePair pair in Find("Archived Projects/Old site").PropertyValues.Where(p => p.Property.Id == "type" || p.Property.Id == "isArchived"))
				broken.AddPropertyValue(pair.Property, pair.Value);
			v6.GetSubFolders(broken);
			Assert.Contains("Failed reading Items of collection 'Broken' (Id: 'x').", File.ReadAllText(log));
			Assert.Contains("Failed reading root document folder of Archive Project 'Broken' (Handle: 'x').", File.ReadAllText(log));
			// the Join that takes its values one by one
			Assert.Equal("1,2", HelperMethods.Join(",", 1, 2));
		}
	}
}
