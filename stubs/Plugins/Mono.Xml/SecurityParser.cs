// Stand-in for Mono's SecurityParser: reads an XML text into a System.Security.SecurityElement
// tree with System.Xml (SecurityElement.FromString returns null on .NET 10).
using System.Security;
using System.Xml;

namespace Mono.Xml
{
    /// <summary>Parses XML into SecurityElement trees: element tags, attributes, text and children.</summary>
    public class SecurityParser
    {
        private SecurityElement m_Root;

        public void LoadXml(string xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            m_Root = ToElement(doc.DocumentElement);
        }

        public SecurityElement ToXml()
        {
            return m_Root;
        }

        private static SecurityElement ToElement(XmlElement node)
        {
            var element = new SecurityElement(node.Name);
            foreach (XmlAttribute attribute in node.Attributes)
            {
                element.AddAttribute(attribute.Name, SecurityElement.Escape(attribute.Value));
            }
            string text = null;
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child is XmlElement childElement)
                {
                    element.AddChild(ToElement(childElement));
                }
                else if (child is XmlText || child is XmlCDataSection)
                {
                    text += child.Value;
                }
            }
            if (text != null)
            {
                element.Text = SecurityElement.Escape(text);
            }
            return element;
        }
    }
}
