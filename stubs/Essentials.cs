// Stand-in for Xamarin.Essentials (the served package throws on net10.0 for Preferences and
// AppInfo): preferences kept as Android keeps shared preferences, in
// DEVICE_DIR/shared_prefs/<package>.xamarinessentials.xml, so they survive a restart.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Preferences are read once from the XML file into a static dictionary on first use. The whole
    /// file is rewritten on every Set, with each entry an element named for its type whose name
    /// attribute is the key.
    /// </summary>
    public static class AppInfo
    {
        public static string PackageName => StandIn.Device.PackageName;
    }

    public static class Preferences
    {
        static Dictionary<string, XElement> entries;

        static string FilePath => Path.Combine(StandIn.Device.Folder("shared_prefs"), StandIn.Device.PackageName + ".xamarinessentials.xml");

        static Dictionary<string, XElement> Entries => entries ??= File.Exists(FilePath)
            ? XDocument.Load(FilePath).Root.Elements().ToDictionary(e => (string)e.Attribute("name"))
            : new Dictionary<string, XElement>();

        public static bool ContainsKey(string key) => Entries.ContainsKey(key);

        static string Value(string key) => Entries.TryGetValue(key, out var e) ? (string)e.Attribute("value") ?? e.Value : null;

        public static string Get(string key, string defaultValue) => Entries.ContainsKey(key) ? Value(key) : defaultValue;

        public static int Get(string key, int defaultValue) => Value(key) is string v ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;

        public static bool Get(string key, bool defaultValue) => Value(key) is string v ? bool.Parse(v) : defaultValue;

        public static DateTime Get(string key, DateTime defaultValue) => Value(key) is string v ? DateTime.FromBinary(long.Parse(v, CultureInfo.InvariantCulture)) : defaultValue;

        public static void Set(string key, string value) => Put(new XElement("string", new XAttribute("name", key), value));

        public static void Set(string key, int value) => Put(new XElement("int", new XAttribute("name", key), new XAttribute("value", value)));

        public static void Set(string key, bool value) => Put(new XElement("boolean", new XAttribute("name", key), new XAttribute("value", value ? "true" : "false")));

        public static void Set(string key, DateTime value) => Put(new XElement("long", new XAttribute("name", key), new XAttribute("value", value.ToBinary())));

        static void Put(XElement entry)
        {
            Entries[(string)entry.Attribute("name")] = entry;
            new XDocument(new XElement("map", Entries.Values)).Save(FilePath);
        }
    }
}
