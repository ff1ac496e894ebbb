/*
 * Holds the V5 exporter options, adding the portal database password to the settings inherited
 * from CustomOptions. It can also produce copies of the options with the three database passwords
 * removed, encrypted or decrypted. Each of those methods serializes this object to XML through
 * Utils, edits the three password elements in that document, and then either returns the XML or
 * deserializes it into a new CustomOptionsV5. None of them assigns any field of the current
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Talnelio.Common.EcmAquaLogic;
using Talnelio.Common.EcmExporter;
using Talnelio.Common.Branding;
using System.Xml;
using Talnelio.Common;

namespace Talnelio.Common.EcmAquaLogicV5Exporter
{
    [Serializable]
    public class CustomOptionsV5 : CustomOptions, ICustomOptions
    {
        private bool _savePortalDBPassword;
        private string _portalDBPassword;
        public bool SavePortalDBPassword
        {
            get { return _savePortalDBPassword; }
            set { _savePortalDBPassword = value; }
        }

        public string PortalDBPassword
        {
            get { return _portalDBPassword; }
            set { _portalDBPassword = value; }
        }

        #region ICustomOptions Members

        /// <summary>
        /// The result is the root's inner XML, a fragment of child elements without the
        /// CustomOptionsV5 tag. A password element missing from the serialized output is skipped.
        /// </summary>
        public string GetPasswordFreeCustomOptions()
        {
            string str = Utils.SerializeToXml(this);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(str);
            System.Xml.XPath.XPathNavigator xpathNav = doc.CreateNavigator();

            List<System.Xml.XPath.XPathNavigator> nodes = new List<System.Xml.XPath.XPathNavigator>();
            // These paths assume the serialized root element is named CustomOptionsV5. Under any
            // other root name, every lookup returns null.
            nodes.Add(xpathNav.SelectSingleNode("CustomOptionsV5/PortalDBPassword"));
            nodes.Add(xpathNav.SelectSingleNode("CustomOptionsV5/CollabDBPassword"));
            nodes.Add(xpathNav.SelectSingleNode("CustomOptionsV5/PublisherDBPassword"));
            foreach (System.Xml.XPath.XPathNavigator nav in nodes)
            {
                if (nav != null)
                {
                    nav.DeleteSelf();
                }
            }

            return xpathNav.SelectSingleNode("CustomOptionsV5").InnerXml;
        }

        /// <summary>
        /// Only non-empty passwords are encrypted, so an empty password stays empty in the copy.
        /// </summary>
        public object GetPasswordEncryptedCustomOptions()
        {
            string str = Utils.SerializeToXml(this);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(str);
            System.Xml.XPath.XPathNavigator xpathNav = doc.CreateNavigator();

            List<System.Xml.XPath.XPathNavigator> nodes = new List<System.Xml.XPath.XPathNavigator>();
            nodes.Add(xpathNav.SelectSingleNode("CustomOptionsV5/PortalDBPassword"));
            nodes.Add(xpathNav.SelectSingleNode("CustomOptionsV5/CollabDBPassword"));
            nodes.Add(xpathNav.SelectSingleNode("CustomOptionsV5/PublisherDBPassword"));
            foreach (System.Xml.XPath.XPathNavigator nav in nodes)
            {
                if (nav != null && !string.IsNullOrEmpty(nav.Value))
                {
                    nav.SetValue(Utils.EncryptString(nav.Value));
                }
            }

            // OuterXml keeps the root element, which deserializing into CustomOptionsV5 needs. By
            // contrast, GetPasswordFreeCustomOptions returns only the inner fragment.
            return Utils.DeserializeFromXml(xpathNav.SelectSingleNode("CustomOptionsV5").OuterXml, typeof(CustomOptionsV5));
        }

        /// <summary>
        /// Same steps as the encrypting method, but applying Utils.DecryptString. Empty password
        /// elements are left as they are.
        /// </summary>
        public object GetPasswordDecryptedCustomOptions()
        {
            string str = Utils.SerializeToXml(this);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(str);
            System.Xml.XPath.XPathNavigator xpathNav = doc.CreateNavigator();

            List<System.Xml.XPath.XPathNavigator> nodes = new List<System.Xml.XPath.XPathNavigator>();
            nodes.Add(xpathNav.SelectSingleNode("CustomOptionsV5/PortalDBPassword"));
            nodes.Add(xpathNav.SelectSingleNode("CustomOptionsV5/CollabDBPassword"));
            nodes.Add(xpathNav.SelectSingleNode("CustomOptionsV5/PublisherDBPassword"));
            foreach (System.Xml.XPath.XPathNavigator nav in nodes)
            {
                if (nav != null && !string.IsNullOrEmpty(nav.Value))
                {
                    nav.SetValue(Utils.DecryptString( nav.Value ));
                }
            }

            return Utils.DeserializeFromXml(xpathNav.SelectSingleNode("CustomOptionsV5").OuterXml, typeof(CustomOptionsV5));
        }

        #endregion
    }
}
