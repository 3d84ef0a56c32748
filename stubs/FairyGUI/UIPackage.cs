// Stand-in for FairyGUI's UIPackage and UIObjectFactory (FairyGUI) and its XML class
// (FairyGUI.Utils). A package is a plain XML description read through Resources.FullPath, so
// AddPackage("UI/StartUI") reads 002_EducationUI/res/UI/StartUI.xml. The format:
//
//   <package id="08h83mhi" name="StartUI">          id: 8 characters; an item's URL is "ui://" + id + item id
//     <component id="os0i0" name="StartNode" width="750" height="1334">
//       <component name="adapterNode" src="os0i1"/>  a child built from an item: src = an item id of the
//     </component>                                    same package, or a "ui://" URL of any loaded package
//     <component id="os0i1" name="StartAdapterNode">
//       <graph name="bg"/>                            children in index order, the tag giving the kind:
//       <image name="logo"/>                          graph image text richtext loader list group
//       <transition name="ani" duration="1.5"/>       component button label (bare GButton / GLabel)
//     </component>
//   </package>
//
// Component (item) attributes: id, name, width, height; extention="Button|Label|ComboBox|ProgressBar"
// makes it a GButton, GLabel, GComboBox or GProgressBar; a ComboBox names its dropdown component with
// dropdown="item id or URL", and that component must hold a list child named "list".
// Child attributes, all optional: name, x, y, width, height, visible="false"; text (text, richtext);
// title (buttons, labels: shown by their child named "title"); url (loader); defaultItem="ui://..."
// and scroll="vertical|horizontal|both" (list; a virtual list must scroll); items="a,b" and
// values="x,y" (combo box). Without a name, an object built from an item is named after the item.
// gear="c1:Battle,Result" shows the child only while the component's controller c1 is on one of those
// pages (FairyGUI's display gear; a hidden child is off stage: onStage is false, it takes no touch).
// <controller name="c1" pages="Education,Battle"/> adds a controller (page 0 selected) and
// <transition name="t0" duration="0.5"/> a transition (seconds); each kind is indexed in order.
//
// UIObjectFactory.SetPackageItemExtension(url, type) decides the class of every object built from that
// item: created directly, as a nested child, as a list item, a dropdown or from a pool.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using FairyGUI.Utils;
using UnityEngine;

namespace FairyGUI
{
    public class UIPackage
    {
        static readonly Dictionary<string, UIPackage> s_ById = new Dictionary<string, UIPackage>();
        static readonly Dictionary<string, UIPackage> s_ByName = new Dictionary<string, UIPackage>();
        readonly Dictionary<string, PackageItem> _itemsById = new Dictionary<string, PackageItem>();
        readonly Dictionary<string, PackageItem> _itemsByName = new Dictionary<string, PackageItem>();

        public string id { get; private set; }
        public string name { get; private set; }

        /// <summary>Loads the description at assetPath (relative to res/); a package already loaded is returned as is.</summary>
        public static UIPackage AddPackage(string assetPath)
        {
            string file = Resources.FullPath(assetPath) ?? throw new Exception($"FairyGUI: Cannot load ui package in '{assetPath}'");
            var xml = new XML(System.IO.File.ReadAllText(file));
            var pkg = new UIPackage { id = xml.GetAttribute("id"), name = xml.GetAttribute("name") };
            if (xml.name != "package" || pkg.id == null || pkg.id.Length != 8 || string.IsNullOrEmpty(pkg.name))
                throw new Exception($"FairyGUI: {file} is not a package description (<package id=8 characters name=...>)");
            if (s_ById.TryGetValue(pkg.id, out var loaded)) return loaded;
            foreach (XML e in xml.Elements())
            {
                if (e.name != "component") throw new Exception($"FairyGUI: unexpected <{e.name}> in package {pkg.name}");
                var pi = new PackageItem(pkg, e);
                pkg._itemsById.Add(pi.id, pi);
                pkg._itemsByName.Add(pi.name, pi);
            }
            s_ById[pkg.id] = pkg;
            s_ByName[pkg.name] = pkg;
            return pkg;
        }

        public static void RemovePackage(string packageIdOrName)
        {
            if (!s_ById.TryGetValue(packageIdOrName, out var pkg) && !s_ByName.TryGetValue(packageIdOrName, out pkg))
                throw new ArgumentException($"FairyGUI: '{packageIdOrName}' is not a valid package id or name.");
            s_ById.Remove(pkg.id);
            s_ByName.Remove(pkg.name);
        }

        public static UIPackage GetByName(string name) => s_ByName.TryGetValue(name, out var pkg) ? pkg : null;

        /// <summary>Builds the component resName of the loaded package pkgName; null (and an error logged) if there is none.</summary>
        public static GObject CreateObject(string pkgName, string resName)
        {
            PackageItem pi = null;
            GetByName(pkgName)?._itemsByName.TryGetValue(resName, out pi);
            if (pi == null) Debug.LogError($"FairyGUI: resource not found - {resName} in {pkgName}");
            return pi != null ? Create(pi) : null;
        }

        /// <summary>Builds the item at "ui://" + package id + item id (or "ui://package name/item name").</summary>
        public static GObject CreateObjectFromURL(string url)
        {
            PackageItem pi = GetItemByURL(url);
            if (pi == null) Debug.LogError("FairyGUI: resource not found - " + url);
            return pi != null ? Create(pi) : null;
        }

        internal static string NormalizeURL(string url) => GetItemByURL(url)?.url;

        internal static PackageItem GetItemByURL(string url)
        {
            if (url == null || !url.StartsWith("ui://")) return null;
            PackageItem pi = null;
            int slash = url.IndexOf('/', 5);
            if (slash >= 0)
            {
                if (s_ByName.TryGetValue(url.Substring(5, slash - 5), out var pkg)) pkg._itemsByName.TryGetValue(url.Substring(slash + 1), out pi);
            }
            else if (url.Length > 13 && s_ById.TryGetValue(url.Substring(5, 8), out var pkg))
                pkg._itemsById.TryGetValue(url.Substring(13), out pi);
            return pi;
        }

        static GObject Create(PackageItem pi)
        {
            GObject obj = UIObjectFactory.NewObject(pi);
            obj.ConstructFromResource();
            return obj;
        }

        /// <summary>Gives comp the item's size, then builds its children depth-first, its controllers and its transitions.</summary>
        internal static void BuildContent(GComponent comp, PackageItem pi)
        {
            comp.SetSize(pi.width, pi.height);
            var controllers = new List<XML>();
            var transitions = new List<XML>();
            var gears = new List<(GObject, string)>();
            foreach (XML e in pi.xml.Elements())
            {
                if (e.name == "controller") controllers.Add(e);
                else if (e.name == "transition") transitions.Add(e);
                else
                {
                    GObject child = CreateChild(pi.owner, e);
                    child.Setup(e);
                    comp.AddChild(child);
                    if (e.GetAttribute("gear") is string gear) gears.Add((child, gear));
                }
            }
            foreach (XML e in controllers) comp._controllers.Add(new Controller(e.GetAttribute("name", ""), e.GetAttributeArray("pages") ?? new string[0]));
            foreach (var (child, gear) in gears)
            {
                string[] parts = gear.Split(':');
                child.gearController = comp._controllers.Find(c => c.name == parts[0]) ?? throw new Exception($"FairyGUI: no controller {parts[0]} in {pi.name}");
                child.gearPages = parts[1].Split(',');
            }
            foreach (XML e in transitions) comp._transitions.Add(new Transition(e.GetAttribute("name", ""), e.GetAttributeFloat("duration", 0)));
        }

        static GObject CreateChild(UIPackage pkg, XML e)
        {
            switch (e.name)
            {
                case "graph": return new GGraph();
                case "image": return new GImage();
                case "text": return new GTextField();
                case "richtext": return new GRichTextField();
                case "loader": return new GLoader();
                case "list": return new GList();
                case "group": return new GGroup();
                case "button": return new GButton();
                case "label": return new GLabel();
                case "component":
                    string src = e.GetAttribute("src") ?? throw new Exception($"FairyGUI: <component> without src in package {pkg.name}");
                    PackageItem item = src.StartsWith("ui://") ? GetItemByURL(src) : pkg._itemsById.GetValueOrDefault(src);
                    return Create(item ?? throw new Exception($"FairyGUI: item {src} not found (package {pkg.name})"));
                default: throw new Exception($"FairyGUI: unknown element <{e.name}> in package {pkg.name}");
            }
        }
    }

    /// <summary>One component of a package description.</summary>
    sealed class PackageItem
    {
        internal PackageItem(UIPackage owner, XML xml)
        {
            this.owner = owner;
            this.xml = xml;
            id = xml.GetAttribute("id") ?? throw new Exception($"FairyGUI: a component without id in package {owner.name}");
            name = xml.GetAttribute("name") ?? throw new Exception($"FairyGUI: component {id} without name in package {owner.name}");
            width = xml.GetAttributeFloat("width", 0);
            height = xml.GetAttributeFloat("height", 0);
            string ext = xml.GetAttribute("extention");
            type = ext == null ? ObjectType.Component
                : Enum.TryParse(ext, out ObjectType t) && t >= ObjectType.Label ? t
                : throw new Exception($"FairyGUI: unknown extention '{ext}' of {name} in package {owner.name}");
        }

        public readonly UIPackage owner;
        public readonly XML xml;
        public readonly string id, name;
        public readonly float width, height;
        public readonly ObjectType type;
        public string url => "ui://" + owner.id + id;
    }

    public enum ObjectType { Image, Graph, Loader, Group, Text, RichText, Component, List, Label, Button, ComboBox, ProgressBar }

    public static class UIObjectFactory
    {
        static readonly Dictionary<string, Type> s_Extensions = new Dictionary<string, Type>();

        /// <summary>Objects built from the item at url ("ui://" + package id + item id) are of type.</summary>
        public static void SetPackageItemExtension(string url, Type type) => s_Extensions[url] = type;

        public static GObject NewObject(ObjectType type)
        {
            switch (type)
            {
                case ObjectType.Image: return new GImage();
                case ObjectType.Graph: return new GGraph();
                case ObjectType.Loader: return new GLoader();
                case ObjectType.Group: return new GGroup();
                case ObjectType.Text: return new GTextField();
                case ObjectType.RichText: return new GRichTextField();
                case ObjectType.List: return new GList();
                case ObjectType.Label: return new GLabel();
                case ObjectType.Button: return new GButton();
                case ObjectType.ComboBox: return new GComboBox();
                case ObjectType.ProgressBar: return new GProgressBar();
                default: return new GComponent();
            }
        }

        internal static GObject NewObject(PackageItem pi)
        {
            GObject obj = s_Extensions.TryGetValue(pi.url, out Type t) || s_Extensions.TryGetValue($"ui://{pi.owner.name}/{pi.name}", out t)
                ? (GObject)Activator.CreateInstance(t)
                : NewObject(pi.type);
            obj.packageItem = pi;
            obj.name = pi.name;
            return obj;
        }
    }
}

namespace FairyGUI.Utils
{
    /// <summary>An XML element: its name, attributes and child elements.</summary>
    public class XML
    {
        readonly XElement _element;

        public XML(string text) : this(XElement.Parse(text)) { }
        XML(XElement element) { _element = element; }

        public string name => _element.Name.LocalName;

        public string GetAttribute(string attrName) => _element.Attribute(attrName)?.Value;
        public string GetAttribute(string attrName, string defValue) => GetAttribute(attrName) ?? defValue;

        public float GetAttributeFloat(string attrName, float defValue)
        {
            string v = GetAttribute(attrName);
            return v == null ? defValue : float.Parse(v, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public bool GetAttributeBool(string attrName, bool defValue)
        {
            string v = GetAttribute(attrName);
            return v == null ? defValue : bool.Parse(v);
        }

        /// <summary>A comma-separated attribute as an array (empty for ""); null when absent.</summary>
        public string[] GetAttributeArray(string attrName)
        {
            string v = GetAttribute(attrName);
            return v == null ? null : v.Length == 0 ? new string[0] : v.Split(',');
        }

        public IEnumerable<XML> Elements()
        {
            foreach (XElement e in _element.Elements()) yield return new XML(e);
        }
    }
}
