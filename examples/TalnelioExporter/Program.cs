using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Xml;
using Talnelio.Common.EcmExporter;
using Talnelio.Common.ExecutionReport;

// The exporter host's part: TalnelioExporter v6|v5 <options.xml> <user> <password> <output folder> [--panel]
// connects the exporter, walks its tree, prints folders, items, their properties and ACLs, downloads the items.
class Program
{
	static IEcmXmlStoreExporter _exporter;
	static string _output;

	static int Main(string[] args)
	{
		bool v5 = args[0] == "v5";
		_exporter = v5 ? (IEcmXmlStoreExporter)new Talnelio.Common.EcmAquaLogicV5Exporter.AquaLogicV5Exporter() : new Talnelio.Common.EcmAquaLogicV6Exporter.AquaLogicV6Exporter();
		ICustomOptionsParser parser = v5 ? (ICustomOptionsParser)new Talnelio.Common.EcmAquaLogicV5Exporter.CustomOptionsParser() : new Talnelio.Common.EcmAquaLogic.CustomOptionsParser();
		XmlDocument options = new XmlDocument();
		options.Load(args[1]);
		_exporter.CustomOptions = parser.GetCustomOptions(options.DocumentElement);
		// --panel (issue 10): show _exporter.GetCustomOptionsPanels(_exporter.CustomOptions) in a window here.
		_output = args[4];
		string error;
		bool connected = _exporter.Connect(null, args[2], args[3], true);
		if (_exporter.TestConnection(out error))
			foreach (Folder root in _exporter.GetRootFolders())
				Walk(root, "");
		else
			Console.WriteLine("Not connected: " + error);
		Console.WriteLine("Execution report:");
		foreach (ExecutionReportEntry entry in _exporter.ExecutionReport.Entries)
			Console.WriteLine("  {0}: {1}", entry.Type, entry.Message);
		_exporter.Close();
		return connected ? 0 : 1;
	}

	static void Walk(Folder folder, string indent)
	{
		Console.WriteLine("{0}[{1}] {2}{3}", indent, folder.Href, folder.Name, Acl(_exporter.GetFolderACL(folder)));
		Properties(folder, indent + "    ");
		string dir = Path.Combine(_output, folder.Path);
		foreach (Item item in _exporter.GetFolderItems(folder, null, false, -1))
		{
			Console.WriteLine("{0}  - {1}{2}", indent, item.Name, Acl(_exporter.GetItemACL(item)));
			Properties(item, indent + "      ");
			Directory.CreateDirectory(dir);
			string error;
			if (!_exporter.DownloadItem(folder, item, dir, item.Name, out error))
				Console.WriteLine("{0}      download failed {1}", indent, error);
			else if (File.Exists(Path.Combine(dir, item.Name)))
				Console.WriteLine("{0}      downloaded {1} bytes", indent, new FileInfo(Path.Combine(dir, item.Name)).Length);
		}
		foreach (Folder sub in _exporter.GetSubFolders(folder))
			Walk(sub, indent + "  ");
	}

	static void Properties(Item item, string indent)
	{
		foreach (PropertyValuePair pair in item.PropertyValues)
		{
			object value = pair.Value is IEnumerable && !(pair.Value is string) ? string.Join(", ", ((IEnumerable)pair.Value).Cast<object>()) : pair.Value;
			Console.WriteLine("{0}{1} = {2}", indent, pair.Property.Id, value);
		}
	}

	static string Acl(AccessControlList acl)
	{
		string text = "";
		if (acl != null)
			foreach (AccessControlEntry entry in acl.Entries)
				text += string.Format(" {0}:{1}", entry.Entity.Name, entry.Mask);
		return text == "" ? "" : "  ACL" + text;
	}
}
