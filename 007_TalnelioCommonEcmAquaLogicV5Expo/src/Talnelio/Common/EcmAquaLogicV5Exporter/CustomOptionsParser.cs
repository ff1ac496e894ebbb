/*
 * Builds a CustomOptionsV5 from an XML settings node, reading each option by name with a fixed
 * default, so a node missing some or all settings still yields a complete object. Every helper
 * looks first for an attribute of that name on the node, then for a child element, and otherwise
 * uses the default. The numeric, boolean and enum helpers also fall back to the default when the
 * text does not parse. IsCommandMode is set to true on every result.
 */
using System;
using Talnelio.Common.EcmExporter;
using System.Xml;
using Talnelio.Common.EcmAquaLogic;

namespace Talnelio.Common.EcmAquaLogicV5Exporter
{
    public class CustomOptionsParser : ICustomOptionsParser
    {
        #region ICustomOptionsParser Members

        /// <summary>
        /// The node must be an element, because Attributes is null for other node kinds and the
        /// helpers would then throw NullReferenceException.
        /// </summary>
        public object GetCustomOptions(XmlNode node)
        {
            CustomOptionsV5 result = new CustomOptionsV5();

            result.IsCommandMode = true;
#region collab
            // Password text is copied exactly as written, without decryption. A missing password
            // becomes an empty string.
            result.PortalDBPassword = GetStringValue(node, "PortalDBPassword", string.Empty);
            result.SavePortalDBPassword = GetBoolValue(node, "SavePortalDBPassword", true);

            result.CollabDBPassword = GetStringValue(node, "CollabDBPassword", string.Empty);
                        result.SaveCollabDBPassword = GetBoolValue(node, "SaveCollabDBPassword", true);

            result.PublisherDBPassword = GetStringValue(node, "PublisherDBPassword", string.Empty);
                      result.SavePublisherDBPassword = GetBoolValue(node, "SavePublisherDBPassword", true);

            // Every boolean option defaults to true except ExportShortcutsAsLink below, so an
            // empty node turns on all export sections.
            result.NotWarnOnCollabDBAccessErr = GetBoolValue(node, "NotWarnOnCollabDBAccessErr", true);
            result.NotWarnOnPortalDBAccessErr = GetBoolValue(node, "NotWarnOnPortalDBAccessErr", true);
            result.NotWarnOnPublisherDBAccessErr = GetBoolValue(node, "NotWarnOnPublisherDBAccessErr", true);

            result.ExportProjects = GetBoolValue(node, "ExportProjects", true);
            result.ExportMyProjects = GetBoolValue(node, "ExportMyProjects", true);
            result.ExportArchiveProjectsFolder = GetBoolValue(node, "ExportArchiveProjectsFolder", true);
            result.ExportCalendars = GetBoolValue(node, "ExportCalendars", true);
            result.ExportDiscussions = GetBoolValue(node, "ExportDiscussions", true);
            result.ExportTaskLists = GetBoolValue(node, "ExportTaskLists", true);
            result.ExportProjectDocuments = GetBoolValue(node, "ExportProjectDocuments", true);
            result.ExportAnnouncements = GetBoolValue(node, "ExportAnnouncements", true);
            result.ExportVersions = GetBoolValue(node, "ExportVersions", true);

            // Missing or non-numeric text gives 0.
            result.MaxNosOfVersions = GetIntValue(node, "MaxNosOfVersions", 0);

            // Enum names are matched ignoring case, so "files" gives AttachmentsHandling.Files,
            // and an unknown name gives the default passed here.
            result.Attachments = GetAttachmentTypeValue(node, "Attachments", AttachmentsHandling.Files);
            result.ExportFolderAttachments = GetBoolValue(node, "ExportFolderAttachments", true);
            result.ExportKnowledgeDocuments = GetBoolValue(node, "ExportKnowledgeDocuments", true);
            result.ExportLinksAsFiles = GetBoolValue(node, "ExportLinksAsFiles", true);
            result.LinksAsFilesType = GetLinksTypeValue(node, "LinksAsFilesType", LinksType.HTML);

            result.ExportShortcutsAsLink = GetBoolValue(node, "ExportShortcutsAsLink", false);
#endregion
            return result;
        }

        /// <summary>
        /// An attribute wins even when its value is empty, so "" is returned without checking for a
        /// child element. InnerText joins all text nested in the child. For example, a child
        /// element PortalDBPassword containing x yields "x".
        /// </summary>
        private static string GetStringValue(XmlNode node, string name, string defaultVal)
        {
            XmlAttribute attr = node.Attributes[name];
            if (attr != null)
            {
                return attr.Value;
            }

            // SelectSingleNode treats name as a relative XPath, so it finds the first direct child
            // element with that name.
            XmlNode innerNode = node.SelectSingleNode(name);
            if (innerNode != null)
            {
                return innerNode.InnerText;
            }

            return defaultVal;
        }

        /// <summary>
        /// An attribute whose value does not parse returns the default at once and never consults
        /// the child element, whereas an empty attribute falls through to the child. For example,
        /// MaxNosOfVersions="abc" gives 0 even if a child holds 5, while MaxNosOfVersions="" with a
        /// child of 5 gives 5.
        /// </summary>
        private static int GetIntValue(XmlNode node, string name, int defaultVal)
        {
            int result;
            XmlAttribute attr = node.Attributes[name];
            if (attr != null)
            {
                string strVal = attr.Value;
                if (!string.IsNullOrEmpty(strVal))
                {
                    if (int.TryParse(strVal, out result))
                    {
                        return result;
                    }
                    else
                    {
                        return defaultVal;
                    }
                }
            }

            XmlNode innerNode = node.SelectSingleNode(name);
            if (innerNode != null)
            {
                if (int.TryParse(innerNode.InnerText, out result))
                {
                    return result;
                }
                else
                {
                    return defaultVal;
                }
            }

            return defaultVal;
        }

        /// <summary>
        /// bool.TryParse accepts only true or false, in any case and with surrounding whitespace
        /// allowed. ExportVersions="yes" or "1" therefore fails and falls back to the default,
        /// which is true for that option.
        /// </summary>
        private static bool GetBoolValue(XmlNode node, string name, bool defaultVal)
        {
            bool result;
            XmlAttribute attr = node.Attributes[name];
            if (attr != null)
            {
                string strVal = attr.Value;
                if (!string.IsNullOrEmpty(strVal))
                {
                    if (bool.TryParse(strVal, out result))
                    {
                        return result;
                    }
                    else
                    {
                        return defaultVal;
                    }
                }
            }

            XmlNode innerNode = node.SelectSingleNode(name);
            if (innerNode != null)
            {
                if (bool.TryParse(innerNode.InnerText, out result))
                {
                    return result;
                }
                else
                {
                    return defaultVal;
                }
            }

            return defaultVal;
        }

        /// <summary>
        /// Enum.Parse runs with ignoreCase true, so "html" yields LinksType.HTML. Numeric text also
        /// parses. Any exception, for an unknown name or empty child text, returns the default.
        /// </summary>
        private LinksType GetLinksTypeValue( XmlNode node, string name, LinksType defaultVal )
        {
            XmlAttribute attr = node.Attributes[name];
            if( attr != null )
            {
                string strVal = attr.Value;
                if( !string.IsNullOrEmpty( strVal ) )
                {
                    try
                    {
                        return (LinksType)Enum.Parse( typeof( LinksType ), strVal, true );
                    }
                    catch
                    {
                        return defaultVal;
                    }
                }
            }
            XmlNode innerNode = node.SelectSingleNode( name );
            if( innerNode != null )
            {
                try
                {
                    return (LinksType)Enum.Parse( typeof( LinksType ), innerNode.InnerText, true );
                }
                catch
                {
                    return defaultVal;
                }
            }
            else
            {
                return defaultVal;
            }
        }
        
        /// <summary>
        /// Applies the same attribute-then-child lookup and default-on-failure rules to
        /// AttachmentsHandling.
        /// </summary>
        private AttachmentsHandling GetAttachmentTypeValue(XmlNode node, string name, AttachmentsHandling defaultVal)
        {
            XmlAttribute attr = node.Attributes[name];
            if (attr != null)
            {
                string strVal = attr.Value;
                if (!string.IsNullOrEmpty(strVal))
                {
                    try
                    {
                        return (AttachmentsHandling)Enum.Parse(typeof(AttachmentsHandling), strVal, true);
                    }
                    catch
                    {
                        return defaultVal;
                    }
                }
            }
            XmlNode innerNode = node.SelectSingleNode(name);
            if (innerNode != null)
            {
                try
                {
                    return (AttachmentsHandling)Enum.Parse(typeof(AttachmentsHandling), innerNode.InnerText, true);
                }
                catch
                {
                    return defaultVal;
                }
            }
            else
            {
                return defaultVal;
            }
        }

        #endregion
    }
}
