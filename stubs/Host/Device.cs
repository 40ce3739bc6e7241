// The stand-in device: its folder (DEVICE_DIR, default ./device) with the app's files, preferences
// and external storage; the package and permissions from the app's manifest; the app's resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content.Res;

namespace StandIn
{
    public static class Device
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        static string[] declared;

        public static string Dir { get; private set; }

        public static string PackageName { get; private set; }

        public static Resources Resources { get; private set; }

        /// <summary>Installs the app on the device: its manifest and resources lie beside it.</summary>
        public static void Install(Assembly app)
        {
            var appDir = Path.GetDirectoryName(app.Location);
            Dir = Path.GetFullPath(System.Environment.GetEnvironmentVariable("DEVICE_DIR") is string d && d != "" ? d : "device");
            var manifest = XDocument.Load(Path.Combine(appDir, "Properties", "AndroidManifest.xml")).Root;
            PackageName = (string)manifest.Attribute("package");
            declared = manifest.Elements("uses-permission").Select(p => (string)p.Attribute(android + "name")).ToArray();
            Resources = new Resources(app, Path.Combine(appDir, "Resources"));
            var installed = Path.Combine(Folder(""), "installed");
            if (!File.Exists(installed)) File.WriteAllText(installed, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString());
        }

        /// <summary>A folder on the device, made where it is missing.</summary>
        public static string Folder(string name) => Directory.CreateDirectory(Path.Combine(Dir, name)).FullName;

        public static long FirstInstallTime => long.Parse(File.ReadAllText(Path.Combine(Dir, "installed")));

        static string GrantsFile => Path.Combine(Folder(""), "permissions");

        static string DenialsFile => Path.Combine(Folder(""), "denied");

        public static bool Granted(string permission) => Listed(GrantsFile, permission);

        /// <summary>Denied by the user and not granted since: Android then wants a rationale.</summary>
        public static bool Denied(string permission) => Listed(DenialsFile, permission) && !Granted(permission);

        static bool Listed(string file, string permission) => File.Exists(file) && File.ReadAllLines(file).Contains(permission);

        /// <summary>The user's answer; only a permission the manifest declares is asked.</summary>
        internal static void Answer(IEnumerable<string> permissions, bool allow)
        {
            var file = allow ? GrantsFile : DenialsFile;
            File.AppendAllLines(file, permissions.Where(p => declared.Contains(p) && !Listed(file, p)));
        }
    }
}
