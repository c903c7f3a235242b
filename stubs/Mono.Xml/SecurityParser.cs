// A small replacement of Mono.Xml's SecurityParser (not Mono's code): reads an XML text into a tree of
// System.Security.SecurityElement, with each element's attributes, text and children.
using System.Security;
using System.Xml.Linq;

namespace Mono.Xml
{
    public class SecurityParser
    {
        SecurityElement root;

        public void LoadXml(string xml)
        {
            root = Convert(XElement.Parse(xml));
        }

        public SecurityElement ToXml()
        {
            return root;
        }

        static SecurityElement Convert(XElement e)
        {
            SecurityElement element = new SecurityElement(e.Name.LocalName);
            foreach (XAttribute a in e.Attributes())
                element.AddAttribute(a.Name.LocalName, SecurityElement.Escape(a.Value));
            if (!e.HasElements && e.Value.Length > 0)
                element.Text = SecurityElement.Escape(e.Value);
            foreach (XElement child in e.Elements())
                element.AddChild(Convert(child));
            return element;
        }
    }
}
