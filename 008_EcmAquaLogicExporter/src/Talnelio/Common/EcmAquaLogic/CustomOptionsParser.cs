/*
 * Builds a CustomOptions object from one XML configuration node. Each setting is looked up first
 * as an attribute and then as a child element of the same name, and falls back to a default given
 * for that setting. GetCustomOptions is the only public entry point; it hands every setting to one
 * of five typed readers (string, int, bool and two enums), and all of them follow the same
 * attribute-then-element order. No state is kept between calls, so each call yields a new object.
 */
using System;
using System.Xml;
using Talnelio.Common.EcmExporter;

namespace Talnelio.Common.EcmAquaLogic
{
    public class CustomOptionsParser : ICustomOptionsParser
    {
        public object GetCustomOptions(XmlNode node)
        {
            // IsCommandMode is set to true whatever the XML holds. With the defaults, a node with
            // no settings turns on every export switch except ExportShortcutsAsLink, and leaves
            // the password-saving and permission-granting switches off.
            return new CustomOptions
            {
                IsCommandMode = true,
                CollabDBPassword = GetStringValue(node, "CollabDBPassword", string.Empty),
                SaveCollabDBPassword = GetBoolValue(node, "SaveCollabDBPassword", false),

                PublisherDBPassword = GetStringValue(node, "PublisherDBPassword", string.Empty),
                SavePublisherDBPassword = GetBoolValue(node, "SavePublisherDBPassword", false),

                GrantPermissionOnCollabTables = GetBoolValue(node, "GrantPermissionOnCollabTables", false),
                GrantPermissionOnPubliserTables = GetBoolValue(node, "GrantPermissionOnPubliserTables", false),

                ExportProjects = GetBoolValue(node, "ExportProjects", true),
                ExportMyProjects = GetBoolValue(node, "ExportMyProjects", true),
                ExportArchiveProjectsFolder = GetBoolValue(node, "ExportArchiveProjectsFolder", true),

                ExportCalendars = GetBoolValue(node, "ExportCalendars", true),
                ExportDiscussions = GetBoolValue(node, "ExportDiscussions", true),
                ExportTaskLists = GetBoolValue(node, "ExportTaskLists", true),
                ExportProjectDocuments = GetBoolValue(node, "ExportProjectDocuments", true),
                ExportAnnouncements = GetBoolValue(node, "ExportAnnouncements", true),

                ExportVersions = GetBoolValue(node, "ExportVersions", true),
                MaxNosOfVersions = GetIntValue(node, "MaxNosOfVersions", 0),

                Attachments = GetAttachmentTypeValue(node, "Attachments", AttachmentsHandling.Files),
                ExportFolderAttachments = GetBoolValue(node, "ExportFolderAttachments", true),
                
                ExportKnowledgeDocuments = GetBoolValue(node, "ExportKnowledgeDocuments", true),
                ExportLinksAsFiles = GetBoolValue(node, "ExportLinksAsFiles", true),
                LinksAsFilesType = GetLinksTypeValue(node, "LinksAsFilesType", LinksType.HTML),
                ExportShortcutsAsLink = GetBoolValue(node, "ExportShortcutsAsLink", false)
            };
        }

        /// <summary>
        /// Unlike the typed readers, an attribute that exists is returned even when it is empty.
        /// CollabDBPassword="" therefore yields an empty string and never reaches a child element
        /// of the same name.
        /// </summary>
        private static string GetStringValue(XmlNode node, string name, string defaultVal)
        {
            var attr = node.Attributes[name];
            if (attr != null)
            {
                return attr.Value;
            }

            // SelectSingleNode treats name as an XPath relative to node, so it matches the first
            // child element with that name. InnerText joins the text of all its descendants.
            var nnode = node.SelectSingleNode(name);
            if (nnode != null)
            {
                return nnode.InnerText;
            }

            return defaultVal;
        }

        private static int GetIntValue(XmlNode node, string name, int defaultVal)
        {
            var attr = node.Attributes[name];
            if (attr != null)
            {
                var txt = attr.Value;
                // An empty attribute falls through to the child element. ExportCalendars="" next
                // to <ExportCalendars>false</ExportCalendars> yields false.
                if (!string.IsNullOrEmpty(txt))
                {
                    int result;
                    // int.TryParse uses the current culture and allows surrounding whitespace.
                    // "12" and " 12 " give 12, while "12.5" or "1,000" fail and give the default.
                    if (int.TryParse(txt, out result))
                    {
                        return result;
                    }
                    // A non-empty attribute that does not parse returns the default without
                    // checking the child element. MaxNosOfVersions="abc" together with
                    // <MaxNosOfVersions>5</MaxNosOfVersions> yields 0, not 5.
                    return defaultVal;
                }
            }

            var nnode = node.SelectSingleNode(name);
            if (nnode != null)
            {
                int result;
                if (int.TryParse(nnode.InnerText, out result))
                {
                    return result;
                }

                return defaultVal;
            }

            return defaultVal;
        }

        /// <summary>
        /// This reader follows the same steps as GetIntValue: empty attributes fall through, and
        /// unparsable values return the default.
        /// </summary>
        private static bool GetBoolValue(XmlNode node, string name, bool defaultVal)
        {
            var attr = node.Attributes[name];
            if (attr != null)
            {
                var txt = attr.Value;
                if (!string.IsNullOrEmpty(txt))
                {
                    bool result;
                    // Boolean.TryParse accepts "true" or "false" in any case, with surrounding
                    // whitespace. Values such as "1" or "yes" fail and give the default.
                    if (Boolean.TryParse(txt, out result))
                    {
                        return result;
                    }
                    return defaultVal;
                }
            }

            var nnode = node.SelectSingleNode(name);
            if (nnode != null)
            {
                bool result;
                if (Boolean.TryParse(nnode.InnerText, out result))
                {
                    return result;
                }

                return defaultVal;
            }

            return defaultVal;
        }

        /// <summary>
        /// Enum.Parse ignores case, so "html" gives LinksType.HTML. Unknown names throw, and the
        /// catch turns that into the default. Numeric strings parse even when no member has that
        /// value.
        /// </summary>
        private LinksType GetLinksTypeValue(XmlNode node, string name, LinksType defaultVal)
        {
            var attr = node.Attributes[name];
            if (attr != null)
            {
                var txt = attr.Value;
                if (!string.IsNullOrEmpty(txt))
                {
                    try
                    {
                        return (LinksType)Enum.Parse(typeof(LinksType), txt, true);
                    }
                    catch
                    {
                        return defaultVal;
                    }
                }
            }

            var nnode = node.SelectSingleNode(name);
            if (nnode != null)
            {
                try
                {
                    return (LinksType)Enum.Parse(typeof(LinksType), nnode.InnerText, true);
                }
                catch
                {
                    return defaultVal;
                }
            }
            return defaultVal;
        }

        /// <summary>
        /// This reader follows the same attribute-then-element steps as GetLinksTypeValue, for
        /// AttachmentsHandling.
        /// </summary>
        private AttachmentsHandling GetAttachmentTypeValue(XmlNode node, string name, AttachmentsHandling defaultVal)
        {
            var attr = node.Attributes[name];
            if (attr != null)
            {
                var txt = attr.Value;
                if (!string.IsNullOrEmpty(txt))
                {
                    try
                    {
                        return (AttachmentsHandling)Enum.Parse(typeof(AttachmentsHandling), txt, true);
                    }
                    catch
                    {
                        return defaultVal;
                    }
                }
            }

            var nnode = node.SelectSingleNode(name);
            if (nnode != null)
            {
                try
                {
                    return (AttachmentsHandling)Enum.Parse(typeof(AttachmentsHandling), nnode.InnerText, true);
                }
                catch
                {
                    return defaultVal;
                }
            }
            return defaultVal;
        }
    }
}
