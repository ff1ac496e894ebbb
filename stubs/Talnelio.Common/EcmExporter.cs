// Stand-in for the Talnelio exporter host's SDK (Talnelio.Common.EcmExporter): the exported content model and the exporter contracts.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml;
using Talnelio.Common.EcmExporterWizard;
using Talnelio.Common.ExecutionReport;

namespace Talnelio.Common.EcmExporter
{
    public delegate void PauseAndResumeDelegate();

    /// <summary>
    /// Lets a long export wait while the host has paused it; the host hands in its events with SetMRE.
    /// </summary>
    public class PauseAndResume
    {
        private readonly List<ManualResetEvent> _events = new List<ManualResetEvent> { new ManualResetEvent(true) };

        public void SetMRE(ManualResetEvent mre)
        {
            lock (_events) _events.Add(mre);
        }

        public void PauseAll()
        {
            lock (_events) foreach (ManualResetEvent e in _events) e.Reset();
        }

        public void ResumeAll()
        {
            lock (_events) foreach (ManualResetEvent e in _events) e.Set();
        }

        public void WaitOne()
        {
            ManualResetEvent[] events;
            lock (_events) events = _events.ToArray();
            foreach (ManualResetEvent e in events) e.WaitOne();
        }
    }

    public class ProgressStatusIndicator
    {
        public bool PausedSignaled { get; private set; }
        public bool StopSignaled { get; private set; }

        public void SignalPause() { PausedSignaled = true; }
        public void SignalResume() { PausedSignaled = false; }
        public void SignalStop() { StopSignaled = true; }
    }

    /// <summary>
    /// What the host calls on an exporter.
    /// </summary>
    public interface IEcmXmlStoreExporter
    {
        string Name { get; }
        object CustomOptions { get; set; }
        CustomOptionsWizardPanel[] GetCustomOptionsPanels(object options);
        bool Connect(string connection, string username, string password, bool runAsCommandLine);
        bool TestConnection(out string errorMessage);
        bool IsConnected { get; }
        void Close();
        Folder[] GetRootFolders();
        Folder[] GetSubFolders(Folder parent);
        AccessControlList GetFolderACL(Folder folder);
        Item[] GetFolderItems(Folder parent, PropertyValuePair[] filters, bool useORcondtion, int numberOfItems);
        AccessControlList GetItemACL(Item item);
        bool DownloadItem(Folder parent, Item item, string destinationPath, string filename, out string errorMessage);
        bool DownloadAttachments(Item item, string destinationBasePath, string destinationFolder, bool useRealNames);
        IExecutionReport ExecutionReport { get; }
        void SetMRE(ManualResetEvent mre);
    }

    public interface ICustomOptions
    {
        string GetPasswordFreeCustomOptions();
        object GetPasswordEncryptedCustomOptions();
        object GetPasswordDecryptedCustomOptions();
    }

    /// <summary>
    /// Reads an exporter's options from the options XML of a command line run.
    /// </summary>
    public interface ICustomOptionsParser
    {
        object GetCustomOptions(XmlNode node);
    }

    public enum PropertyType
    {
        String, Text, ContentText, Number, Integer, UnsignedLong, Decimal, FileSize, Boolean, BooleanLabel,
        Date, DateTime, User, MultipleUsers, MultipleChoice, Classification, Link, Url, Path, Recurrence
    }

    public class Property
    {
        public Property(string id, string title, PropertyType type, params object[] choices) : this(id, title, type, false, choices) { }

        public Property(string id, string title, PropertyType type, bool required, params object[] choices)
        {
            Id = id;
            Title = title;
            PropertyType = type;
        }

        public string Id { get; private set; }
        public string Title { get; private set; }
        public PropertyType PropertyType { get; private set; }
        /// <summary>Only the choices may be set.</summary>
        public bool Restricted { get; set; }
    }

    public class PropertySet
    {
        public PropertySet(string id, string description, bool isFolder = false)
        {
            Id = id;
            Properties = new List<Property>();
        }

        public string Id { get; private set; }
        public List<Property> Properties { get; private set; }
        public Property DisplayNameProperty { get; set; }

        public void AddProperty(Property property)
        {
            if (!Contains(property)) Properties.Add(property);
        }

        public bool Contains(Property property)
        {
            return Properties.Contains(property);
        }
    }

    public class PropertyValuePair
    {
        public PropertyValuePair(Property property, object value)
        {
            Property = property;
            Value = value;
        }

        public Property Property { get; private set; }
        public object Value { get; private set; }
    }

    public class Attachment
    {
        public Attachment(string title, string physicalPath, string id)
        {
            Title = title;
            PhysicalPath = physicalPath;
            Id = id;
        }

        public string Title { get; private set; }
        public string PhysicalPath { get; set; }
        public string Id { get; private set; }
    }

    /// <summary>
    /// An exported object; it adds itself to its parent folder's children.
    /// </summary>
    public class Item
    {
        public Item(Folder parent, string name, string href, PropertySet propertySet)
        {
            Parent = parent;
            Name = name;
            Href = href;
            PropertySet = propertySet;
            PropertyValues = new List<PropertyValuePair>();
            Attachments = new List<Attachment>();
            if (parent == null) return;
            if (this is Folder) parent.ChildFolders.Add((Folder)this);
            else parent.ChildItems.Add(this);
        }

        public Folder Parent { get; private set; }
        public string Name { get; private set; }
        public string Href { get; private set; }
        public PropertySet PropertySet { get; private set; }
        public List<PropertyValuePair> PropertyValues { get; private set; }
        public List<Attachment> Attachments { get; private set; }
        public bool InheritSecurity { get; set; }

        public string Path
        {
            get { return Parent == null ? Name : Parent.Path + "/" + Name; }
        }

        /// <summary>
        /// The value of the property, or null.
        /// </summary>
        public object GetPropertyValue(Property property)
        {
            PropertyValuePair pair = PropertyValues.Find(p => p.Property == property);
            return pair == null ? null : pair.Value;
        }

        public void AddPropertyValue(Property property, object value)
        {
            PropertyValues.RemoveAll(p => p.Property == property);
            PropertyValues.Add(new PropertyValuePair(property, value));
        }
    }

    public class Folder : Item
    {
        public Folder(Folder parent, string name, string href, PropertySet propertySet, AccessControlList acl = null)
            : base(parent, name, href, propertySet)
        {
        }

        public List<Folder> ChildFolders { get; } = new List<Folder>();
        public List<Item> ChildItems { get; } = new List<Item>();
        /// <summary>Only the folder itself has been read, not all its properties.</summary>
        public bool IsLite { get; set; }
        /// <summary>Set by the host once the folder has been exported.</summary>
        public bool Exported { get; set; }

        public bool HasChildFolders
        {
            get { return ChildFolders.Count > 0; }
        }

        public Folder GetSubfolderByHref(string href)
        {
            return ChildFolders.Find(f => f.Href == href);
        }

        /// <summary>
        /// The name if no child has it, else the format filled with the first free number from 1.
        /// </summary>
        public string GetUnusedName(string name, string format = null, bool isFolder = false)
        {
            string result = name;
            for (int i = 1; IsNameUsed(result); i++)
            {
                result = string.Format(format ?? name + " {0}", i);
            }
            return result;
        }

        private bool IsNameUsed(string name)
        {
            Predicate<Item> same = i => string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase);
            return ChildFolders.Exists(same) || ChildItems.Exists(same);
        }
    }

    public enum DocumentType { Normal, EDocument }

    public class DataItem : Item
    {
        public DataItem(Folder parent, string name, string href, PropertySet propertySet, string uniqueId, string parentUniqueId, AccessControlList acl = null, bool isLite = false)
            : base(parent, name, href, propertySet)
        {
        }
    }

    public class Document : Item
    {
        public Document(Folder parent, string name, string href, PropertySet propertySet, string mimeType, string version,
            string versionComments = "", bool checkedOut = false, bool isLink = false, DocumentType documentType = DocumentType.Normal)
            : base(parent, name, href, propertySet)
        {
            Version = version;
            VersionComments = versionComments;
        }

        public string Version { get; private set; }
        public string VersionComments { get; set; }
        public long Size { get; set; }
    }

    public class SecurityEntity
    {
        protected SecurityEntity(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; private set; }
        public string Name { get; private set; }
    }

    public class User : SecurityEntity
    {
        public User(string id, string loginName, string fullName, string email) : base(id, loginName)
        {
            FullName = fullName;
        }

        public string FullName { get; private set; }
    }

    public class Group : SecurityEntity
    {
        public Group(string id, string name, string description) : base(id, name)
        {
            Members = new List<SecurityEntity>();
        }

        public List<SecurityEntity> Members { get; private set; }

        public void AddUser(User user) { Members.Add(user); }
        public void AddGroup(Group group) { Members.Add(group); }
    }

    public class Permission
    {
        public Permission(string id, string name, string description, ulong mask)
        {
            Id = id;
            Name = name;
            Mask = mask;
        }

        public string Id { get; private set; }
        public string Name { get; private set; }
        public ulong Mask { get; private set; }
    }

    public class Role
    {
        public Role(string id, string name, string description, Permission[] permissions)
        {
            Id = id;
            Name = name;
            Permissions = permissions;
        }

        public string Id { get; private set; }
        public string Name { get; private set; }
        public Permission[] Permissions { get; private set; }
    }

    public class AccessControlEntry
    {
        public AccessControlEntry(ulong mask, SecurityEntity entity)
        {
            Mask = mask;
            Entity = entity;
        }

        public ulong Mask { get; private set; }
        public SecurityEntity Entity { get; private set; }
    }

    public class AccessControlList
    {
        public List<AccessControlEntry> Entries { get; } = new List<AccessControlEntry>();

        public void AddEntry(AccessControlEntry entry)
        {
            Entries.Add(entry);
        }
    }

    public class EcmView
    {
    }

    public interface IAnalysisReport
    {
        int FolderCount { get; }
        int DataItemCount { get; }
        int ItemCountWithVersion { get; }
        int ItemCountWithoutVersion { get; }
        long SizeWithVersion { get; }
        long SizeWithOutVersion { get; }
    }

    public class AnalysisReport : IAnalysisReport
    {
        public int FolderCount { get; set; }
        public int DataItemCount { get; set; }
        public int ItemCountWithVersion { get; set; }
        public int ItemCountWithoutVersion { get; set; }
        public long SizeWithVersion { get; set; }
        public long SizeWithOutVersion { get; set; }

        /// <summary>
        /// A new report with the counts of a and b added.
        /// </summary>
        public static AnalysisReport operator +(AnalysisReport a, IAnalysisReport b)
        {
            return new AnalysisReport
            {
                FolderCount = a.FolderCount + b.FolderCount,
                DataItemCount = a.DataItemCount + b.DataItemCount,
                ItemCountWithVersion = a.ItemCountWithVersion + b.ItemCountWithVersion,
                ItemCountWithoutVersion = a.ItemCountWithoutVersion + b.ItemCountWithoutVersion,
                SizeWithVersion = a.SizeWithVersion + b.SizeWithVersion,
                SizeWithOutVersion = a.SizeWithOutVersion + b.SizeWithOutVersion
            };
        }
    }

    public class EcmExecutionReport : IExecutionReport
    {
        public List<ExecutionReportEntry> Entries { get; } = new List<ExecutionReportEntry>();

        public void AddEntry(ExecutionReportEntryType type, string message, params object[] args)
        {
            lock (Entries) Entries.Add(new ExecutionReportEntry(type, Log.Format(message, args)));
        }
    }
}
