/*
 * A wizard page where the user picks which projects, directory items and database settings an
 * export covers, and which moves those choices between its controls and a CustomOptions object.
 * The constructor sets control defaults, then applies either a passed CustomOptions or the choices
 * last saved in an XML file under the local application data folder. GetExportParams reads the
 * controls into a new CustomOptions and also writes the auto-pause times to the shared Options
 * settings. IsValid checks the version limit, then saves the current choices back to that same
 * file for the next run.
 */
using System.IO;
using System.Windows.Forms;
using Talnelio.Common;
using Talnelio.Common.EcmExporterWizard;
using Talnelio.Common.MessageBoxes;

namespace Talnelio.Common.EcmAquaLogic
{
    public class WizardPanelCustomOptions : CustomOptionsWizardPanel
    {
        /// <summary>
        /// Protected rather than private, so a derived panel can reach the tab pages.
        /// </summary>
        protected TabControl tabControl1;
        private TabPage tabPageProjects;
        private TabPage tabPageKnowledge;
        private CheckBox chkExportKnowledgeDocuments;
        private CheckBox chkExportAnnouncements;
        private CheckBox chkExportProjects;
        private CheckBox chkExportTaskLists;
        private CheckBox chkExportDiscussions;
        private CheckBox chkExportCalendars;
        private CheckBox chkExportMyProjects;
        private CheckBox chkExportArchiveProjectsFolder;
        private CheckBox chkExportVersions;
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
        private GroupBox groupBox4;
        private CheckBox chkExportProjectDocuments;
        private CheckBox chkFolderAttachments;
        private Label lblFolderAttachments;
        private TabPage tabPageDatabase;
        private Label lblCollabDBPwd;
        private TextBox txtCollabDBPwd;
        private TextBox txtPublisherDBPwd;
        private Label lblPublisherDBPwd;
        private CheckBox chkSaveCollabPwd;
        private CheckBox chkSavePublisherPwd;
        private CheckBox chkGrantPermissionToPublisherTables;
        private CheckBox chkGrantPermissionToCollabTables;
        private LinkLabel linkLabelSelectedCollabTables;
        private LinkLabel linkLabelSelectedPubTables;
        private System.Windows.Forms.ToolTip toolTip1;
        private Label label1;
        private Label label2;

        /// <summary>
        /// Shown as the tooltip of the collaboration "selected" link once it is clicked; it lists
        /// the tables named next to the grant-permission checkbox.
        /// </summary>
        private const string collabTablesToolTip = "SELECT permission will be granted on following tables:" + "\r\n" + "\r\n" + " cscalitemsecurity" + "\r\n" +
                                                    " csprojects" + "\r\n" + " csfolders" + "\r\n" + " csprojectfolder" + "\r\n" + " csfiles" + "\r\n" +
                                                    " csfilehistory" + "\r\n" + " csschedules" + "\r\n" + " cscalendaritems" + "\r\n" + " cstasklisthistory" + "\r\n" +
                                                    " csforum" + "\r\n" + " csforummessage" + "\r\n" + " csprojectsecurity" + "\r\n" + " csfoldersecurity" + "\r\n" +
                                                    " csfilesecurity" + "\r\n" + " csforumsecurity" + "\r\n" + " csschedsecurity" + "\r\n" + " cscalitemsecurity" + "\r\n" +
                                                    " csrolemembership" + "\r\n" + " cstaskassignment" + "\r\n" + " csdiscussionmoderators" + "\r\n" +
                                                    " csannouncements" + "\r\n" + " csobjectreference " + "\r\n";
            /// <summary>
            /// Tooltip text for the publisher "selected" link, set by
            /// linkLabelSelectedPubTables_Click.
            /// </summary>
            private const string publisherTablesToolTip = "SELECT permission will be granted on the following table:" + "\r\n" + "\r\n" + " pcsdirectory " + "\r\n";
        private GroupBox groupBox5;
        private GroupBox groupBox6;
        private TabPage tabPage1;
        private GroupBox groupBox7;
        private Label label10;
        private Label label11;
        private System.Windows.Forms.DateTimePicker ResumeTimePicker;
        private Label label12;
        private System.Windows.Forms.DateTimePicker pauseTimePicker;
        private Label label13;
        private CheckBox chkUseAutoPause;
        /// <summary>
        /// Holds toolTip1, so Dispose releases it with the form.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Passing null makes the panel read the saved options file instead of taking values from a
        /// caller.
        /// </summary>
        public WizardPanelCustomOptions() : this(null)
        {
        }

        /// <summary>
        /// Order matters: InitializeComponent must build the controls before the defaults are set,
        /// and the defaults must come before any loaded or passed options overwrite them. If
        /// loading fails part way, the defaults stay in place.
        /// </summary>
        public WizardPanelCustomOptions(CustomOptions options)
        {
            InitializeComponent();

            // Set Default values

            chkExportKnowledgeDocuments.Checked = true;
            chkExportCalendars.Checked = true;
            chkExportDiscussions.Checked = true;
            chkExportProjects.Checked = true;
            chkExportTaskLists.Checked = true;
            chkExportAnnouncements.Checked = true;
            chkExportProjectDocuments.Checked = true;
            chkExportMyProjects.Checked = true;
            chkExportArchiveProjectsFolder.Checked = true;
            // The designer leaves this box unchecked, so setting it to true raises CheckedChanged,
            // which enables the max-versions text box and its labels.
            chkExportVersions.Checked = true;
            // "0" means all versions, as the label next to the box says.
            txtMaxNosOfVersions.Text = "0";
            // This leaves the box unchecked, as the designer built it, so no CheckedChanged is
            // raised and the link-type combo stays disabled.
            checkBoxURLsAsFiles.Checked = false;
            radioButtonAttachmentsFiles.Checked = true;
            chkFolderAttachments.Checked = true;
            checkBoxShortcutsAsLink.Checked = true;

            txtCollabDBPwd.Text = "";
            // Overrides the '*' mask set in InitializeComponent.
            txtCollabDBPwd.PasswordChar = '●';
            txtPublisherDBPwd.Text = "";
            txtPublisherDBPwd.PasswordChar = '●';
            chkSaveCollabPwd.Checked = false;
            chkSavePublisherPwd.Checked = false;
            chkGrantPermissionToPublisherTables.Checked = false;
            chkGrantPermissionToCollabTables.Checked = false;

            // A passed options object takes priority, and the saved file is then not read.
            if (options == null)
            {
                LoadCustomOptions();
            }
            else
            {
                SetExportParams(options);
            }
        }

        /// <summary>
        /// Restores the last saved choices, if any. The file is read twice: once as an XmlDocument
        /// to look up the ExecuteGrantQuery element, and once through the serializer to build a
        /// CustomOptions. Any exception is logged and swallowed, so the panel keeps whatever values
        /// it had when the failure happened.
        /// </summary>
        private void LoadCustomOptions()
        {
            try
            {
                CustomOptions opt = null;
                var xs = new System.Xml.Serialization.XmlSerializer(typeof(CustomOptions));
                var xmlDoc = new System.Xml.XmlDocument();
                // With no resolver, Load does not fetch external DTDs or entities named in the
                // file.
                xmlDoc.XmlResolver = null;

                // The path has the form <LocalApplicationData>\<CompanyName>\AquaLogicOptions.xml.
                // IsValid writes to the same path.
                var AppDataPath = System.IO.Path.Combine(System.IO.Path.Combine(
                    System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), Talnelio.Common.Branding.Branding.CompanyName), "AquaLogicOptions.xml");

                if (System.IO.File.Exists(AppDataPath))
                {
                    xmlDoc.Load(AppDataPath);

                    using (Stream fs = new FileStream(AppDataPath, FileMode.Open))
                    {
                        opt = (CustomOptions)xs.Deserialize(fs);
                        // The object returned here replaces the deserialized one, so later steps
                        // work on the password-processed copy.
                        opt = (CustomOptions)opt.GetPasswordDecryptedCustomOptions();

                        // set granted permission
                        var executeGrantQuery = xmlDoc.SelectSingleNode("CustomOptions/ExecuteGrantQuery");
                        // The comparison ignores case, so "TRUE" or "True" also switches on both
                        // grant flags. A missing element, or any other text, leaves the flags as
                        // they were deserialized.
                        if (executeGrantQuery != null && string.Compare(executeGrantQuery.InnerText, "true", true) == 0)
                        {
                            opt.GrantPermissionOnCollabTables = true;
                            opt.GrantPermissionOnPubliserTables = true;
                        }
                        fs.Flush();
                        fs.Close();
                    }

                }

                // The pause and resume times come from the shared Options settings, not from the
                // file, so they are applied even when no file exists.
                pauseTimePicker.Text = Options.OptionExporterOptionPause;
                ResumeTimePicker.Text = Options.OptionExporterOptionResume;
                chkUseAutoPause.Checked = Options.OptionExportOptionUseAutoPauseAndResume;
               
                // If there is no file, opt stays null and the checkboxes keep the constructor
                // defaults.
                if (opt != null)
                {
                    SetExportParams(opt);
                }

            }
            catch (System.Exception ex)
            {
                Log.WriteLine(this, "AquaLogic CustomOptions", ex);
            }
        }
       
    

        /// <summary>
        /// Standard designer disposal; the components container owns the tooltip.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds four tabs: Projects, Directory, Database and Actions. It wires the CheckedChanged
        /// and Click handlers below. The max-versions text box, its two labels and the link-type
        /// combo start disabled; the handlers enable them when their parent option is checked.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageProjects = new System.Windows.Forms.TabPage();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.chkExportProjectDocuments = new System.Windows.Forms.CheckBox();
            this.chkExportAnnouncements = new System.Windows.Forms.CheckBox();
            this.chkExportTaskLists = new System.Windows.Forms.CheckBox();
            this.chkExportDiscussions = new System.Windows.Forms.CheckBox();
            this.chkExportCalendars = new System.Windows.Forms.CheckBox();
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkExportProjects = new System.Windows.Forms.CheckBox();
            this.chkExportMyProjects = new System.Windows.Forms.CheckBox();
            this.chkExportArchiveProjectsFolder = new System.Windows.Forms.CheckBox();
            this.tabPageKnowledge = new System.Windows.Forms.TabPage();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.chkExportKnowledgeDocuments = new System.Windows.Forms.CheckBox();
            this.comboBoxURLsType = new System.Windows.Forms.ComboBox();
            this.checkBoxShortcutsAsLink = new System.Windows.Forms.CheckBox();
            this.checkBoxURLsAsFiles = new System.Windows.Forms.CheckBox();
            this.tabPageDatabase = new System.Windows.Forms.TabPage();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.lblCollabDBPwd = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtCollabDBPwd = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblPublisherDBPwd = new System.Windows.Forms.Label();
            this.linkLabelSelectedCollabTables = new System.Windows.Forms.LinkLabel();
            this.txtPublisherDBPwd = new System.Windows.Forms.TextBox();
            this.linkLabelSelectedPubTables = new System.Windows.Forms.LinkLabel();
            this.chkSaveCollabPwd = new System.Windows.Forms.CheckBox();
            this.chkGrantPermissionToCollabTables = new System.Windows.Forms.CheckBox();
            this.chkGrantPermissionToPublisherTables = new System.Windows.Forms.CheckBox();
            this.chkSavePublisherPwd = new System.Windows.Forms.CheckBox();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.ResumeTimePicker = new System.Windows.Forms.DateTimePicker();
            this.label12 = new System.Windows.Forms.Label();
            this.pauseTimePicker = new System.Windows.Forms.DateTimePicker();
            this.label13 = new System.Windows.Forms.Label();
            this.chkUseAutoPause = new System.Windows.Forms.CheckBox();
            this.tabControl1.SuspendLayout();
            this.tabPageProjects.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPageKnowledge.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.tabPageDatabase.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPageProjects);
            this.tabControl1.Controls.Add(this.tabPageKnowledge);
            this.tabControl1.Controls.Add(this.tabPageDatabase);
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Location = new System.Drawing.Point(3, 3);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(489, 245);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPageProjects
            // 
            this.tabPageProjects.Controls.Add(this.groupBox4);
            this.tabPageProjects.Controls.Add(this.groupBox3);
            this.tabPageProjects.Controls.Add(this.groupBox2);
            this.tabPageProjects.Controls.Add(this.groupBox1);
            this.tabPageProjects.Location = new System.Drawing.Point(4, 22);
            this.tabPageProjects.Name = "tabPageProjects";
            this.tabPageProjects.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageProjects.Size = new System.Drawing.Size(481, 219);
            this.tabPageProjects.TabIndex = 0;
            this.tabPageProjects.Text = "Projects";
            this.tabPageProjects.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.chkExportProjectDocuments);
            this.groupBox4.Controls.Add(this.chkExportAnnouncements);
            this.groupBox4.Controls.Add(this.chkExportTaskLists);
            this.groupBox4.Controls.Add(this.chkExportDiscussions);
            this.groupBox4.Controls.Add(this.chkExportCalendars);
            this.groupBox4.Location = new System.Drawing.Point(200, 6);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(276, 91);
            this.groupBox4.TabIndex = 1;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Projects Content";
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
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.lblFolderAttachments);
            this.groupBox3.Controls.Add(this.chkFolderAttachments);
            this.groupBox3.Controls.Add(this.radioButtonAttachmentsFiles);
            this.groupBox3.Controls.Add(this.radioButtonAttachmentsMetadata);
            this.groupBox3.Location = new System.Drawing.Point(6, 103);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(188, 106);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Attachments";
            // 
            // lblFolderAttachments
            // 
            this.lblFolderAttachments.AutoSize = true;
            this.lblFolderAttachments.Location = new System.Drawing.Point(30, 82);
            this.lblFolderAttachments.Name = "lblFolderAttachments";
            this.lblFolderAttachments.Size = new System.Drawing.Size(148, 13);
            this.lblFolderAttachments.TabIndex = 2;
            this.lblFolderAttachments.Text = "attachments (documents only)";
            // 
            // chkFolderAttachments
            // 
            this.chkFolderAttachments.AutoSize = true;
            this.chkFolderAttachments.Location = new System.Drawing.Point(12, 62);
            this.chkFolderAttachments.Name = "chkFolderAttachments";
            this.chkFolderAttachments.Size = new System.Drawing.Size(162, 17);
            this.chkFolderAttachments.TabIndex = 2;
            this.chkFolderAttachments.Text = "Export TaskList && Discussion";
            this.chkFolderAttachments.UseVisualStyleBackColor = true;
            // 
            // radioButtonAttachmentsFiles
            // 
            this.radioButtonAttachmentsFiles.AutoSize = true;
            this.radioButtonAttachmentsFiles.Location = new System.Drawing.Point(12, 39);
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
            this.radioButtonAttachmentsMetadata.Location = new System.Drawing.Point(12, 18);
            this.radioButtonAttachmentsMetadata.Name = "radioButtonAttachmentsMetadata";
            this.radioButtonAttachmentsMetadata.Size = new System.Drawing.Size(169, 17);
            this.radioButtonAttachmentsMetadata.TabIndex = 0;
            this.radioButtonAttachmentsMetadata.TabStop = true;
            this.radioButtonAttachmentsMetadata.Text = "Attachments\' IDs as a property";
            this.radioButtonAttachmentsMetadata.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.chkExportVersions);
            this.groupBox2.Controls.Add(this.lblMaxNosOfVersionsInfo);
            this.groupBox2.Controls.Add(this.lblMaxNosOfVersions);
            this.groupBox2.Controls.Add(this.txtMaxNosOfVersions);
            this.groupBox2.Location = new System.Drawing.Point(200, 103);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(276, 70);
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
            this.lblMaxNosOfVersionsInfo.TabIndex = 2;
            this.lblMaxNosOfVersionsInfo.Text = "\'0\' for All versions";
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
            this.txtMaxNosOfVersions.Location = new System.Drawing.Point(136, 39);
            this.txtMaxNosOfVersions.Name = "txtMaxNosOfVersions";
            this.txtMaxNosOfVersions.Size = new System.Drawing.Size(30, 20);
            this.txtMaxNosOfVersions.TabIndex = 2;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkExportProjects);
            this.groupBox1.Controls.Add(this.chkExportMyProjects);
            this.groupBox1.Controls.Add(this.chkExportArchiveProjectsFolder);
            this.groupBox1.Location = new System.Drawing.Point(6, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(188, 91);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Projects";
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
            // tabPageKnowledge
            // 
            this.tabPageKnowledge.Controls.Add(this.groupBox5);
            this.tabPageKnowledge.Location = new System.Drawing.Point(4, 22);
            this.tabPageKnowledge.Name = "tabPageKnowledge";
            this.tabPageKnowledge.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageKnowledge.Size = new System.Drawing.Size(481, 219);
            this.tabPageKnowledge.TabIndex = 1;
            this.tabPageKnowledge.Text = "Directory";
            this.tabPageKnowledge.UseVisualStyleBackColor = true;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.chkExportKnowledgeDocuments);
            this.groupBox5.Controls.Add(this.comboBoxURLsType);
            this.groupBox5.Controls.Add(this.checkBoxShortcutsAsLink);
            this.groupBox5.Controls.Add(this.checkBoxURLsAsFiles);
            this.groupBox5.Location = new System.Drawing.Point(3, -1);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(475, 100);
            this.groupBox5.TabIndex = 4;
            this.groupBox5.TabStop = false;
            // 
            // chkExportKnowledgeDocuments
            // 
            this.chkExportKnowledgeDocuments.AutoSize = true;
            this.chkExportKnowledgeDocuments.Location = new System.Drawing.Point(11, 19);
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
            this.comboBoxURLsType.Location = new System.Drawing.Point(180, 41);
            this.comboBoxURLsType.Name = "comboBoxURLsType";
            this.comboBoxURLsType.Size = new System.Drawing.Size(121, 21);
            this.comboBoxURLsType.TabIndex = 2;
            // 
            // checkBoxShortcutsAsLink
            // 
            this.checkBoxShortcutsAsLink.AutoSize = true;
            this.checkBoxShortcutsAsLink.Location = new System.Drawing.Point(11, 66);
            this.checkBoxShortcutsAsLink.Name = "checkBoxShortcutsAsLink";
            this.checkBoxShortcutsAsLink.Size = new System.Drawing.Size(146, 17);
            this.checkBoxShortcutsAsLink.TabIndex = 3;
            this.checkBoxShortcutsAsLink.Text = "Export Shortcuts as Links";
            this.checkBoxShortcutsAsLink.UseVisualStyleBackColor = true;
            // 
            // checkBoxURLsAsFiles
            // 
            this.checkBoxURLsAsFiles.AutoSize = true;
            this.checkBoxURLsAsFiles.Location = new System.Drawing.Point(11, 42);
            this.checkBoxURLsAsFiles.Name = "checkBoxURLsAsFiles";
            this.checkBoxURLsAsFiles.Size = new System.Drawing.Size(157, 17);
            this.checkBoxURLsAsFiles.TabIndex = 1;
            this.checkBoxURLsAsFiles.Text = "Export Links as files of type:";
            this.checkBoxURLsAsFiles.CheckedChanged += new System.EventHandler(this.checkBoxURLsAsFiles_CheckedChanged);
            // 
            // tabPageDatabase
            // 
            this.tabPageDatabase.Controls.Add(this.groupBox6);
            this.tabPageDatabase.Location = new System.Drawing.Point(4, 22);
            this.tabPageDatabase.Name = "tabPageDatabase";
            this.tabPageDatabase.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageDatabase.Size = new System.Drawing.Size(481, 219);
            this.tabPageDatabase.TabIndex = 2;
            this.tabPageDatabase.Text = "Database";
            this.tabPageDatabase.UseVisualStyleBackColor = true;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.lblCollabDBPwd);
            this.groupBox6.Controls.Add(this.label2);
            this.groupBox6.Controls.Add(this.txtCollabDBPwd);
            this.groupBox6.Controls.Add(this.label1);
            this.groupBox6.Controls.Add(this.lblPublisherDBPwd);
            this.groupBox6.Controls.Add(this.linkLabelSelectedCollabTables);
            this.groupBox6.Controls.Add(this.txtPublisherDBPwd);
            this.groupBox6.Controls.Add(this.linkLabelSelectedPubTables);
            this.groupBox6.Controls.Add(this.chkSaveCollabPwd);
            this.groupBox6.Controls.Add(this.chkGrantPermissionToCollabTables);
            this.groupBox6.Controls.Add(this.chkGrantPermissionToPublisherTables);
            this.groupBox6.Controls.Add(this.chkSavePublisherPwd);
            this.groupBox6.Location = new System.Drawing.Point(1, -1);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(478, 126);
            this.groupBox6.TabIndex = 12;
            this.groupBox6.TabStop = false;
            // 
            // lblCollabDBPwd
            // 
            this.lblCollabDBPwd.AutoSize = true;
            this.lblCollabDBPwd.Location = new System.Drawing.Point(3, 16);
            this.lblCollabDBPwd.Name = "lblCollabDBPwd";
            this.lblCollabDBPwd.Size = new System.Drawing.Size(166, 13);
            this.lblCollabDBPwd.TabIndex = 0;
            this.lblCollabDBPwd.Text = "Collaboration database password:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(167, 99);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(193, 13);
            this.label2.TabIndex = 11;
            this.label2.Text = "Publisher tables to Portal database user";
            // 
            // txtCollabDBPwd
            // 
            this.txtCollabDBPwd.Location = new System.Drawing.Point(170, 12);
            this.txtCollabDBPwd.Name = "txtCollabDBPwd";
            this.txtCollabDBPwd.PasswordChar = '*';
            this.txtCollabDBPwd.Size = new System.Drawing.Size(200, 20);
            this.txtCollabDBPwd.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(167, 42);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(211, 13);
            this.label1.TabIndex = 10;
            this.label1.Text = "Collaboration tables to Portal database user";
            // 
            // lblPublisherDBPwd
            // 
            this.lblPublisherDBPwd.AutoSize = true;
            this.lblPublisherDBPwd.Location = new System.Drawing.Point(3, 74);
            this.lblPublisherDBPwd.Name = "lblPublisherDBPwd";
            this.lblPublisherDBPwd.Size = new System.Drawing.Size(148, 13);
            this.lblPublisherDBPwd.TabIndex = 4;
            this.lblPublisherDBPwd.Text = "Publisher database password:";
            // 
            // linkLabelSelectedCollabTables
            // 
            this.linkLabelSelectedCollabTables.AutoSize = true;
            this.linkLabelSelectedCollabTables.Location = new System.Drawing.Point(122, 41);
            this.linkLabelSelectedCollabTables.Name = "linkLabelSelectedCollabTables";
            this.linkLabelSelectedCollabTables.Size = new System.Drawing.Size(47, 13);
            this.linkLabelSelectedCollabTables.TabIndex = 9;
            this.linkLabelSelectedCollabTables.TabStop = true;
            this.linkLabelSelectedCollabTables.Text = "selected";
            this.linkLabelSelectedCollabTables.Click += new System.EventHandler(this.linkLabelSelectedCollabTables_Click);
            // 
            // txtPublisherDBPwd
            // 
            this.txtPublisherDBPwd.Location = new System.Drawing.Point(170, 71);
            this.txtPublisherDBPwd.Name = "txtPublisherDBPwd";
            this.txtPublisherDBPwd.PasswordChar = '*';
            this.txtPublisherDBPwd.Size = new System.Drawing.Size(200, 20);
            this.txtPublisherDBPwd.TabIndex = 5;
            // 
            // linkLabelSelectedPubTables
            // 
            this.linkLabelSelectedPubTables.AutoSize = true;
            this.linkLabelSelectedPubTables.Location = new System.Drawing.Point(122, 98);
            this.linkLabelSelectedPubTables.Name = "linkLabelSelectedPubTables";
            this.linkLabelSelectedPubTables.Size = new System.Drawing.Size(47, 13);
            this.linkLabelSelectedPubTables.TabIndex = 8;
            this.linkLabelSelectedPubTables.TabStop = true;
            this.linkLabelSelectedPubTables.Text = "selected";
            this.linkLabelSelectedPubTables.Click += new System.EventHandler(this.linkLabelSelectedPubTables_Click);
            // 
            // chkSaveCollabPwd
            // 
            this.chkSaveCollabPwd.AutoSize = true;
            this.chkSaveCollabPwd.Location = new System.Drawing.Point(376, 15);
            this.chkSaveCollabPwd.Name = "chkSaveCollabPwd";
            this.chkSaveCollabPwd.Size = new System.Drawing.Size(99, 17);
            this.chkSaveCollabPwd.TabIndex = 2;
            this.chkSaveCollabPwd.Text = "Save password";
            this.chkSaveCollabPwd.UseVisualStyleBackColor = true;
            // 
            // chkGrantPermissionToCollabTables
            // 
            this.chkGrantPermissionToCollabTables.AutoSize = true;
            this.chkGrantPermissionToCollabTables.Location = new System.Drawing.Point(6, 40);
            this.chkGrantPermissionToCollabTables.Name = "chkGrantPermissionToCollabTables";
            this.chkGrantPermissionToCollabTables.Size = new System.Drawing.Size(119, 17);
            this.chkGrantPermissionToCollabTables.TabIndex = 3;
            this.chkGrantPermissionToCollabTables.Text = "Grant permission on";
            this.chkGrantPermissionToCollabTables.UseVisualStyleBackColor = true;
            // 
            // chkGrantPermissionToPublisherTables
            // 
            this.chkGrantPermissionToPublisherTables.AutoSize = true;
            this.chkGrantPermissionToPublisherTables.Location = new System.Drawing.Point(6, 97);
            this.chkGrantPermissionToPublisherTables.Name = "chkGrantPermissionToPublisherTables";
            this.chkGrantPermissionToPublisherTables.Size = new System.Drawing.Size(119, 17);
            this.chkGrantPermissionToPublisherTables.TabIndex = 7;
            this.chkGrantPermissionToPublisherTables.Text = "Grant permission on";
            this.chkGrantPermissionToPublisherTables.UseVisualStyleBackColor = true;
            // 
            // chkSavePublisherPwd
            // 
            this.chkSavePublisherPwd.AutoSize = true;
            this.chkSavePublisherPwd.Location = new System.Drawing.Point(376, 74);
            this.chkSavePublisherPwd.Name = "chkSavePublisherPwd";
            this.chkSavePublisherPwd.Size = new System.Drawing.Size(99, 17);
            this.chkSavePublisherPwd.TabIndex = 6;
            this.chkSavePublisherPwd.Text = "Save password";
            this.chkSavePublisherPwd.UseVisualStyleBackColor = true;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.groupBox7);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(481, 219);
            this.tabPage1.TabIndex = 3;
            this.tabPage1.Text = "Actions";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.label10);
            this.groupBox7.Controls.Add(this.label11);
            this.groupBox7.Controls.Add(this.ResumeTimePicker);
            this.groupBox7.Controls.Add(this.label12);
            this.groupBox7.Controls.Add(this.pauseTimePicker);
            this.groupBox7.Controls.Add(this.label13);
            this.groupBox7.Controls.Add(this.chkUseAutoPause);
            this.groupBox7.Location = new System.Drawing.Point(2, 0);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(473, 114);
            this.groupBox7.TabIndex = 10;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Auto Pause";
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
            // WizardPanelCustomOptions
            // 
            this.ClientSize = new System.Drawing.Size(494, 250);
            this.Controls.Add(this.tabControl1);
            this.Name = "WizardPanelCustomOptions";
            this.tabControl1.ResumeLayout(false);
            this.tabPageProjects.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPageKnowledge.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.tabPageDatabase.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.tabPage1.ResumeLayout(false);
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Builds a fresh CustomOptions from the current control state every time it is called. As
        /// a side effect it stores the auto-pause times and flag in the shared Options settings.
        /// </summary>
        public override object GetExportParams()
        {
            CustomOptions opts = new CustomOptions();
            opts.ExportKnowledgeDocuments = chkExportKnowledgeDocuments.Checked;
            opts.ExportProjects = chkExportProjects.Checked;
            opts.ExportTaskLists = chkExportTaskLists.Checked;
            opts.ExportCalendars = chkExportCalendars.Checked;
            opts.ExportDiscussions = chkExportDiscussions.Checked;
            opts.ExportProjectDocuments = chkExportProjectDocuments.Checked;
            opts.ExportAnnouncements = chkExportAnnouncements.Checked;
            opts.ExportMyProjects = chkExportMyProjects.Checked;
            opts.ExportArchiveProjectsFolder = chkExportArchiveProjectsFolder.Checked;
            opts.ExportVersions = chkExportVersions.Checked;
            opts.SaveCollabDBPassword = chkSaveCollabPwd.Checked;
            opts.CollabDBPassword = txtCollabDBPwd.Text;
            opts.SavePublisherDBPassword = chkSavePublisherPwd.Checked;
            opts.PublisherDBPassword = txtPublisherDBPwd.Text;
            opts.GrantPermissionOnPubliserTables = chkGrantPermissionToPublisherTables.Checked;
            opts.GrantPermissionOnCollabTables = chkGrantPermissionToCollabTables.Checked;
            // When versions are checked, text that does not parse leaves MaxNosOfVersions at the
            // CustomOptions default. For example, "5" gives 5, an empty box keeps the default, and
            // an unchecked versions box always gives 0.
            if (opts.ExportVersions)
            {
                int intMaxVersions;
                if (int.TryParse(txtMaxNosOfVersions.Text, out intMaxVersions))
                {
                    opts.MaxNosOfVersions = intMaxVersions;
                }
            }
            else
            {
                opts.MaxNosOfVersions = 0;
            }

            opts.ExportLinksAsFiles = checkBoxURLsAsFiles.Checked;

            // The two radio buttons share groupBox3, so at most one is checked. If neither is
            // checked, Files is used.
            if (radioButtonAttachmentsMetadata.Checked)
            {
                opts.Attachments = AttachmentsHandling.Metadata;
            }
            else
            {
                opts.Attachments = AttachmentsHandling.Files;
            }
            opts.ExportFolderAttachments = chkFolderAttachments.Checked;

            // The combo items "HTML" and "ASPX" must match LinksType member names exactly, because
            // Enum.Parse is case-sensitive here. With no selection, the CustomOptions default is
            // kept.
            if (comboBoxURLsType.SelectedItem != null)
            {
                opts.LinksAsFilesType = (LinksType)System.Enum.Parse(typeof(LinksType), comboBoxURLsType.SelectedItem as string);
            }
            opts.ExportShortcutsAsLink = checkBoxShortcutsAsLink.Checked;

            // The picker Text uses the "HH:mm" custom format, so the stored values look like
            // "17:00".
            Options.OptionExporterOptionPause = pauseTimePicker.Text;
            Options.OptionExporterOptionResume = ResumeTimePicker.Text;
            Options.OptionExportOptionUseAutoPauseAndResume = chkUseAutoPause.Checked;
            

            return opts;

        }

        /// <summary>
        /// Anything that is not a CustomOptions, including null, is ignored and leaves the controls
        /// unchanged.
        /// </summary>
        public override void SetExportParams(object options)
        {
            CustomOptions opts = options as CustomOptions;

            if (opts == null)
            {
                return;
            }

            chkExportTaskLists.Checked = opts.ExportTaskLists;
            chkExportCalendars.Checked = opts.ExportCalendars;
            chkExportDiscussions.Checked = opts.ExportDiscussions;
            chkExportProjects.Checked = opts.ExportProjects;
            chkExportKnowledgeDocuments.Checked = opts.ExportKnowledgeDocuments;
            chkExportAnnouncements.Checked = opts.ExportAnnouncements;
            chkExportProjectDocuments.Checked = opts.ExportProjectDocuments;
            txtCollabDBPwd.Text = opts.CollabDBPassword;
            txtPublisherDBPwd.Text = opts.PublisherDBPassword;
            chkSavePublisherPwd.Checked = opts.SavePublisherDBPassword;
            chkSaveCollabPwd.Checked = opts.SaveCollabDBPassword;
            chkGrantPermissionToCollabTables.Checked = opts.GrantPermissionOnCollabTables;
            chkGrantPermissionToPublisherTables.Checked = opts.GrantPermissionOnPubliserTables;
            chkExportMyProjects.Checked = opts.ExportMyProjects;
            chkExportArchiveProjectsFolder.Checked = opts.ExportArchiveProjectsFolder;
            // Assigning Checked raises CheckedChanged only when the value changes, which keeps the
            // max-versions controls enabled in step with this box.
            chkExportVersions.Checked = opts.ExportVersions;
            txtMaxNosOfVersions.Text = opts.MaxNosOfVersions.ToString();
            checkBoxURLsAsFiles.Checked = opts.ExportLinksAsFiles;
            // The enum name is turned into a string so that it matches one of the combo's string
            // items.
            comboBoxURLsType.SelectedItem = opts.LinksAsFilesType.ToString();
            // An Attachments value other than these two leaves both radio buttons as they were.
            switch (opts.Attachments)
            {
                case AttachmentsHandling.Metadata:
                    radioButtonAttachmentsMetadata.Checked = true;
                    break;
                case AttachmentsHandling.Files:
                    radioButtonAttachmentsFiles.Checked = true;
                    break;
            }
            chkFolderAttachments.Checked = opts.ExportFolderAttachments;
            checkBoxShortcutsAsLink.Checked = opts.ExportShortcutsAsLink;
            pauseTimePicker.Text = Options.OptionExporterOptionPause;
            ResumeTimePicker.Text = Options.OptionExporterOptionResume;
            chkUseAutoPause.Checked = Options.OptionExportOptionUseAutoPauseAndResume;
            // Called directly because setting chkUseAutoPause.Checked to its current value raises
            // no CheckedChanged, so the pickers' enabled state would not otherwise be refreshed.
            CheckAndUnchecked();
        }

        public override void Start()
        {
           
        }

        /// <summary>
        /// Validation only applies while versions are checked. An empty box passes, non-numeric
        /// text such as "abc" fails, and a negative number such as "-1" fails. Each failure shows a
        /// warning and moves focus to the box. After that it saves the options, and it returns true
        /// even if saving throws, because the error is only logged.
        /// </summary>
        public override bool IsValid()
        {
            if (chkExportVersions.Checked)
            {
                int intMaxVersions;
                if (!int.TryParse(txtMaxNosOfVersions.Text, out intMaxVersions))
                {
                    if (!string.IsNullOrEmpty(txtMaxNosOfVersions.Text))
                    {
                        ShowWarning("Max number of versions is not a valid number");
                        this.txtMaxNosOfVersions.Focus();
                        return false;
                    }
                }
                else
                {
                    if (intMaxVersions < 0)
                    {
                        ShowWarning("Max number of versions must be greater than or equals to 0 ");
                        this.txtMaxNosOfVersions.Focus();
                        return false;
                    }
                }
            }

            // save the custom options in AppData
            try
            {
                // Runs on every successful validation, so the file always holds the choices from
                // the last time the user moved past this page.
                var xs = new 
                    System.Xml.Serialization.XmlSerializer(typeof(CustomOptions));
                // GetExportParams is called here, so validating also updates the shared auto-pause
                // settings.
                CustomOptions opts = (CustomOptions)this.GetExportParams();

                // Passwords are blanked before encryption unless their save box is checked, so an
                // unsaved password never reaches the file.
                if (!opts.SaveCollabDBPassword)
                    opts.CollabDBPassword = string.Empty;

                if (!opts.SavePublisherDBPassword)
                    opts.PublisherDBPassword = string.Empty;

                // encrypt passwords
                opts = (CustomOptions)opts.GetPasswordEncryptedCustomOptions();

                var AppDataPath = System.IO.Path.Combine(System.IO.Path.Combine(
                    System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), Talnelio.Common.Branding.Branding.CompanyName), "AquaLogicOptions.xml");

                // The company folder may not exist on first use, and a FileStream on a missing
                // directory throws.
                if (!System.IO.Directory.Exists(Path.GetDirectoryName(AppDataPath)))
                    System.IO.Directory.CreateDirectory(Path.GetDirectoryName(AppDataPath));


                // FileMode.Create truncates an existing file, so the new XML fully replaces the
                // old contents.
                using (Stream fs = new FileStream(AppDataPath, FileMode.Create))
                {
                    xs.Serialize(fs, opts);
                    fs.Flush();
                    fs.Close();
                }
            }
            catch (System.Exception ex)
            {
                Log.WriteLine(this, "AquaLogic CustomOptions", ex);
            }
            return true;
        }

        /// <summary>
        /// Keeps the max-versions text box and its labels enabled only while versions are exported.
        /// </summary>
        private void chkExportVersions_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.chkExportVersions.Checked)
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
        /// The link-type combo is usable only while links are exported as files.
        /// </summary>
        private void checkBoxURLsAsFiles_CheckedChanged(object sender, System.EventArgs e)
        {
            comboBoxURLsType.Enabled = checkBoxURLsAsFiles.Checked;

        }

        /// <summary>
        /// Every validation warning goes through MessageBoxManager with this panel as the owner
        /// window.
        /// </summary>
        private void ShowWarning(string message)
        {
            MessageBoxManager.Instance.Show(this, message,
                "AquaLogic Exporter", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// Sets the tooltip on click, so the table list appears when the pointer rests on the link
        /// afterwards.
        /// </summary>
        private void linkLabelSelectedPubTables_Click(object sender, System.EventArgs e)
        {
            toolTip1.SetToolTip(this.linkLabelSelectedPubTables, publisherTablesToolTip);
        }

        private void linkLabelSelectedCollabTables_Click(object sender, System.EventArgs e)
        {
            toolTip1.SetToolTip(this.linkLabelSelectedCollabTables, collabTablesToolTip);
        }

        private void chkUseAutoPause_CheckedChanged(object sender, System.EventArgs e)
        {
            CheckAndUnchecked();
        }

        /// <summary>
        /// Enables both time pickers, then disables them again when auto-pause is off. The result
        /// is that their enabled state always follows chkUseAutoPause.
        /// </summary>
        private void CheckAndUnchecked()
        {
            this.pauseTimePicker.Enabled = true;
            this.ResumeTimePicker.Enabled = true;
            if (!chkUseAutoPause.Checked)
            {
                this.pauseTimePicker.Enabled = false;
                this.ResumeTimePicker.Enabled = false;
            }

        }

    }



}
