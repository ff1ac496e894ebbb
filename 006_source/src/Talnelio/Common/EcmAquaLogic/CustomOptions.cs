/*
 * Holds the exporter's option settings as plain flags, an int limit, two enums and two stored
 * database passwords, and produces copies of itself with the passwords removed or transformed.
 * Each of the three password methods serializes the whole object with Utils.SerializeToXml, loads
 * the text into an XmlDocument, and edits the PortalDBPassword, CollabDBPassword and
 * PublisherDBPassword elements under the CustomOptions root through an XPathNavigator.
 * GetPasswordFreeCustomOptions returns the edited XML text; the encrypt and decrypt methods
 * deserialize the edited XML into a new CustomOptions, so the instance they are called on keeps
 * its values.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using Talnelio.Common.EcmExporter;

namespace Talnelio.Common.EcmAquaLogic
{
    /// <summary>
    /// Settings based on Options Form
    /// PRO-12
    /// </summary>
    [Serializable]
    public class CustomOptions : ICustomOptions
    {
        #region Knowledge Exchange options
        /// <summary>
        /// Every option field starts at its type's default (false, 0, null or the enum's zero
        /// value) until set, and no setter in the class checks or reacts to a value.
        /// </summary>
        private bool _exportKnowledgeDocuments;
        public bool ExportKnowledgeDocuments { get { return _exportKnowledgeDocuments; } set { _exportKnowledgeDocuments = value; } }
        #endregion

        #region Surveys and Calendars options
        private bool _exportCalendars;
        public bool ExportCalendars { get { return _exportCalendars; } set { _exportCalendars = value; } }
        #endregion

        #region Discussions options
        private bool _exportDiscussions;
        public bool ExportDiscussions { get { return _exportDiscussions; } set { _exportDiscussions = value; } }
        #endregion

        #region Tasks options
        private bool _exportTaskLists;
        public bool ExportTaskLists { get { return _exportTaskLists; } set { _exportTaskLists = value; } }
        #endregion

        #region Projects options

        #region ExportProjects
        private bool _exportProjects;
        public bool ExportProjects { get { return _exportProjects; } set { _exportProjects = value; } }

        #endregion

        #region _exportProjectDocuments
        private bool _exportProjectDocuments;
        public bool ExportProjectDocuments { get { return _exportProjectDocuments; } set { _exportProjectDocuments = value; } }

        #endregion

        #region _exportAnnouncements
        private bool _exportAnnouncements;
        public bool ExportAnnouncements { get { return _exportAnnouncements; } set { _exportAnnouncements = value; } }
        #endregion

        #region ExportMyProjects
        
        private bool _exportMyProjects;
        public bool ExportMyProjects { get { return _exportMyProjects; } set { _exportMyProjects = value; } }
        #endregion

        #endregion

        #region Versioning options

        #region _exportVersions
        private bool _exportVersions;
        public bool ExportVersions { get { return _exportVersions; } set { _exportVersions = value; } }
        #endregion

        #region _maxNosOfVersions

        /// <summary>
        /// Stored as given with no bounds check, so a negative value is kept.
        /// </summary>
        private int _maxNosOfVersions;
        public int MaxNosOfVersions
        {
            get { return _maxNosOfVersions; }
            set { _maxNosOfVersions = value; }
        }

        #endregion

        #endregion

        #region LinksAsFiles options
        private bool _exportLinksAsFiles;
        public bool ExportLinksAsFiles { get { return _exportLinksAsFiles; } set { _exportLinksAsFiles = value; } }
        #endregion

        #region _linksAsFilesType
        private LinksType _linksAsFilesType;
        public LinksType LinksAsFilesType { get { return _linksAsFilesType; } set { _linksAsFilesType = value; } }
        #endregion

        #region _attachments
        private AttachmentsHandling _attachments;
        public AttachmentsHandling Attachments { get { return _attachments; } set { _attachments = value; } }
        #endregion

        #region _exportFolderAttachments
       
        private bool _exportFolderAttachments = false;
        public bool ExportFolderAttachments { get { return _exportFolderAttachments; } set { _exportFolderAttachments = value; } }
        #endregion

        #region _exportarchiveProjectsFolder
        private bool _exportarchiveProjectsFolder = false;
        public bool ExportArchiveProjectsFolder { get { return _exportarchiveProjectsFolder; } set { _exportarchiveProjectsFolder = value; } }
        #endregion

        #region _exportShortcutsAsLink
        private bool _exportShortcutsAsLink;
        public bool ExportShortcutsAsLink { get { return _exportShortcutsAsLink; } set { _exportShortcutsAsLink = value; } }
        #endregion

        #region _notWarnOnPublisherDBAccessErr
        private bool _notWarnOnPublisherDBAccessErr;
        public bool NotWarnOnPublisherDBAccessErr { get { return _notWarnOnPublisherDBAccessErr; } set { _notWarnOnPublisherDBAccessErr = value; } }
        #endregion

        #region _notWarnOnCollabDBAccessErr
        private bool _notWarnOnCollabDBAccessErr;
        public bool NotWarnOnCollabDBAccessErr { get { return _notWarnOnCollabDBAccessErr; } set { _notWarnOnCollabDBAccessErr = value; } }
        #endregion

        #region _notWarnOnPortalDBAccessErr
        private bool _notWarnOnPortalDBAccessErr;
        public bool NotWarnOnPortalDBAccessErr { get { return _notWarnOnPortalDBAccessErr; } set { _notWarnOnPortalDBAccessErr = value; } }
        #endregion

        #region SaveCollabDBPassword
        /// <summary>
        /// The save flag and the password are separate fields; nothing here clears CollabDBPassword
        /// when SaveCollabDBPassword is false, so the value stays in the object regardless of the
        /// flag.
        /// </summary>
        private bool _saveCollabDBPassword;
        public bool SaveCollabDBPassword { get { return _saveCollabDBPassword; } set { _saveCollabDBPassword = value; } }


        /// <summary>
        /// The Get...CustomOptions methods below are the only code here that removes, encrypts or
        /// decrypts this value, and they act on a serialized copy.
        /// </summary>
        private string _collabDBPassword;
        public string CollabDBPassword { get { return _collabDBPassword; } set { _collabDBPassword = value; } }
        #endregion

        #region SavePublisherDBPassword
        private bool _savePublisherDBPassword;
        public bool SavePublisherDBPassword { get { return _savePublisherDBPassword; } set { _savePublisherDBPassword = value; } }


        private string _publisherDBPassword;
        public string PublisherDBPassword { get { return _publisherDBPassword; } set { _publisherDBPassword = value; } }
        #endregion

        #region GrantPermissionOnPublisherTables
        private bool _grantPermissionOnPubliserTables;
        public bool GrantPermissionOnPubliserTables { get { return _grantPermissionOnPubliserTables; } set { _grantPermissionOnPubliserTables = value; } }
        #endregion

        #region GrantPermissionOnCollabTables
        private bool _grantPermissionOnCollabTables;
        public bool GrantPermissionOnCollabTables { get { return _grantPermissionOnCollabTables; } set { _grantPermissionOnCollabTables = value; } }
        #endregion

        #region IsCommandMode
        
        /// <summary>
        /// Auto-property, unlike the other options, so it has no named backing field; it defaults
        /// to false.
        /// </summary>
        public bool IsCommandMode { get; set; }

        #endregion

        /// <summary>
        /// Returns the XML with the three password elements deleted; for an object holding
        /// CollabDBPassword "x" the result lacks the CollabDBPassword element but keeps
        /// SaveCollabDBPassword.
        /// </summary>
        public string GetPasswordFreeCustomOptions()
        {
            string xmlstr = Utils.SerializeToXml(this);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xmlstr);
            XPathNavigator nav = doc.CreateNavigator();
            List<XPathNavigator> targetList = new List<XPathNavigator>();
            if (nav != null)
            {
                // SelectSingleNode returns null for an element absent from the XML; those nulls
                // stay in the list and are skipped below.
                targetList.Add(nav.SelectSingleNode("CustomOptions/PortalDBPassword"));
                targetList.Add(nav.SelectSingleNode("CustomOptions/CollabDBPassword"));
                targetList.Add(nav.SelectSingleNode("CustomOptions/PublisherDBPassword"));
            }
            else
            {
                return xmlstr;
            }
            // Nodes are collected first and deleted afterwards, so each DeleteSelf acts on a node
            // already found.
            foreach (XPathNavigator target in targetList)
            {
                if (target != null)
                {
                    target.DeleteSelf();
                }
            }
            // InnerXml drops the root element itself, so the result is a fragment of sibling
            // elements rather than a single CustomOptions element.
            return nav.SelectSingleNode("CustomOptions").InnerXml;
        }

        /// <summary>
        /// PRO-199
        /// function to encrypt user passwords
        /// </summary>
        /// <returns></returns>
        public object GetPasswordEncryptedCustomOptions()
        {
            // Serializing first means the encryption is applied to a copy; this object's password
            // fields keep their current values.
            string xmlstr = Utils.SerializeToXml(this);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xmlstr);
            XPathNavigator nav = doc.CreateNavigator();
            List<XPathNavigator> targetList = new List<XPathNavigator>();
            if (nav != null)
            {
                targetList.Add(nav.SelectSingleNode("CustomOptions/PortalDBPassword"));
                targetList.Add(nav.SelectSingleNode("CustomOptions/CollabDBPassword"));
                targetList.Add(nav.SelectSingleNode("CustomOptions/PublisherDBPassword"));
            }
            else
            {
                return this;
            }

            foreach (XPathNavigator target in targetList)
            {
                // Null or empty values are skipped, so an unset password stays empty rather than
                // becoming the encryption of an empty string.
                if (target != null && !string.IsNullOrEmpty(target.Value))
                {
                    target.SetValue(Utils.EncryptString(target.Value));
                }
            }
            // OuterXml keeps the CustomOptions root, so the whole element is read back into a new
            // instance; callers receive it as object and must cast it.
            return Utils.DeserializeFromXml(nav.SelectSingleNode("CustomOptions").OuterXml, typeof(CustomOptions));
        }

        /// <summary>
        /// PRO-199
        /// function to decrypt user passwords
        /// </summary>
        /// <returns></returns>
        public object GetPasswordDecryptedCustomOptions()
        {
            // Mirror of GetPasswordEncryptedCustomOptions that passes the same three elements
            // through Utils.DecryptString instead.
            string xmlstr = Utils.SerializeToXml(this);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xmlstr);
            XPathNavigator nav = doc.CreateNavigator();
            List<XPathNavigator> targetList = new List<XPathNavigator>();
            if (nav != null)
            {
                targetList.Add(nav.SelectSingleNode("CustomOptions/PortalDBPassword"));
                targetList.Add(nav.SelectSingleNode("CustomOptions/CollabDBPassword"));
                targetList.Add(nav.SelectSingleNode("CustomOptions/PublisherDBPassword"));
            }
            else
            {
                return this;
            }

            foreach (XPathNavigator target in targetList)
            {
                // Empty or missing elements are skipped, so an object whose passwords were never
                // set passes through unchanged.
                if (target != null && !string.IsNullOrEmpty(target.Value))
                {
                    target.SetValue(Utils.DecryptString(target.Value));
                }
            }
            // Returns a new CustomOptions built from the decrypted XML; the calling instance still
            // holds its original text.
            return Utils.DeserializeFromXml(nav.SelectSingleNode("CustomOptions").OuterXml, typeof(CustomOptions));
        }
    }
}
