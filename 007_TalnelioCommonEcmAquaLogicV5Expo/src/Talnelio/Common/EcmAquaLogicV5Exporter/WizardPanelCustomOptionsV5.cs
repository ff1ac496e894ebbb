/*
 * Presents the export options of a wizard step on four tabs and moves them between the controls
 * and a CustomOptionsV5 object. On construction the controls get defaults. They are then filled
 * either from the options passed in, or from an XML file under the user's local application data
 * folder whose passwords are decrypted after reading. GetExportParams reads the controls into a
 * new options object, and SetExportParams writes one back. Both also read or write the auto-pause
 * settings kept on the shared Options object rather than on CustomOptionsV5. IsValid checks the
 * version limit, then saves the current options to the same XML file with encrypted passwords.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

using Talnelio.Common;
using Talnelio.Common.EcmAquaLogic;
using Talnelio.Common.EcmExporterWizard;
using Talnelio.Common.Branding;
using Talnelio.Common.MessageBoxes;

namespace Talnelio.Common.EcmAquaLogicV5Exporter
{
	public class WizardPanelCustomOptionsV5 : CustomOptionsWizardPanel
	{
		protected TabControl tabControl1;
		private TabPage tabPageProjects;
		private TabPage tabPageKnowledge;
		private TabPage tabPageDB;
		private CheckBox chkExportKnowledgeDocuments;
		private CheckBox chkExportAnnouncements;
		private CheckBox chkExportProjectDocuments;
		private CheckBox chkExportProjects;
		private CheckBox chkExportTaskLists;
		private CheckBox chkExportDiscussions;
		private CheckBox chkExportCalendars;
		private CheckBox chkExportMyProjects;
		private CheckBox chkExportArchiveProjectsFolder;
		private CheckBox chkExportVersions;
		/// <summary>
		/// Holds the version limit as free text. It is parsed only in GetExportParams and IsValid,
		/// and is enabled only while chkExportVersions is checked.
		/// </summary>
		private TextBox txtMaxNosOfVersions;
		private Label lblMaxNosOfVersions;
		private Label lblMaxNosOfVersionsInfo;
		private ComboBox comboBoxURLsType;
		private CheckBox checkBoxURLsAsFiles;
		private CheckBox checkBoxShortcutsAsLink;
		private GroupBox groupBox3;
		private RadioButton radioButtonAttachmentsFiles;
		private RadioButton radioButtonAttachmentsMetadata;
		private GroupBox groupBox2;
		private GroupBox groupBox1;
		private Label lblPortalDBPwd;
		private Label lblCollabDBPwd;
		private TextBox txtPortalDBPwd;
		private TextBox txtCollabDBPwd;
		private CheckBox chkSavePortalDBPwd;
		private CheckBox chkSaveCollabDBPwd;
		private GroupBox groupBox4;
		private Label lblPublisherDBPwd;
		private TextBox txtPublisherDBPwd;
		private CheckBox chkSavePublisherDBPwd;
		private Label lblFolderAttachments;
		private CheckBox chkFolderAttachments;
		private SplitContainer splitContainer1;
		private SplitContainer splitContainer2;
		private SplitContainer splitContainer3;
		private Panel panel1;
		private GroupBox groupBox5;
		private Panel panel2;
		private Panel panel4;
		private Panel panel3;
		private TabPage tabPage1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private GroupBox groupBox6;
		private Label label10;
		private Label label11;
		/// <summary>
		/// Both pickers show HH:mm only, and their Text is copied to and from the shared Options
		/// strings, so that text format is what gets stored.
		/// </summary>
		private DateTimePicker ResumeTimePicker;
		private Label label12;
		private DateTimePicker pauseTimePicker;
		private Label label13;
		private CheckBox chkUseAutoPause;



		/// <summary>
		/// Passing null makes the panel load its settings from the options file.
		/// </summary>
		public WizardPanelCustomOptionsV5()
			: this(null)
		{

		}

		public WizardPanelCustomOptionsV5(CustomOptionsV5 options)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// The designer leaves these boxes unchecked, so setting Checked to true here raises
			// CheckedChanged. For chkExportVersions that handler enables the version-limit box and
			// its labels, which the designer created disabled.
			chkExportKnowledgeDocuments.Checked = true;
			chkExportCalendars.Checked = true;
			chkExportDiscussions.Checked = true;
			chkExportProjects.Checked = true;
			chkExportTaskLists.Checked = true;
			chkExportAnnouncements.Checked = true;
			chkExportProjectDocuments.Checked = true;
			chkExportMyProjects.Checked = true;
			chkExportArchiveProjectsFolder.Checked = true;
			chkExportVersions.Checked = true;
			txtMaxNosOfVersions.Text	= "0";

			// This box is already false, so no event fires and comboBoxURLsType stays disabled as
			// the designer set it.
			checkBoxURLsAsFiles.Checked = false;
			// Checking one of the two attachment radio buttons unchecks the other, because they
			// share groupBox3.
			radioButtonAttachmentsFiles.Checked = true;
			chkFolderAttachments.Checked = true;
			checkBoxShortcutsAsLink.Checked = true;

			chkSavePortalDBPwd.Checked = false;
			chkSaveCollabDBPwd.Checked = false;
			chkSavePublisherDBPwd.Checked = false;

			txtPortalDBPwd.Text = "";
			// Masks each password box with a filled circle character.
			txtPortalDBPwd.PasswordChar = '\u25CF';
			txtCollabDBPwd.Text = "";
			txtCollabDBPwd.PasswordChar = '\u25CF';
			txtPublisherDBPwd.Text = "";
			txtPublisherDBPwd.PasswordChar = '\u25CF';

			// Whichever source is used here overwrites the defaults above field by field. A
			// missing file, or one that fails to load, leaves the defaults in place.
			if (options == null)
			{
				LoadCustomOptions();
			}
			else
			{
				this.SetExportParams(options);
			}
		}

		/// <summary>
		/// Load options from xml file
		/// </summary>
		private void LoadCustomOptions()
		{
			try
			{
				CustomOptionsV5 customOptions = null;

				XmlSerializer serial = new XmlSerializer(typeof(CustomOptionsV5));
				// This is the same path that IsValid writes: LocalApplicationData, then the
				// CompanyName folder, then the file name.
				string pathFile = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Branding.Branding.CompanyName), "AquaLogicOptions.xml");

				if (File.Exists(pathFile))
				{
					using (FileStream fs = new FileStream(pathFile, FileMode.Open))
					{
						customOptions = (CustomOptionsV5)(serial.Deserialize(fs));
                        // Passwords are stored encrypted, so they must be decrypted before they
                        // reach the text boxes.
                        customOptions = (CustomOptionsV5)customOptions.GetPasswordDecryptedCustomOptions();
						fs.Close();
					}
				}

				// Stays null when the file does not exist, in which case only the auto-pause
				// settings below are applied.
				if (customOptions != null)
				{
					SetExportParams(customOptions);

				}

				// Auto-pause values come from the shared Options object, not from the XML file.
				pauseTimePicker.Text = Options.OptionExporterOptionPause;
				ResumeTimePicker.Text = Options.OptionExporterOptionResume;
				chkUseAutoPause.Checked = Options.OptionExportOptionUseAutoPauseAndResume;
			}
			catch (Exception ex)
			{
				// Any exception above, whether from reading, deserializing or decrypting, skips
				// the remaining steps and is only logged.
				Log.WriteLine(this, "AquaLogic CustomOptions", ex);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPageProjects = new System.Windows.Forms.TabPage();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.panel1 = new System.Windows.Forms.Panel();
			this.splitContainer2 = new System.Windows.Forms.SplitContainer();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.chkExportProjects = new System.Windows.Forms.CheckBox();
			this.chkExportMyProjects = new System.Windows.Forms.CheckBox();
			this.chkExportArchiveProjectsFolder = new System.Windows.Forms.CheckBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.chkExportProjectDocuments = new System.Windows.Forms.CheckBox();
			this.chkExportAnnouncements = new System.Windows.Forms.CheckBox();
			this.chkExportTaskLists = new System.Windows.Forms.CheckBox();
			this.chkExportDiscussions = new System.Windows.Forms.CheckBox();
			this.chkExportCalendars = new System.Windows.Forms.CheckBox();
			this.splitContainer3 = new System.Windows.Forms.SplitContainer();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.lblFolderAttachments = new System.Windows.Forms.Label();
			this.chkFolderAttachments = new System.Windows.Forms.CheckBox();
			this.radioButtonAttachmentsFiles = new System.Windows.Forms.RadioButton();
			this.radioButtonAttachmentsMetadata = new System.Windows.Forms.RadioButton();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.chkExportVersions = new System.Windows.Forms.CheckBox();
			this.lblMaxNosOfVersionsInfo = new System.Windows.Forms.Label();
			this.lblMaxNosOfVersions = new System.Windows.Forms.Label();
			this.txtMaxNosOfVersions = new System.Windows.Forms.TextBox();
			this.tabPageKnowledge = new System.Windows.Forms.TabPage();
			this.panel2 = new System.Windows.Forms.Panel();
			this.chkExportKnowledgeDocuments = new System.Windows.Forms.CheckBox();
			this.comboBoxURLsType = new System.Windows.Forms.ComboBox();
			this.checkBoxShortcutsAsLink = new System.Windows.Forms.CheckBox();
			this.checkBoxURLsAsFiles = new System.Windows.Forms.CheckBox();
			this.tabPageDB = new System.Windows.Forms.TabPage();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.panel4 = new System.Windows.Forms.Panel();
			this.lblPortalDBPwd = new System.Windows.Forms.Label();
			this.txtPortalDBPwd = new System.Windows.Forms.TextBox();
			this.lblCollabDBPwd = new System.Windows.Forms.Label();
			this.lblPublisherDBPwd = new System.Windows.Forms.Label();
			this.txtCollabDBPwd = new System.Windows.Forms.TextBox();
			this.txtPublisherDBPwd = new System.Windows.Forms.TextBox();
			this.panel3 = new System.Windows.Forms.Panel();
			this.chkSavePortalDBPwd = new System.Windows.Forms.CheckBox();
			this.chkSavePublisherDBPwd = new System.Windows.Forms.CheckBox();
			this.chkSaveCollabDBPwd = new System.Windows.Forms.CheckBox();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.groupBox6 = new System.Windows.Forms.GroupBox();
			this.label10 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.ResumeTimePicker = new System.Windows.Forms.DateTimePicker();
			this.label12 = new System.Windows.Forms.Label();
			this.pauseTimePicker = new System.Windows.Forms.DateTimePicker();
			this.label13 = new System.Windows.Forms.Label();
			this.chkUseAutoPause = new System.Windows.Forms.CheckBox();
			this.tabControl1.SuspendLayout();
			this.tabPageProjects.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.splitContainer2.Panel1.SuspendLayout();
			this.splitContainer2.Panel2.SuspendLayout();
			this.splitContainer2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.splitContainer3.Panel1.SuspendLayout();
			this.splitContainer3.Panel2.SuspendLayout();
			this.splitContainer3.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.tabPageKnowledge.SuspendLayout();
			this.panel2.SuspendLayout();
			this.tabPageDB.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.panel4.SuspendLayout();
			this.panel3.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.groupBox6.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl1.Controls.Add(this.tabPageProjects);
			this.tabControl1.Controls.Add(this.tabPageKnowledge);
			this.tabControl1.Controls.Add(this.tabPageDB);
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Location = new System.Drawing.Point(3, 3);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(496, 248);
			this.tabControl1.TabIndex = 0;
			// 
			// tabPageProjects
			// 
			this.tabPageProjects.Controls.Add(this.splitContainer1);
			this.tabPageProjects.Location = new System.Drawing.Point(4, 22);
			this.tabPageProjects.Name = "tabPageProjects";
			this.tabPageProjects.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageProjects.Size = new System.Drawing.Size(488, 222);
			this.tabPageProjects.TabIndex = 0;
			this.tabPageProjects.Text = "Projects";
			this.tabPageProjects.UseVisualStyleBackColor = true;
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(3, 3);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.panel1);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.splitContainer3);
			this.splitContainer1.Size = new System.Drawing.Size(482, 216);
			this.splitContainer1.SplitterDistance = 90;
			this.splitContainer1.TabIndex = 4;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.splitContainer2);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(482, 90);
			this.panel1.TabIndex = 3;
			// 
			// splitContainer2
			// 
			this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer2.Location = new System.Drawing.Point(0, 0);
			this.splitContainer2.Name = "splitContainer2";
			// 
			// splitContainer2.Panel1
			// 
			this.splitContainer2.Panel1.Controls.Add(this.groupBox1);
			// 
			// splitContainer2.Panel2
			// 
			this.splitContainer2.Panel2.Controls.Add(this.groupBox4);
			this.splitContainer2.Size = new System.Drawing.Size(482, 90);
			this.splitContainer2.SplitterDistance = 195;
			this.splitContainer2.TabIndex = 2;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.chkExportProjects);
			this.groupBox1.Controls.Add(this.chkExportMyProjects);
			this.groupBox1.Controls.Add(this.chkExportArchiveProjectsFolder);
			this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(195, 90);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Content";
			// 
			// chkExportProjects
			// 
			this.chkExportProjects.AutoSize = true;
			this.chkExportProjects.Location = new System.Drawing.Point(12, 19);
			this.chkExportProjects.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
			this.chkExportProjects.Name = "chkExportProjects";
			this.chkExportProjects.Size = new System.Drawing.Size(64, 17);
			this.chkExportProjects.TabIndex = 0;
			this.chkExportProjects.Text = "Projects";
			this.chkExportProjects.UseVisualStyleBackColor = true;
			// 
			// chkExportMyProjects
			// 
			this.chkExportMyProjects.AutoSize = true;
			this.chkExportMyProjects.Location = new System.Drawing.Point(12, 42);
			this.chkExportMyProjects.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
			this.chkExportMyProjects.Name = "chkExportMyProjects";
			this.chkExportMyProjects.Size = new System.Drawing.Size(81, 17);
			this.chkExportMyProjects.TabIndex = 1;
			this.chkExportMyProjects.Text = "My Projects";
			this.chkExportMyProjects.UseVisualStyleBackColor = true;
			// 
			// chkExportArchiveProjectsFolder
			// 
			this.chkExportArchiveProjectsFolder.AutoSize = true;
			this.chkExportArchiveProjectsFolder.Location = new System.Drawing.Point(12, 65);
			this.chkExportArchiveProjectsFolder.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
			this.chkExportArchiveProjectsFolder.Name = "chkExportArchiveProjectsFolder";
			this.chkExportArchiveProjectsFolder.Size = new System.Drawing.Size(109, 17);
			this.chkExportArchiveProjectsFolder.TabIndex = 2;
			this.chkExportArchiveProjectsFolder.Text = "Archived Projects";
			this.chkExportArchiveProjectsFolder.UseVisualStyleBackColor = true;
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.chkExportProjectDocuments);
			this.groupBox4.Controls.Add(this.chkExportAnnouncements);
			this.groupBox4.Controls.Add(this.chkExportTaskLists);
			this.groupBox4.Controls.Add(this.chkExportDiscussions);
			this.groupBox4.Controls.Add(this.chkExportCalendars);
			this.groupBox4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox4.Location = new System.Drawing.Point(0, 0);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(283, 90);
			this.groupBox4.TabIndex = 1;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Projects Content";
			this.groupBox4.Enter += new System.EventHandler(this.groupBox4_Enter);
			// 
			// chkExportProjectDocuments
			// 
			this.chkExportProjectDocuments.AutoSize = true;
			this.chkExportProjectDocuments.Location = new System.Drawing.Point(11, 19);
			this.chkExportProjectDocuments.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
			this.chkExportProjectDocuments.Name = "chkExportProjectDocuments";
			this.chkExportProjectDocuments.Size = new System.Drawing.Size(116, 17);
			this.chkExportProjectDocuments.TabIndex = 0;
			this.chkExportProjectDocuments.Text = "Project Documents";
			this.chkExportProjectDocuments.UseVisualStyleBackColor = true;
			// 
			// chkExportAnnouncements
			// 
			this.chkExportAnnouncements.AutoSize = true;
			this.chkExportAnnouncements.Location = new System.Drawing.Point(11, 65);
			this.chkExportAnnouncements.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
			this.chkExportAnnouncements.Name = "chkExportAnnouncements";
			this.chkExportAnnouncements.Size = new System.Drawing.Size(136, 17);
			this.chkExportAnnouncements.TabIndex = 2;
			this.chkExportAnnouncements.Text = "Announcements/Notes";
			this.chkExportAnnouncements.UseVisualStyleBackColor = true;
			// 
			// chkExportTaskLists
			// 
			this.chkExportTaskLists.AutoSize = true;
			this.chkExportTaskLists.Location = new System.Drawing.Point(11, 42);
			this.chkExportTaskLists.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
			this.chkExportTaskLists.Name = "chkExportTaskLists";
			this.chkExportTaskLists.Size = new System.Drawing.Size(74, 17);
			this.chkExportTaskLists.TabIndex = 1;
			this.chkExportTaskLists.Text = "Task Lists";
			this.chkExportTaskLists.UseVisualStyleBackColor = true;
			// 
			// chkExportDiscussions
			// 
			this.chkExportDiscussions.AutoSize = true;
			this.chkExportDiscussions.Location = new System.Drawing.Point(163, 42);
			this.chkExportDiscussions.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
			this.chkExportDiscussions.Name = "chkExportDiscussions";
			this.chkExportDiscussions.Size = new System.Drawing.Size(82, 17);
			this.chkExportDiscussions.TabIndex = 4;
			this.chkExportDiscussions.Text = "Discussions";
			this.chkExportDiscussions.UseVisualStyleBackColor = true;
			// 
			// chkExportCalendars
			// 
			this.chkExportCalendars.AutoSize = true;
			this.chkExportCalendars.Location = new System.Drawing.Point(163, 19);
			this.chkExportCalendars.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
			this.chkExportCalendars.Name = "chkExportCalendars";
			this.chkExportCalendars.Size = new System.Drawing.Size(73, 17);
			this.chkExportCalendars.TabIndex = 3;
			this.chkExportCalendars.Text = "Calendars";
			this.chkExportCalendars.UseVisualStyleBackColor = true;
			// 
			// splitContainer3
			// 
			this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer3.Location = new System.Drawing.Point(0, 0);
			this.splitContainer3.Name = "splitContainer3";
			// 
			// splitContainer3.Panel1
			// 
			this.splitContainer3.Panel1.Controls.Add(this.groupBox3);
			// 
			// splitContainer3.Panel2
			// 
			this.splitContainer3.Panel2.Controls.Add(this.groupBox2);
			this.splitContainer3.Size = new System.Drawing.Size(482, 122);
			this.splitContainer3.SplitterDistance = 192;
			this.splitContainer3.TabIndex = 4;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.lblFolderAttachments);
			this.groupBox3.Controls.Add(this.chkFolderAttachments);
			this.groupBox3.Controls.Add(this.radioButtonAttachmentsFiles);
			this.groupBox3.Controls.Add(this.radioButtonAttachmentsMetadata);
			this.groupBox3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox3.Location = new System.Drawing.Point(0, 0);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(192, 122);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Attachments";
			// 
			// lblFolderAttachments
			// 
			this.lblFolderAttachments.AutoSize = true;
			this.lblFolderAttachments.Location = new System.Drawing.Point(24, 85);
			this.lblFolderAttachments.Name = "lblFolderAttachments";
			this.lblFolderAttachments.Size = new System.Drawing.Size(148, 13);
			this.lblFolderAttachments.TabIndex = 3;
			this.lblFolderAttachments.Text = "attachments (documents only)";
			// 
			// chkFolderAttachments
			// 
			this.chkFolderAttachments.AutoSize = true;
			this.chkFolderAttachments.Location = new System.Drawing.Point(11, 65);
			this.chkFolderAttachments.Name = "chkFolderAttachments";
			this.chkFolderAttachments.Size = new System.Drawing.Size(162, 17);
			this.chkFolderAttachments.TabIndex = 2;
			this.chkFolderAttachments.Text = "Export TaskList && Discussion";
			this.chkFolderAttachments.UseVisualStyleBackColor = true;
			// 
			// radioButtonAttachmentsFiles
			// 
			this.radioButtonAttachmentsFiles.AutoSize = true;
			this.radioButtonAttachmentsFiles.Location = new System.Drawing.Point(11, 42);
			this.radioButtonAttachmentsFiles.Name = "radioButtonAttachmentsFiles";
			this.radioButtonAttachmentsFiles.Size = new System.Drawing.Size(97, 17);
			this.radioButtonAttachmentsFiles.TabIndex = 1;
			this.radioButtonAttachmentsFiles.TabStop = true;
			this.radioButtonAttachmentsFiles.Text = "Duplicated files";
			this.radioButtonAttachmentsFiles.UseVisualStyleBackColor = true;
			// 
			// radioButtonAttachmentsMetadata
			// 
			this.radioButtonAttachmentsMetadata.AutoSize = true;
			this.radioButtonAttachmentsMetadata.Location = new System.Drawing.Point(11, 19);
			this.radioButtonAttachmentsMetadata.Name = "radioButtonAttachmentsMetadata";
			this.radioButtonAttachmentsMetadata.Size = new System.Drawing.Size(169, 17);
			this.radioButtonAttachmentsMetadata.TabIndex = 0;
			this.radioButtonAttachmentsMetadata.TabStop = true;
			this.radioButtonAttachmentsMetadata.Text = "Attachments' IDs as a property";
			this.radioButtonAttachmentsMetadata.UseVisualStyleBackColor = true;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.chkExportVersions);
			this.groupBox2.Controls.Add(this.lblMaxNosOfVersionsInfo);
			this.groupBox2.Controls.Add(this.lblMaxNosOfVersions);
			this.groupBox2.Controls.Add(this.txtMaxNosOfVersions);
			this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox2.Location = new System.Drawing.Point(0, 0);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(286, 122);
			this.groupBox2.TabIndex = 3;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Versions";
			// 
			// chkExportVersions
			// 
			this.chkExportVersions.AutoSize = true;
			this.chkExportVersions.Location = new System.Drawing.Point(11, 19);
			this.chkExportVersions.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
			this.chkExportVersions.Name = "chkExportVersions";
			this.chkExportVersions.Size = new System.Drawing.Size(99, 17);
			this.chkExportVersions.TabIndex = 0;
			this.chkExportVersions.Text = "Export Versions";
			this.chkExportVersions.UseVisualStyleBackColor = true;
			this.chkExportVersions.CheckedChanged += new System.EventHandler(this.chkExportVersions_CheckedChanged);
			// 
			// lblMaxNosOfVersionsInfo
			// 
			this.lblMaxNosOfVersionsInfo.AutoSize = true;
			this.lblMaxNosOfVersionsInfo.Enabled = false;
			this.lblMaxNosOfVersionsInfo.Location = new System.Drawing.Point(172, 43);
			this.lblMaxNosOfVersionsInfo.Name = "lblMaxNosOfVersionsInfo";
			this.lblMaxNosOfVersionsInfo.Size = new System.Drawing.Size(88, 13);
			this.lblMaxNosOfVersionsInfo.TabIndex = 3;
			this.lblMaxNosOfVersionsInfo.Text = "'0' for All versions";
			// 
			// lblMaxNosOfVersions
			// 
			this.lblMaxNosOfVersions.AutoSize = true;
			this.lblMaxNosOfVersions.Enabled = false;
			this.lblMaxNosOfVersions.Location = new System.Drawing.Point(8, 43);
			this.lblMaxNosOfVersions.Name = "lblMaxNosOfVersions";
			this.lblMaxNosOfVersions.Size = new System.Drawing.Size(122, 13);
			this.lblMaxNosOfVersions.TabIndex = 1;
			this.lblMaxNosOfVersions.Text = "Max number of versions:";
			// 
			// txtMaxNosOfVersions
			// 
			this.txtMaxNosOfVersions.Enabled = false;
			this.txtMaxNosOfVersions.Location = new System.Drawing.Point(136, 40);
			this.txtMaxNosOfVersions.Name = "txtMaxNosOfVersions";
			this.txtMaxNosOfVersions.Size = new System.Drawing.Size(30, 20);
			this.txtMaxNosOfVersions.TabIndex = 2;
			// 
			// tabPageKnowledge
			// 
			this.tabPageKnowledge.Controls.Add(this.panel2);
			this.tabPageKnowledge.Location = new System.Drawing.Point(4, 22);
			this.tabPageKnowledge.Name = "tabPageKnowledge";
			this.tabPageKnowledge.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageKnowledge.Size = new System.Drawing.Size(488, 222);
			this.tabPageKnowledge.TabIndex = 1;
			this.tabPageKnowledge.Text = "Directory";
			this.tabPageKnowledge.UseVisualStyleBackColor = true;
			// 
			// panel2
			// 
			this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel2.Controls.Add(this.chkExportKnowledgeDocuments);
			this.panel2.Controls.Add(this.comboBoxURLsType);
			this.panel2.Controls.Add(this.checkBoxShortcutsAsLink);
			this.panel2.Controls.Add(this.checkBoxURLsAsFiles);
			this.panel2.Location = new System.Drawing.Point(3, 3);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(304, 85);
			this.panel2.TabIndex = 4;
			// 
			// chkExportKnowledgeDocuments
			// 
			this.chkExportKnowledgeDocuments.AutoSize = true;
			this.chkExportKnowledgeDocuments.Location = new System.Drawing.Point(5, 12);
			this.chkExportKnowledgeDocuments.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
			this.chkExportKnowledgeDocuments.Name = "chkExportKnowledgeDocuments";
			this.chkExportKnowledgeDocuments.Size = new System.Drawing.Size(136, 17);
			this.chkExportKnowledgeDocuments.TabIndex = 0;
			this.chkExportKnowledgeDocuments.Text = "Knowledge Documents";
			this.chkExportKnowledgeDocuments.UseVisualStyleBackColor = true;
			// 
			// comboBoxURLsType
			// 
			this.comboBoxURLsType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxURLsType.Enabled = false;
			this.comboBoxURLsType.FormattingEnabled = true;
			this.comboBoxURLsType.Items.AddRange(new object[] {
            "HTML",
            "ASPX"});
			this.comboBoxURLsType.Location = new System.Drawing.Point(164, 32);
			this.comboBoxURLsType.Name = "comboBoxURLsType";
			this.comboBoxURLsType.Size = new System.Drawing.Size(121, 21);
			this.comboBoxURLsType.TabIndex = 2;
			// 
			// checkBoxShortcutsAsLink
			// 
			this.checkBoxShortcutsAsLink.AutoSize = true;
			this.checkBoxShortcutsAsLink.Location = new System.Drawing.Point(5, 53);
			this.checkBoxShortcutsAsLink.Name = "checkBoxShortcutsAsLink";
			this.checkBoxShortcutsAsLink.Size = new System.Drawing.Size(146, 17);
			this.checkBoxShortcutsAsLink.TabIndex = 3;
			this.checkBoxShortcutsAsLink.Text = "Export Shortcuts as Links";
			// 
			// checkBoxURLsAsFiles
			// 
			this.checkBoxURLsAsFiles.AutoSize = true;
			this.checkBoxURLsAsFiles.Location = new System.Drawing.Point(5, 32);
			this.checkBoxURLsAsFiles.Name = "checkBoxURLsAsFiles";
			this.checkBoxURLsAsFiles.Size = new System.Drawing.Size(157, 17);
			this.checkBoxURLsAsFiles.TabIndex = 1;
			this.checkBoxURLsAsFiles.Text = "Export Links as files of type:";
			this.checkBoxURLsAsFiles.CheckedChanged += new System.EventHandler(this.checkBoxURLsAsFiles_CheckedChanged);
			// 
			// tabPageDB
			// 
			this.tabPageDB.Controls.Add(this.groupBox5);
			this.tabPageDB.Location = new System.Drawing.Point(4, 22);
			this.tabPageDB.Name = "tabPageDB";
			this.tabPageDB.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageDB.Size = new System.Drawing.Size(488, 222);
			this.tabPageDB.TabIndex = 2;
			this.tabPageDB.Text = "Database";
			this.tabPageDB.UseVisualStyleBackColor = true;
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.panel4);
			this.groupBox5.Controls.Add(this.panel3);
			this.groupBox5.Dock = System.Windows.Forms.DockStyle.Top;
			this.groupBox5.Location = new System.Drawing.Point(3, 3);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(482, 136);
			this.groupBox5.TabIndex = 36;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "Database";
			// 
			// panel4
			// 
			this.panel4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panel4.Controls.Add(this.lblPortalDBPwd);
			this.panel4.Controls.Add(this.txtPortalDBPwd);
			this.panel4.Controls.Add(this.lblCollabDBPwd);
			this.panel4.Controls.Add(this.lblPublisherDBPwd);
			this.panel4.Controls.Add(this.txtCollabDBPwd);
			this.panel4.Controls.Add(this.txtPublisherDBPwd);
			this.panel4.Location = new System.Drawing.Point(3, 16);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(299, 117);
			this.panel4.TabIndex = 37;
			// 
			// lblPortalDBPwd
			// 
			this.lblPortalDBPwd.AutoSize = true;
			this.lblPortalDBPwd.Location = new System.Drawing.Point(3, 16);
			this.lblPortalDBPwd.Name = "lblPortalDBPwd";
			this.lblPortalDBPwd.Size = new System.Drawing.Size(132, 13);
			this.lblPortalDBPwd.TabIndex = 29;
			this.lblPortalDBPwd.Text = "Portal database password:";
			// 
			// txtPortalDBPwd
			// 
			this.txtPortalDBPwd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtPortalDBPwd.Location = new System.Drawing.Point(151, 12);
			this.txtPortalDBPwd.Name = "txtPortalDBPwd";
			this.txtPortalDBPwd.Size = new System.Drawing.Size(145, 20);
			this.txtPortalDBPwd.TabIndex = 0;
			// 
			// lblCollabDBPwd
			// 
			this.lblCollabDBPwd.AutoSize = true;
			this.lblCollabDBPwd.Location = new System.Drawing.Point(3, 42);
			this.lblCollabDBPwd.Name = "lblCollabDBPwd";
			this.lblCollabDBPwd.Size = new System.Drawing.Size(134, 13);
			this.lblCollabDBPwd.TabIndex = 32;
			this.lblCollabDBPwd.Text = "Collab database password:";
			// 
			// lblPublisherDBPwd
			// 
			this.lblPublisherDBPwd.AutoSize = true;
			this.lblPublisherDBPwd.Location = new System.Drawing.Point(3, 68);
			this.lblPublisherDBPwd.Name = "lblPublisherDBPwd";
			this.lblPublisherDBPwd.Size = new System.Drawing.Size(148, 13);
			this.lblPublisherDBPwd.TabIndex = 35;
			this.lblPublisherDBPwd.Text = "Publisher database password:";
			// 
			// txtCollabDBPwd
			// 
			this.txtCollabDBPwd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtCollabDBPwd.Location = new System.Drawing.Point(151, 38);
			this.txtCollabDBPwd.Name = "txtCollabDBPwd";
			this.txtCollabDBPwd.Size = new System.Drawing.Size(145, 20);
			this.txtCollabDBPwd.TabIndex = 2;
			// 
			// txtPublisherDBPwd
			// 
			this.txtPublisherDBPwd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtPublisherDBPwd.Location = new System.Drawing.Point(151, 64);
			this.txtPublisherDBPwd.Name = "txtPublisherDBPwd";
			this.txtPublisherDBPwd.Size = new System.Drawing.Size(145, 20);
			this.txtPublisherDBPwd.TabIndex = 4;
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.chkSavePortalDBPwd);
			this.panel3.Controls.Add(this.chkSavePublisherDBPwd);
			this.panel3.Controls.Add(this.chkSaveCollabDBPwd);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel3.Location = new System.Drawing.Point(305, 16);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(174, 117);
			this.panel3.TabIndex = 36;
			// 
			// chkSavePortalDBPwd
			// 
			this.chkSavePortalDBPwd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.chkSavePortalDBPwd.AutoSize = true;
			this.chkSavePortalDBPwd.Location = new System.Drawing.Point(8, 12);
			this.chkSavePortalDBPwd.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
			this.chkSavePortalDBPwd.Name = "chkSavePortalDBPwd";
			this.chkSavePortalDBPwd.Size = new System.Drawing.Size(147, 17);
			this.chkSavePortalDBPwd.TabIndex = 1;
			this.chkSavePortalDBPwd.Text = "Save Portal DB password";
			this.chkSavePortalDBPwd.UseVisualStyleBackColor = true;
			// 
			// chkSavePublisherDBPwd
			// 
			this.chkSavePublisherDBPwd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.chkSavePublisherDBPwd.AutoSize = true;
			this.chkSavePublisherDBPwd.Location = new System.Drawing.Point(8, 64);
			this.chkSavePublisherDBPwd.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
			this.chkSavePublisherDBPwd.Name = "chkSavePublisherDBPwd";
			this.chkSavePublisherDBPwd.Size = new System.Drawing.Size(163, 17);
			this.chkSavePublisherDBPwd.TabIndex = 5;
			this.chkSavePublisherDBPwd.Text = "Save Publisher DB password";
			this.chkSavePublisherDBPwd.UseVisualStyleBackColor = true;
			// 
			// chkSaveCollabDBPwd
			// 
			this.chkSaveCollabDBPwd.AutoSize = true;
			this.chkSaveCollabDBPwd.Location = new System.Drawing.Point(8, 38);
			this.chkSaveCollabDBPwd.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
			this.chkSaveCollabDBPwd.Name = "chkSaveCollabDBPwd";
			this.chkSaveCollabDBPwd.Size = new System.Drawing.Size(149, 17);
			this.chkSaveCollabDBPwd.TabIndex = 3;
			this.chkSaveCollabDBPwd.Text = "Save Collab DB password";
			this.chkSaveCollabDBPwd.UseVisualStyleBackColor = true;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.groupBox6);
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage1.Size = new System.Drawing.Size(488, 222);
			this.tabPage1.TabIndex = 3;
			this.tabPage1.Text = "Actions";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// groupBox6
			// 
			this.groupBox6.Controls.Add(this.label10);
			this.groupBox6.Controls.Add(this.label11);
			this.groupBox6.Controls.Add(this.ResumeTimePicker);
			this.groupBox6.Controls.Add(this.label12);
			this.groupBox6.Controls.Add(this.pauseTimePicker);
			this.groupBox6.Controls.Add(this.label13);
			this.groupBox6.Controls.Add(this.chkUseAutoPause);
			this.groupBox6.Location = new System.Drawing.Point(0, 3);
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.Size = new System.Drawing.Size(473, 114);
			this.groupBox6.TabIndex = 10;
			this.groupBox6.TabStop = false;
			this.groupBox6.Text = "Auto Pause";
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(272, 63);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(112, 13);
			this.label10.TabIndex = 6;
			this.label10.Text = "(24 Hour Time Format)";
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(272, 37);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(112, 13);
			this.label11.TabIndex = 6;
			this.label11.Text = "(24 Hour Time Format)";
			// 
			// ResumeTimePicker
			// 
			this.ResumeTimePicker.CustomFormat = "HH:mm";
			this.ResumeTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.ResumeTimePicker.Location = new System.Drawing.Point(194, 59);
			this.ResumeTimePicker.Name = "ResumeTimePicker";
			this.ResumeTimePicker.ShowUpDown = true;
			this.ResumeTimePicker.Size = new System.Drawing.Size(69, 20);
			this.ResumeTimePicker.TabIndex = 5;
			this.ResumeTimePicker.Value = new System.DateTime(2023, 2, 21, 17, 0, 0, 0);
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(30, 62);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(142, 13);
			this.label12.TabIndex = 4;
			this.label12.Text = "Resume export everyday at :";
			// 
			// pauseTimePicker
			// 
			this.pauseTimePicker.CustomFormat = "HH:mm";
			this.pauseTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.pauseTimePicker.Location = new System.Drawing.Point(194, 34);
			this.pauseTimePicker.Name = "pauseTimePicker";
			this.pauseTimePicker.ShowUpDown = true;
			this.pauseTimePicker.Size = new System.Drawing.Size(69, 20);
			this.pauseTimePicker.TabIndex = 4;
			this.pauseTimePicker.Value = new System.DateTime(2022, 4, 12, 10, 0, 0, 0);
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(30, 39);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(133, 13);
			this.label13.TabIndex = 3;
			this.label13.Text = "Pause export everyday at :";
			// 
			// chkUseAutoPause
			// 
			this.chkUseAutoPause.AutoSize = true;
			this.chkUseAutoPause.Checked = true;
			this.chkUseAutoPause.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkUseAutoPause.Location = new System.Drawing.Point(8, 19);
			this.chkUseAutoPause.Name = "chkUseAutoPause";
			this.chkUseAutoPause.Size = new System.Drawing.Size(103, 17);
			this.chkUseAutoPause.TabIndex = 0;
			this.chkUseAutoPause.Text = "Use Auto Pause";
			this.chkUseAutoPause.UseVisualStyleBackColor = true;
			this.chkUseAutoPause.CheckedChanged += new System.EventHandler(this.chkUseAutoPause_CheckedChanged);
			// 
			// WizardPanelCustomOptionsV5
			// 
			this.ClientSize = new System.Drawing.Size(501, 253);
			this.Controls.Add(this.tabControl1);
			this.Name = "WizardPanelCustomOptionsV5";
			this.tabControl1.ResumeLayout(false);
			this.tabPageProjects.ResumeLayout(false);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.splitContainer2.Panel1.ResumeLayout(false);
			this.splitContainer2.Panel2.ResumeLayout(false);
			this.splitContainer2.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.splitContainer3.Panel1.ResumeLayout(false);
			this.splitContainer3.Panel2.ResumeLayout(false);
			this.splitContainer3.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.tabPageKnowledge.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.tabPageDB.ResumeLayout(false);
			this.groupBox5.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.panel4.PerformLayout();
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			this.tabPage1.ResumeLayout(false);
			this.groupBox6.ResumeLayout(false);
			this.groupBox6.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		public override object GetExportParams()
		{
			// A fresh object is built on each call, so fields with no control, or on a skipped
			// branch, keep whatever defaults CustomOptionsV5 has.
			CustomOptionsV5 options = new CustomOptionsV5();
			options.ExportKnowledgeDocuments = chkExportKnowledgeDocuments.Checked;
			options.ExportProjects = chkExportProjects.Checked;
			options.ExportTaskLists = chkExportTaskLists.Checked;
			options.ExportCalendars = chkExportCalendars.Checked;
			options.ExportDiscussions = chkExportDiscussions.Checked;
			options.ExportProjectDocuments = chkExportProjectDocuments.Checked;
			options.ExportAnnouncements = chkExportAnnouncements.Checked;
			options.ExportMyProjects = chkExportMyProjects.Checked;
			options.ExportArchiveProjectsFolder = chkExportArchiveProjectsFolder.Checked;

			options.ExportVersions = chkExportVersions.Checked;
			if (options.ExportVersions)
			{
				int val;
				// Text that cannot be parsed leaves MaxNosOfVersions unassigned. For example, "12"
				// gives 12, while "" or "x" assign nothing. IsValid rejects "x" and negative
				// values beforehand, but lets empty text through.
				if (Int32.TryParse(txtMaxNosOfVersions.Text, out val))
				{
					options.MaxNosOfVersions = val;
				}
			}
			else
			{
				// With versions off, the limit is forced to 0, so a value left in the disabled
				// text box is not carried over.
				options.MaxNosOfVersions = 0;
			}
			options.ExportLinksAsFiles = checkBoxURLsAsFiles.Checked;
			// Only the metadata button is tested; any other state, including neither button
			// checked, maps to Files.
			if(radioButtonAttachmentsMetadata.Checked)
			{
				options.Attachments = AttachmentsHandling.Metadata;
			}
			else
			{
				options.Attachments = AttachmentsHandling.Files;
			}
			options.ExportFolderAttachments = chkFolderAttachments.Checked;

			if (comboBoxURLsType.SelectedItem != null)
			{
				// The shown item text is parsed as an enum name, so the combo's items must match
				// LinksType member names exactly or Enum.Parse throws. With no selection, the
				// field keeps its default.
				options.LinksAsFilesType = (LinksType)Enum.Parse(typeof(LinksType), comboBoxURLsType.SelectedItem as string);
			}

			options.ExportShortcutsAsLink = checkBoxShortcutsAsLink.Checked;

			// Passwords are copied even when their save box is unchecked; only IsValid blanks them
			// before writing the file.
			options.SavePortalDBPassword = chkSavePortalDBPwd.Checked;
			options.PortalDBPassword = txtPortalDBPwd.Text;
			options.SaveCollabDBPassword = chkSaveCollabDBPwd.Checked;
			options.CollabDBPassword = txtCollabDBPwd.Text;
			options.SavePublisherDBPassword = chkSavePublisherDBPwd.Checked;
			options.PublisherDBPassword = txtPublisherDBPwd.Text;

			// Reading the parameters also writes the auto-pause settings into the shared Options
			// object, so every caller of this method, including IsValid, updates them.
			Options.OptionExporterOptionPause = pauseTimePicker.Text;
			Options.OptionExporterOptionResume = ResumeTimePicker.Text;

			Options.OptionExportOptionUseAutoPauseAndResume = chkUseAutoPause.Checked;

			return options;
		}

		public sealed override void SetExportParams(object options)
		{
			// Anything that is not a CustomOptionsV5, including null, leaves the controls
			// unchanged.
			CustomOptionsV5 myOptions = options as CustomOptionsV5;
			if (myOptions == null)
				return;

			chkExportTaskLists.Checked = myOptions.ExportTaskLists;
			chkExportCalendars.Checked = myOptions.ExportCalendars;
			chkExportDiscussions.Checked = myOptions.ExportDiscussions;
			chkExportProjects.Checked = myOptions.ExportProjects;
			chkExportKnowledgeDocuments.Checked = myOptions.ExportKnowledgeDocuments;
			chkExportAnnouncements.Checked = myOptions.ExportAnnouncements;
			chkExportProjectDocuments.Checked = myOptions.ExportProjectDocuments;
			chkExportMyProjects.Checked = myOptions.ExportMyProjects;
			chkExportArchiveProjectsFolder.Checked = myOptions.ExportArchiveProjectsFolder;

			chkExportVersions.Checked = myOptions.ExportVersions;
			// The limit is shown even when versions are off, but the box then stays disabled.
			txtMaxNosOfVersions.Text = myOptions.MaxNosOfVersions.ToString();

			checkBoxURLsAsFiles.Checked = myOptions.ExportLinksAsFiles;
			comboBoxURLsType.SelectedItem = myOptions.LinksAsFilesType.ToString();

			// Values other than these two leave both radio buttons as they were.
			switch (myOptions.Attachments)
			{
				case AttachmentsHandling.Metadata:
					radioButtonAttachmentsMetadata.Checked = true;
					break;
				case AttachmentsHandling.Files:
					radioButtonAttachmentsFiles.Checked = true;
					break;
			}

			chkFolderAttachments.Checked = myOptions.ExportFolderAttachments;
			checkBoxShortcutsAsLink.Checked = myOptions.ExportShortcutsAsLink;

			chkSavePortalDBPwd.Checked = myOptions.SavePortalDBPassword;
			chkSaveCollabDBPwd.Checked = myOptions.SaveCollabDBPassword;
			chkSavePublisherDBPwd.Checked = myOptions.SavePublisherDBPassword;
			txtPortalDBPwd.Text = myOptions.PortalDBPassword;
			txtCollabDBPwd.Text = myOptions.CollabDBPassword;
			txtPublisherDBPwd.Text = myOptions.PublisherDBPassword;

			pauseTimePicker.Text= Options.OptionExporterOptionPause;
			ResumeTimePicker.Text = Options.OptionExporterOptionResume;

			chkUseAutoPause.Checked = Options.OptionExportOptionUseAutoPauseAndResume;
			// This is called directly because setting chkUseAutoPause.Checked to its current value
			// raises no CheckedChanged, which would leave the pickers' enabled state unchanged.
			CheckAndUnchecked();
		}

		public override void Start()
		{
		}

		/// <summary>
		/// Returns false only for a bad version limit while versions are exported. "abc" warns
		/// about an invalid number and "-3" warns about a negative value, while empty text and "0"
		/// pass. Once validation passes, the options are always saved and true is returned, even
		/// when saving fails.
		/// </summary>
		public override bool IsValid()
		{
			if (chkExportVersions.Checked)
			{
				int val;
				if (!Int32.TryParse(txtMaxNosOfVersions.Text, out val))
				{
					// Empty text is accepted and skips the negative check.
					if (!String.IsNullOrEmpty(txtMaxNosOfVersions.Text))
					{
						ShowWarning("Max number of versions is not a valid number");
						txtMaxNosOfVersions.Focus();
						return false;
					}
				}
				else if (val < 0)
				{
					ShowWarning("Max number of versions must be greater than or equals to 0 ");
					txtMaxNosOfVersions.Focus();
					return false;
				}
			}

			// save custom options
			try
			{
				XmlSerializer serial = new XmlSerializer(typeof(CustomOptionsV5));
				CustomOptionsV5 customOptions = (CustomOptionsV5)GetExportParams();
				// A password whose save box is unchecked is blanked before writing, so the file
				// keeps only the chosen passwords; the text boxes keep their text.
				if (!customOptions.SavePortalDBPassword)
				{
					customOptions.PortalDBPassword = string.Empty;
				}
				if (!customOptions.SaveCollabDBPassword)
				{
					customOptions.CollabDBPassword = string.Empty;
				}
				if (!customOptions.SavePublisherDBPassword)
				{
					customOptions.PublisherDBPassword = string.Empty;
				}
                // Passwords are encrypted after blanking, so LoadCustomOptions must decrypt them
                // on read.
                customOptions = (CustomOptionsV5)(customOptions.GetPasswordEncryptedCustomOptions());

				string filePath = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Branding.Branding.CompanyName), "AquaLogicOptions.xml");

				// The CompanyName folder may not exist yet on the first save.
				if (!Directory.Exists(Path.GetDirectoryName(filePath)))
				{
					Directory.CreateDirectory(Path.GetDirectoryName(filePath));
				}

				// FileMode.Create replaces any earlier file entirely.
				using (FileStream fs = new FileStream(filePath, FileMode.Create))
				{
					serial.Serialize(fs, customOptions);
					fs.Flush();
					fs.Close();
				}
			}
			catch (Exception ex)
			{
				// Save errors are only logged, and the method still returns true below.
				Log.WriteLine(this, "AquaLogic CustomOptions", ex);
			}

			return true;
		}


		/// <summary>
		/// Enables or disables the limit box and both its labels together with the checkbox.
		/// </summary>
		private void chkExportVersions_CheckedChanged(object sender, EventArgs e)
		{
			if (chkExportVersions.Checked)
			{
				txtMaxNosOfVersions.Enabled = true;
				lblMaxNosOfVersions.Enabled = true;
				lblMaxNosOfVersionsInfo.Enabled = true;
			}
			else
			{
				txtMaxNosOfVersions.Enabled = false;
				lblMaxNosOfVersionsInfo.Enabled = false;
				lblMaxNosOfVersions.Enabled = false;
			}
		}

		/// <summary>
		/// The links file type can only be chosen while links are exported as files.
		/// </summary>
		private void checkBoxURLsAsFiles_CheckedChanged(object sender, EventArgs e)
		{
			comboBoxURLsType.Enabled = checkBoxURLsAsFiles.Checked;
		}

		private void ShowWarning(string message)
		{
			// Used by IsValid to show a modal warning with a single OK button.
			MessageBoxManager.Instance.Show(this, message, "AquaLogic Exporter", MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		private void groupBox4_Enter(object sender, EventArgs e)
		{

		}

		private void chkUseAutoPause_CheckedChanged(object sender, EventArgs e)
		{
			CheckAndUnchecked();
		}

		/// <summary>
		/// Enables both time pickers, then disables them when auto-pause is off, so the result
		/// depends only on the checkbox state.
		/// </summary>
		private void CheckAndUnchecked()
		{
			this.pauseTimePicker.Enabled = true;
			this.ResumeTimePicker.Enabled = true;

			if (!this.chkUseAutoPause.Checked)
			{
				this.pauseTimePicker.Enabled = false;
				this.ResumeTimePicker.Enabled = false;
			}
		}
	}
}
