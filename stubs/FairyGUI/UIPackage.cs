// A small replacement of FairyGUI (not FairyGUI's code): packages of views read from the project's own
// files Resources/UI/<package>.xml, in a plain XML of this replacement. A <package name=".."> holds its
// views as component or button elements with a name. Their children are component, button, group, text,
// image, loader, list (item="view of the same package") and progress elements, with the attributes name,
// x, y, height, visible, text, group, url, value and max, and the controller and transition elements
// (name, duration) of their component.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

namespace FairyGUI
{
    public class UIPackage
    {
        static readonly Dictionary<string, XElement> packages = new Dictionary<string, XElement>();

        public static UIPackage AddPackage(string assetPath)
        {
            TextAsset asset = Resources.Load<TextAsset>(assetPath);
            if (asset == null)
            {
                Debug.LogError("FairyGUI: package not found: " + assetPath);
                return null;
            }
            XElement package = XElement.Parse(asset.text);
            packages[(string)package.Attribute("name")] = package;
            return new UIPackage();
        }

        public static GObject CreateObject(string pkgName, string resName)
        {
            XElement package;
            XElement component = packages.TryGetValue(pkgName, out package) ? package.Elements().FirstOrDefault(e => (string)e.Attribute("name") == resName) : null;
            if (component == null)
            {
                Debug.LogError("FairyGUI: no " + resName + " in package " + pkgName);
                return null;
            }
            return Build(pkgName, component, null);
        }

        static GObject Build(string pkgName, XElement e, GComponent parent)
        {
            GObject obj;
            switch (e.Name.LocalName)
            {
                case "button": obj = new GButton(); break;
                case "group": obj = new GGroup(); break;
                case "loader": obj = new GLoader { url = (string)e.Attribute("url") }; break;
                case "list": obj = new GList { itemPackage = pkgName, itemResource = (string)e.Attribute("item") }; break;
                case "progress": obj = new GProgressBar { max = Number(e, "max", 100), value = Number(e, "value", 0) }; break;
                case "component": obj = new GComponent(); break;
                default: obj = new GObject(); break;
            }
            obj.name = (string)e.Attribute("name") ?? "";
            obj.text = (string)e.Attribute("text");
            obj.SetXY((float)Number(e, "x", 0), (float)Number(e, "y", 0));
            obj.height = (float)Number(e, "height", 0);
            obj.visible = (string)e.Attribute("visible") != "false";
            if (e.Attribute("group") != null)
                obj.group = (GGroup)parent.GetChild((string)e.Attribute("group"));
            GComponent com = obj as GComponent;
            foreach (XElement child in com == null ? Enumerable.Empty<XElement>() : e.Elements())
            {
                if (child.Name == "controller")
                    com.controllers.Add(new Controller { name = (string)child.Attribute("name") });
                else if (child.Name == "transition")
                    com.transitions.Add(new Transition { name = (string)child.Attribute("name"), duration = (float)Number(child, "duration", 0.5) });
                else
                    com.AddChild(Build(pkgName, child, com));
            }
            return obj;
        }

        static double Number(XElement e, string attribute, double defaultValue)
        {
            string value = (string)e.Attribute(attribute);
            return value == null ? defaultValue : double.Parse(value, CultureInfo.InvariantCulture);
        }
    }
}
