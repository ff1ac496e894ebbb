/*
 * Picks a v5 or v6 exporter and matching options parser and loads the custom options from the XML
 * file. It then either shows the options panel in a window, or connects and walks every root
 * folder depth first, printing each folder before its items and its items before its subfolders.
 * The static fields share the exporter and output root with Walk. The execution report is printed
 * and the exporter closed whether or not the connection test passed.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Talnelio.Common.EcmAquaLogic;
using Talnelio.Common.EcmExporter;
using Talnelio.Common.EcmExporterWizard;
using Talnelio.Common.ExecutionReport;

// The exporter host's part: TalnelioExporter v6|v5 <options.xml> <user> <password> <output folder> [--panel]
// connects the exporter, walks its tree, prints folders, items, their properties and ACLs, downloads the items.
class Program
{
	static IEcmXmlStoreExporter _exporter;
	static string _output;

	static int Main(string[] args)
	{
		// Any first argument other than "v5" selects the v6 exporter and parser.
		bool v5 = args[0] == "v5";
		_exporter = v5 ? (IEcmXmlStoreExporter)new Talnelio.Common.EcmAquaLogicV5Exporter.AquaLogicV5Exporter() : new Talnelio.Common.EcmAquaLogicV6Exporter.AquaLogicV6Exporter();
		ICustomOptionsParser parser = v5 ? (ICustomOptionsParser)new Talnelio.Common.EcmAquaLogicV5Exporter.CustomOptionsParser() : new Talnelio.Common.EcmAquaLogic.CustomOptionsParser();
		XmlDocument options = new XmlDocument();
		options.Load(args[1]);
		_exporter.CustomOptions = parser.GetCustomOptions(options.DocumentElement);
		// Panel mode returns before args[2] to args[4] are read, so only the version and options
		// file are needed then.
		if (args.Contains("--panel"))
		{
			CustomOptionsWizardPanel panel = _exporter.GetCustomOptionsPanels(_exporter.CustomOptions)[0];
			panel.SetExportParams(_exporter.CustomOptions);
			panel.Start();
			Form form = new Form { Text = _exporter.Name + (v5 ? " 5" : " 6") + " options", AutoSize = true };
			form.Controls.Add(panel);
			Application.Run(form);
			return 0;
		}
		_output = args[4];
		string error;
		// Only the Connect result sets the exit code; TestConnection below separately decides
		// whether the tree is walked.
		bool connected = _exporter.Connect(null, args[2], args[3], true);
		AquaLogicBase aquaLogic = (AquaLogicBase)_exporter;
		// Ctrl+C stops the walk (Pause and Resume hold and release it); the execution report follows
		Console.CancelKeyPress += (sender, e) => { e.Cancel = true; aquaLogic.Stop(); };
		if (_exporter.TestConnection(out error))
		{
			foreach (Folder root in _exporter.GetRootFolders())
				Walk(root, "");
			Console.WriteLine("Permissions: " + string.Join(", ", aquaLogic.GetPermissions().Select(p => p.Name + " " + p.Mask)));
			foreach (PropertySet set in aquaLogic.GetPropertiesSets())
				Console.WriteLine("Properties of {0}: {1}", set.Id, string.Join(", ", set.Properties.Select(p => p.Id + (p.Restricted ? " (pick list)" : ""))));
		}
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
		AnalysisReport size = new AnalysisReport();
		((AquaLogicBase)_exporter).GetFoldersize(folder, size);
		Console.WriteLine("{0}    size: {1} folders, {2} data items, {3} documents {4} bytes, with versions {5} documents {6} bytes", indent,
			size.FolderCount, size.DataItemCount, size.ItemCountWithoutVersion, size.SizeWithOutVersion, size.ItemCountWithVersion, size.SizeWithVersion);
		// Downloads go to the output root combined with the folder's path, so the files on disk
		// follow the folder tree.
		string dir = Path.Combine(_output, folder.Path);
		foreach (Item item in _exporter.GetFolderItems(folder, null, false, -1))
		{
			Console.WriteLine("{0}  - {1}{2}", indent, item.Name, Acl(_exporter.GetItemACL(item)));
			Properties(item, indent + "      ");
			// The directory is created only once an item is found, so folders without items get no
			// directory.
			Directory.CreateDirectory(dir);
			string error;
			if (!_exporter.DownloadItem(folder, item, dir, item.Name, out error))
				Console.WriteLine("{0}      download failed {1}", indent, error);
			else if (File.Exists(Path.Combine(dir, item.Name)))
				Console.WriteLine("{0}      downloaded {1} bytes", indent, new FileInfo(Path.Combine(dir, item.Name)).Length);
			// Attachment lines are printed only when the item has attachments and
			// DownloadAttachments reports success.
			if (item.Attachments.Count > 0 && _exporter.DownloadAttachments(item, dir, "", true))
				foreach (Attachment attachment in item.Attachments)
					Console.WriteLine("{0}      attachment {1} downloaded as {2}", indent, attachment.Title, attachment.PhysicalPath);
		}
		// Each subfolder level is indented two more spaces than its parent.
		foreach (Folder sub in _exporter.GetSubFolders(folder))
			Walk(sub, indent + "  ");
	}

	static void Properties(Item item, string indent)
	{
		foreach (PropertyValuePair pair in item.PropertyValues)
		{
			// Strings are IEnumerable of char, so they are excluded; otherwise a value "abc" would
			// print as "a, b, c".
			object value = pair.Value is IEnumerable && !(pair.Value is string) ? string.Join(", ", ((IEnumerable)pair.Value).Cast<object>()) : pair.Value;
			Console.WriteLine("{0}{1} = {2}", indent, pair.Property.Id, value);
		}
	}

	static string Acl(AccessControlList acl)
	{
		string text = "";
		if (acl != null)
			foreach (AccessControlEntry entry in acl.Entries)
				text += string.Format(" {0}:{1}", entry.Entity is Group ? entry.Entity.Name + "(" + string.Join(" ", ((Group)entry.Entity).Members.Select(m => m.Name)) + ")" : entry.Entity.Name, entry.Mask);
		// For example, a single entity Admins with mask 7 yields "  ACL Admins:7", while a null or
		// empty list yields an empty string, so nothing is appended to the printed line.
		return text == "" ? "" : "  ACL" + text;
	}
}
