using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Talnelio.Common;
using Talnelio.Common.EcmAquaLogic;
using Talnelio.Common.EcmAquaLogicV5Exporter;
using Talnelio.Common.EcmAquaLogicV6Exporter;
using Talnelio.Common.EcmExporter;
using Talnelio.Common.EcmExporterWizard;
using Xunit;
using V5Parser = Talnelio.Common.EcmAquaLogicV5Exporter.CustomOptionsParser;
using V6Parser = Talnelio.Common.EcmAquaLogic.CustomOptionsParser;

namespace Tests
{
	public class OptionsTests : IDisposable
	{
		// the panels save to the local application data folder: here a fresh one per test (Mono reads XDG_DATA_HOME)
		readonly string dataHome = Path.Combine(Path.GetTempPath(), "options-" + Guid.NewGuid().ToString("N")), saved;

		public OptionsTests()
		{
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
			saved = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Talnelio.Common.Branding.Branding.CompanyName, "AquaLogicOptions.xml");
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
			if (Directory.Exists(dataHome))
				Directory.Delete(dataHome, true);
		}

		/// <summary>
		/// This returns the root element, so SelectSingleNode with a bare child name searches that
		/// root's children.
		/// </summary>
		static XmlNode Node(string xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			return doc.DocumentElement;
		}

		static string Xml(object options)
		{
			return Utils.SerializeToXml(options);
		}

		/// <summary>
		/// Every password ends in "-pw", so one search for "-pw" shows whether any plain password
		/// leaked. The version count 4, ASPX links and metadata attachments all differ from the
		/// defaults.
		/// </summary>
		static T Sample<T>() where T : CustomOptions, new()
		{
			return new T { ExportKnowledgeDocuments = true, ExportProjects = true, ExportMyProjects = false, ExportArchiveProjectsFolder = true, ExportCalendars = false,
				ExportDiscussions = true, ExportTaskLists = false, ExportProjectDocuments = true, ExportAnnouncements = true, ExportVersions = true, MaxNosOfVersions = 4,
				ExportLinksAsFiles = true, LinksAsFilesType = LinksType.ASPX, Attachments = AttachmentsHandling.Metadata, ExportFolderAttachments = false, ExportShortcutsAsLink = true,
				CollabDBPassword = "collab-pw", SaveCollabDBPassword = true, PublisherDBPassword = "publisher-pw", SavePublisherDBPassword = false };
		}

		/// <summary>
		/// Searches nested controls. Single() throws when no control has the name, or more than one
		/// does.
		/// </summary>
		static T Find<T>(Control panel, string name) where T : Control
		{
			return (T)panel.Controls.Find(name, true).Single();
		}

		// IsValid, closing the warning it shows (a modal message box) and giving its text
		static bool IsValid(CustomOptionsWizardPanel panel, out string warning)
		{
			string shown = null;
			// A Windows Forms timer ticks on the UI thread while the modal box's loop runs, so it
			// can close the box that IsValid is waiting on. Disposing the timer stops it firing in
			// later tests.
			using (Timer timer = new Timer { Interval = 200 })
			{
				timer.Tick += (s, e) =>
				{
					foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Text == "AquaLogic Exporter").ToArray())
					{
						// The text is read from the message-box form's private field by
						// reflection.
						shown = (string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
						form.Close();
					}
				};
				timer.Start();
				bool valid = panel.IsValid();
				// Read only after IsValid returns. It stays null when no box was shown.
				warning = shown;
				return valid;
			}
		}

		[Fact]
		public void ParsersFillTheOptionsFromTheNodeWithTheirOwnDefaults()
		{
			// Element values such as "metadata" and "aspx" parse whatever their case.
			CustomOptionsV5 v5 = (CustomOptionsV5)new V5Parser().GetCustomOptions(Node("<Options PortalDBPassword='p5' MaxNosOfVersions='3' ExportCalendars='false'><Attachments>metadata</Attachments><LinksAsFilesType>aspx</LinksAsFilesType></Options>"));
			Assert.True(v5.IsCommandMode);
			Assert.Equal("p5", v5.PortalDBPassword);
			Assert.Equal(3, v5.MaxNosOfVersions);
			Assert.False(v5.ExportCalendars);
			Assert.Equal(AttachmentsHandling.Metadata, v5.Attachments);
			Assert.Equal(LinksType.ASPX, v5.LinksAsFilesType);
			Assert.Equal("", v5.CollabDBPassword);
			// The V5 parser's own defaults: every password saved, every access-error warning off,
			// and shortcuts not exported as links.
			Assert.True(v5.SavePortalDBPassword && v5.SaveCollabDBPassword && v5.SavePublisherDBPassword);
			Assert.True(v5.NotWarnOnPortalDBAccessErr && v5.NotWarnOnCollabDBAccessErr && v5.NotWarnOnPublisherDBAccessErr);
			Assert.True(v5.ExportProjects && v5.ExportVersions && v5.ExportFolderAttachments && v5.ExportLinksAsFiles);
			Assert.False(v5.ExportShortcutsAsLink);

			// IsType is exact, so the V6 parser must give the base CustomOptions, not a subclass.
			CustomOptions v6 = Assert.IsType<CustomOptions>(new V6Parser().GetCustomOptions(Node("<Options CollabDBPassword='c6' GrantPermissionOnCollabTables='true'><ExportVersions>false</ExportVersions></Options>")));
			Assert.True(v6.IsCommandMode);
			Assert.Equal("c6", v6.CollabDBPassword);
			Assert.True(v6.GrantPermissionOnCollabTables);
			Assert.False(v6.ExportVersions);
			// the V6 parser's own defaults: passwords not saved, no grants, nothing about warnings
			Assert.False(v6.SaveCollabDBPassword || v6.SavePublisherDBPassword || v6.GrantPermissionOnPubliserTables || v6.NotWarnOnCollabDBAccessErr);
			Assert.Equal(AttachmentsHandling.Files, v6.Attachments);
			Assert.Equal(LinksType.HTML, v6.LinksAsFilesType);
			Assert.Equal(0, v6.MaxNosOfVersions);
			Assert.True(v6.ExportProjects && v6.ExportKnowledgeDocuments && v6.ExportLinksAsFiles);
		}

		[Fact]
		public void AValueThatDoesNotParseGivesTheDefaultAndAnEmptyAttributeDefersToTheElement()
		{
			XmlNode node = Node("<Options MaxNosOfVersions='many' ExportProjects='yes' ExportAnnouncements='' Attachments='bogus' LinksAsFilesType='' CollabDBPassword=''>"
				+ "<MaxNosOfVersions>7</MaxNosOfVersions><ExportAnnouncements>false</ExportAnnouncements><LinksAsFilesType>ASPX</LinksAsFilesType><CollabDBPassword>x</CollabDBPassword><ExportCalendars>no</ExportCalendars></Options>");
			foreach (CustomOptions options in new[] { new V5Parser().GetCustomOptions(node), new V6Parser().GetCustomOptions(node) })
			{
				// A non-empty attribute wins even when it does not parse. 'many' gives 0, not the
				// element's 7. 'yes' and the element 'no' both fall back to true.
				Assert.Equal(0, options.MaxNosOfVersions);
				Assert.True(options.ExportProjects);
				Assert.True(options.ExportCalendars);
				// An empty attribute defers to the element: ExportAnnouncements comes from
				// <ExportAnnouncements>false. LinksAsFilesType likewise comes from its element as
				// ASPX.
				Assert.False(options.ExportAnnouncements);
				Assert.Equal(AttachmentsHandling.Files, options.Attachments);
				Assert.Equal(LinksType.ASPX, options.LinksAsFilesType);
				// Passwords do not follow that rule. The empty attribute gives "", and the element
				// x is not used.
				Assert.Equal("", options.CollabDBPassword);
			}
		}

		[Fact]
		public void EachExporterTakesItsOwnKindOfOptionsAndRefusesTheOther()
		{
			AquaLogicV5Exporter v5 = new AquaLogicV5Exporter();
			AquaLogicV6Exporter v6 = new AquaLogicV6Exporter();
			Assert.False(v5.IsConnected || v6.IsConnected);
			CustomOptionsV5 options5 = new CustomOptionsV5();
			CustomOptions options6 = new CustomOptions();
			v5.CustomOptions = options5;
			v6.CustomOptions = options6;
			Assert.Same(options5, v5.CustomOptions);
			Assert.Same(options6, v6.CustomOptions);

			// A wrong type or null throws with ParamName "value" and keeps the previous options,
			// as the Same checks below show. V5 refuses a plain CustomOptions.
			Assert.Equal("value", Assert.Throws<ArgumentException>(() => v5.CustomOptions = new CustomOptions()).ParamName);
			Assert.Throws<ArgumentException>(() => v5.CustomOptions = null);
			Assert.Throws<ArgumentException>(() => v6.CustomOptions = new XmlDocument());
			Assert.Throws<ArgumentException>(() => v6.CustomOptions = null);
			Assert.Same(options5, v5.CustomOptions);
			Assert.Same(options6, v6.CustomOptions);
		}

		[Fact]
		public void CustomOptionsDataIsTheOptionsAsBase64XmlWithThePasswordsEncryptedOrLeftOut()
		{
			CustomOptions options6 = Sample<CustomOptions>();
			AquaLogicV6Exporter v6 = new AquaLogicV6Exporter { CustomOptions = options6 };
			// The data is Base64 of the UTF-8 XML from Utils.SerializeToXml, with passwords
			// exactly as the options hold them.
			string xml = Encoding.UTF8.GetString(Convert.FromBase64String(v6.CustomOptionsData));
			Assert.Equal(Xml(options6), xml);
			Assert.Contains("<CollabDBPassword>collab-pw</CollabDBPassword>", xml);
			Assert.Equal(xml, Xml(new AquaLogicV6Exporter { CustomOptionsData = v6.CustomOptionsData }.CustomOptions));

			CustomOptionsV5 options5 = Sample<CustomOptionsV5>();
			options5.PortalDBPassword = "portal-pw";
			options5.SavePortalDBPassword = true;
			AquaLogicV5Exporter v5 = new AquaLogicV5Exporter { CustomOptions = options5 };
			xml = Encoding.UTF8.GetString(Convert.FromBase64String(v5.CustomOptionsData));
			Assert.Contains("<CustomOptionsV5", xml);
			Assert.Contains("<PortalDBPassword>portal-pw</PortalDBPassword>", xml);
			Assert.Equal(xml, Xml(new AquaLogicV5Exporter { CustomOptionsData = v5.CustomOptionsData }.CustomOptions));

			// encrypted (an empty password stays empty) through the data and back
			options5.PublisherDBPassword = "";
			// The encrypted copy is a separate object. options5 keeps its plain passwords, and the
			// comparison after the round trip needs that.
			CustomOptionsV5 encrypted = (CustomOptionsV5)options5.GetPasswordEncryptedCustomOptions();
			Assert.Equal("portal-pw", Utils.DecryptString(encrypted.PortalDBPassword));
			Assert.Equal("collab-pw", Utils.DecryptString(encrypted.CollabDBPassword));
			Assert.Equal("", encrypted.PublisherDBPassword);
			string data = new AquaLogicV5Exporter { CustomOptions = encrypted }.CustomOptionsData;
			Assert.DoesNotContain("-pw", Encoding.UTF8.GetString(Convert.FromBase64String(data)));
			CustomOptionsV5 back = (CustomOptionsV5)new AquaLogicV5Exporter { CustomOptionsData = data }.CustomOptions;
			Assert.Equal(Xml(options5), Xml(back.GetPasswordDecryptedCustomOptions()));
			CustomOptions encrypted6 = (CustomOptions)options6.GetPasswordEncryptedCustomOptions();
			Assert.Equal("publisher-pw", Utils.DecryptString(encrypted6.PublisherDBPassword));
			Assert.Equal(Xml(options6), Xml(((CustomOptions)new AquaLogicV6Exporter { CustomOptionsData = new AquaLogicV6Exporter { CustomOptions = encrypted6 }.CustomOptionsData }.CustomOptions).GetPasswordDecryptedCustomOptions()));

			// left out, with the Save* flags kept
			foreach (ICustomOptions options in new ICustomOptions[] { options5, options6 })
			{
				// The password elements are dropped, but their Save flags and everything else
				// stay.
				string free = options.GetPasswordFreeCustomOptions();
				Assert.DoesNotContain("-pw", free);
				Assert.DoesNotContain("<CollabDBPassword", free);
				Assert.Contains("<SaveCollabDBPassword>true</SaveCollabDBPassword>", free);
				Assert.Contains("<MaxNosOfVersions>4</MaxNosOfVersions>", free);
			}
		}

		[Fact]
		public void CustomOptionsDataOfTheOtherKindOrNotBase64LeavesTheOptionsAsTheyWere()
		{
			CustomOptions options6 = Sample<CustomOptions>();
			CustomOptionsV5 options5 = Sample<CustomOptionsV5>();
			AquaLogicV6Exporter v6 = new AquaLogicV6Exporter { CustomOptions = options6 };
			AquaLogicV5Exporter v5 = new AquaLogicV5Exporter { CustomOptions = options5 };
			string data6 = v6.CustomOptionsData, data5 = v5.CustomOptionsData;
			// Data of the other kind, text that is not Base64, and null are all ignored without an
			// exception. The options objects stay the very same instances.
			v6.CustomOptionsData = data5;
			v5.CustomOptionsData = data6;
			v6.CustomOptionsData = "not base64!";
			v5.CustomOptionsData = null;
			Assert.Same(options6, v6.CustomOptions);
			Assert.Same(options5, v5.CustomOptions);
		}

		[Fact]
		public void EachExporterGivesItsPanelThatShowsTheOptionsAndReadsThemBack()
		{
			CustomOptionsWizardPanel panel6 = Assert.Single(new AquaLogicV6Exporter().GetCustomOptionsPanels(null));
			Assert.IsType<WizardPanelCustomOptions>(panel6);
			CustomOptionsWizardPanel panel5 = Assert.Single(new AquaLogicV5Exporter().GetCustomOptionsPanels(null));
			Assert.IsType<WizardPanelCustomOptionsV5>(panel5);

			CustomOptions options6 = Sample<CustomOptions>();
			options6.GrantPermissionOnCollabTables = true;
			CustomOptionsV5 options5 = Sample<CustomOptionsV5>();
			options5.PortalDBPassword = "portal-pw";
			foreach (CustomOptionsWizardPanel panel in new[] { panel6, panel5 })
			{
				CustomOptions options = panel == panel6 ? options6 : options5;
				// defaults before
				Assert.Equal("0", Find<TextBox>(panel, "txtMaxNosOfVersions").Text);
				Assert.True(Find<RadioButton>(panel, "radioButtonAttachmentsFiles").Checked);
				panel.SetExportParams(options);
				Assert.Equal("4", Find<TextBox>(panel, "txtMaxNosOfVersions").Text);
				Assert.False(Find<CheckBox>(panel, "chkExportCalendars").Checked);
				Assert.False(Find<CheckBox>(panel, "chkExportMyProjects").Checked);
				Assert.True(Find<RadioButton>(panel, "radioButtonAttachmentsMetadata").Checked);
				Assert.False(Find<RadioButton>(panel, "radioButtonAttachmentsFiles").Checked);
				Assert.Equal("ASPX", Find<ComboBox>(panel, "comboBoxURLsType").SelectedItem);
				Assert.Equal("collab-pw", Find<TextBox>(panel, "txtCollabDBPwd").Text);
				// Reading the panel back gives the same XML as the options it was given.
				Assert.Equal(Xml(options), Xml(panel.GetExportParams()));
			}
			Assert.True(Find<CheckBox>(panel6, "chkGrantPermissionToCollabTables").Checked);
			Assert.Equal("portal-pw", Find<TextBox>(panel5, "txtPortalDBPwd").Text);

			// a version count of 0 when versions are not exported; options of the other kind are not shown
			foreach (CustomOptionsWizardPanel panel in new[] { panel6, panel5 })
			{
				Find<CheckBox>(panel, "chkExportVersions").Checked = false;
				// The text box still reads "4", but unchecked versions give 0.
				Assert.Equal(0, ((CustomOptions)panel.GetExportParams()).MaxNosOfVersions);
			}
			// options6 has ExportVersions true, so the box staying unchecked shows the V5 panel
			// ignored it.
			panel5.SetExportParams(options6);
			Assert.False(Find<CheckBox>(panel5, "chkExportVersions").Checked);
		}

		[Fact]
		public void IsValidRejectsAVersionCountThatIsNotANumberOrBelowZero()
		{
			foreach (CustomOptionsWizardPanel panel in new[] { new AquaLogicV6Exporter().GetCustomOptionsPanels(null)[0], new AquaLogicV5Exporter().GetCustomOptionsPanels(null)[0] })
			{
				string warning;
				TextBox versions = Find<TextBox>(panel, "txtMaxNosOfVersions");
				versions.Text = "many";
				Assert.False(IsValid(panel, out warning));
				Assert.Equal("Max number of versions is not a valid number", warning);
				versions.Text = "-1";
				Assert.False(IsValid(panel, out warning));
				// The exact text, including its trailing space.
				Assert.Equal("Max number of versions must be greater than or equals to 0 ", warning);
				// Nothing is saved while the panel is invalid.
				Assert.False(File.Exists(saved));
				// not checked when versions are not exported, nor when left empty
				Find<CheckBox>(panel, "chkExportVersions").Checked = false;
				versions.Text = "many";
				Assert.True(IsValid(panel, out warning));
				Find<CheckBox>(panel, "chkExportVersions").Checked = true;
				versions.Text = "";
				Assert.True(IsValid(panel, out warning));
				Assert.Null(warning);
				// A valid panel saves the options. The file is deleted so the next panel in the
				// loop again starts with none.
				Assert.True(File.Exists(saved));
				File.Delete(saved);
			}
		}

		[Fact]
		public void APanelStartsWithTheOptionsTheLastRunSavedWithOnlyTheSavedPasswordsEncrypted()
		{
			CustomOptionsV5 options5 = Sample<CustomOptionsV5>();
			options5.PortalDBPassword = "portal-pw";
			options5.SavePortalDBPassword = false;
			CustomOptions options6 = Sample<CustomOptions>();
			foreach (CustomOptions options in new[] { options6, options5 })
			{
				Func<CustomOptionsWizardPanel> newPanel = () => (options == options6 ? new AquaLogicV6Exporter().GetCustomOptionsPanels(null) : new AquaLogicV5Exporter().GetCustomOptionsPanels(null))[0];
				CustomOptionsWizardPanel panel = newPanel();
				panel.SetExportParams(options);
				string warning;
				Assert.True(IsValid(panel, out warning));
				// Collab is saved encrypted because SaveCollabDBPassword is true. Publisher, and
				// for V5 also Portal, have their Save flags off and are written empty.
				string file = File.ReadAllText(saved);
				Assert.DoesNotContain("-pw", file);
				Assert.Contains("<PublisherDBPassword />", file);
				Assert.Equal("collab-pw", Utils.DecryptString(Node(file).SelectSingleNode("CollabDBPassword").InnerText));

				CustomOptionsWizardPanel next = newPanel();
				// Start loads the file the previous panel saved.
				next.Start();
				CustomOptions loaded = (CustomOptions)next.GetExportParams();
				Assert.Equal("collab-pw", loaded.CollabDBPassword);
				Assert.Equal("", loaded.PublisherDBPassword);
				// The unsaved passwords are put back so the whole options can be compared.
				loaded.PublisherDBPassword = options.PublisherDBPassword;
				if (loaded is CustomOptionsV5)
				{
					Assert.Equal("", ((CustomOptionsV5)loaded).PortalDBPassword);
					((CustomOptionsV5)loaded).PortalDBPassword = "portal-pw";
				}
				Assert.Equal(Xml(options), Xml(loaded));
			}
		}

		[Fact]
		public void TheV6PanelGrantsBothWhenTheSavedOptionsAskToExecuteTheGrantQuery()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(saved));
			// ExecuteGrantQuery True turns on both grant flags.
			File.WriteAllText(saved, "<CustomOptions><ExportVersions>true</ExportVersions><MaxNosOfVersions>9</MaxNosOfVersions><ExecuteGrantQuery>True</ExecuteGrantQuery></CustomOptions>");
			CustomOptions loaded = (CustomOptions)new AquaLogicV6Exporter().GetCustomOptionsPanels(null)[0].GetExportParams();
			Assert.Equal(9, loaded.MaxNosOfVersions);
			Assert.True(loaded.GrantPermissionOnCollabTables && loaded.GrantPermissionOnPubliserTables);
		}

		[Fact]
		public void OptionsSavedByTheOtherExporterOrUnreadableLeaveThePanelAtItsDefaults()
		{
			// Taken before any file exists, so these are the panels' true defaults.
			string defaults6 = Xml(new AquaLogicV6Exporter().GetCustomOptionsPanels(null)[0].GetExportParams());
			string defaults5 = Xml(new AquaLogicV5Exporter().GetCustomOptionsPanels(null)[0].GetExportParams());
			string warning;
			CustomOptionsWizardPanel panel5 = new AquaLogicV5Exporter().GetCustomOptionsPanels(null)[0];
			panel5.SetExportParams(Sample<CustomOptionsV5>());
			Assert.True(IsValid(panel5, out warning));
			// Both kinds save to the same file, so a file written by the V5 panel must leave the
			// V6 panel at its defaults, and the reverse.
			Assert.Equal(defaults6, Xml(new AquaLogicV6Exporter().GetCustomOptionsPanels(null)[0].GetExportParams()));
			CustomOptionsWizardPanel panel6 = new AquaLogicV6Exporter().GetCustomOptionsPanels(null)[0];
			panel6.SetExportParams(Sample<CustomOptions>());
			Assert.True(IsValid(panel6, out warning));
			Assert.Equal(defaults5, Xml(new AquaLogicV5Exporter().GetCustomOptionsPanels(null)[0].GetExportParams()));
			// A password that cannot be decrypted discards the whole file, not just that field.
			File.WriteAllText(saved, "<CustomOptions><CollabDBPassword>not encrypted</CollabDBPassword></CustomOptions>");
			Assert.Equal(defaults6, Xml(new AquaLogicV6Exporter().GetCustomOptionsPanels(null)[0].GetExportParams()));
		}
	}
}
