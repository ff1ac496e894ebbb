using System;
using System.IO;
using System.Xml;
using com.dalrilia.server.impl.core;
using Microsoft.Win32;
using Npgsql;
using Talnelio.Common.EcmAquaLogicV6Exporter;
using Talnelio.Common.EcmExporter;

namespace Tests
{
	// The stand-in portal of one test: a copy of stubs/portal in a temp folder (PORTAL_HOME at its ptportal/<version>, so files
	// may be dropped into its document repository), the database (PORTAL_DB, started by test.sh) emptied and given the test's rows,
	// and exporters made and connected the way the host (examples/TalnelioExporter) does.
	public class PortalFixture : IDisposable
	{
		static readonly string Bin = Path.GetDirectoryName(typeof(PortalFixture).Assembly.Location), Stubs = Path.Combine(Bin, "..", "stubs", "portal");
		public readonly string Home = Path.Combine(Path.GetTempPath(), "portal-" + Guid.NewGuid().ToString("N"));

		public PortalFixture(string version = "6.5")
		{
			// Directories are made before any file is copied, because File.Copy does not create a
			// missing target folder. Each relative path keeps its leading separator, so appending
			// it to Home keeps the same layout.
			foreach (string dir in Directory.GetDirectories(Stubs, "*", SearchOption.AllDirectories))
				Directory.CreateDirectory(Home + dir.Substring(Stubs.Length));
			foreach (string file in Directory.GetFiles(Stubs, "*", SearchOption.AllDirectories))
				File.Copy(file, Home + file.Substring(Stubs.Length));
			Environment.SetEnvironmentVariable("PORTAL_HOME", Path.Combine(Home, "ptportal", version));
			// what an installed .NET 2.0 leaves in the registry, which the exporters check for
			NetFx2Installed = true;
		}

		// the document repository's folder of an application: PTCollab (collaboration documents) or PTUpload (Knowledge Directory uploads)
		public string Documents(string application) { return Path.Combine(Home, "ptdr", "documents", application, "Active"); }

		public static bool NetFx2Installed
		{
			set
			{
				// CreateSubKey opens the key if it exists, so setting it again only overwrites
				// Install.
				using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\NET Framework Setup\NDP\v2.0.50727"))
					key.SetValue("Install", value ? 1 : 0);
			}
		}

		// the schema afresh, then the rows of tests/data/portal/<name> for each name
		public void Load(params string[] names)
		{
			// Dropping the schemas with CASCADE takes their tables and rows along, so every Load
			// starts empty even when called twice in one test. The data files are appended after
			// the schema and all run as one command.
			string sql = "DROP SCHEMA IF EXISTS portal, collab, publisher CASCADE;" + File.ReadAllText(Path.Combine(Stubs, "schema.sql"));
			foreach (string name in names)
				sql += File.ReadAllText(Path.Combine(Bin, "data", "portal", name));
			using (NpgsqlConnection connection = PortalDatabase.Open())
			using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
				command.ExecuteNonQuery();
		}

		// options: the options XML that the exporter's CustomOptionsParser reads
		public static T Exporter<T>(ICustomOptionsParser parser, string options = "<Options/>") where T : IEcmXmlStoreExporter, new()
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(options);
			T exporter = new T();
			exporter.CustomOptions = parser.GetCustomOptions(doc.DocumentElement);
			return exporter;
		}

		public static AquaLogicV6Exporter ConnectV6(string user, string password, string options = "<Options/>")
		{
			AquaLogicV6Exporter exporter = Exporter<AquaLogicV6Exporter>(new Talnelio.Common.EcmAquaLogic.CustomOptionsParser(), options);
			exporter.Connect(null, user, password, true);
			return exporter;
		}

		public void Dispose()
		{
			// Cleared before the folder goes, so a later test never sees a PORTAL_HOME that points
			// at a deleted folder.
			Environment.SetEnvironmentVariable("PORTAL_HOME", null);
			Directory.Delete(Home, true);
		}
	}
}
