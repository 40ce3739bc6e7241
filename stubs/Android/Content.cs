// Stand-in for Mono.Android's Android.Content, Android.Content.PM and Android.Content.Res: a context
// of the stand-in device, intents that start the app's own activities, and the app's resources read
// from its Resources/ files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Android.Content.PM;
using Android.Content.Res;
using Android.Runtime;
using StandIn;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";

        public Context()
        {
        }

        public Context(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public Resources Resources => Device.Resources;

        public string PackageName => Device.PackageName;

        public PackageManager PackageManager => new PackageManager();

        public Java.IO.File FilesDir => new Java.IO.File(Device.Folder("files"));

        public string GetString(int resId) => Resources.GetString(resId);

        public string GetString(int resId, params object[] formatArgs) => Resources.GetString(resId, formatArgs);

        public Java.IO.File GetExternalFilesDir(string type) => new Java.IO.File(Device.Folder(Path.Combine("external", "Android", "data", PackageName, "files", type ?? "")));

        /// <summary>
        /// Any name but input_method gives null in this stub, while Android returns its system
        /// services, such as the layout inflater, for their names.
        /// </summary>
        public object GetSystemService(string name) => name == InputMethodService ? new Android.Views.InputMethods.InputMethodManager() : null;

        public void StartActivity(Type type) => StartActivity(new Intent(this, type));

        /// <summary>Starts an activity of the app; no other app is on the device to take an intent.</summary>
        public void StartActivity(Intent intent)
        {
            if (intent.Component == null) throw new ActivityNotFoundException($"No Activity found to handle {intent.Data}");
            TextHost.Start(intent.Component);
        }
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper()
        {
        }

        public ContextWrapper(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }
    }

    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        NoHistory = 0x40000000,
        MultipleTask = 0x08000000,
        NewTask = 0x10000000,
        ClearTop = 0x04000000,
        NewDocument = 0x00080000,
        ClearWhenTaskReset = 0x00080000,
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";

        public Intent(Context context, Type type) { Component = type; }

        /// <summary>
        /// The action is dropped; Android keeps it and resolves the intent by action and data.
        /// </summary>
        public Intent(string action, Android.Net.Uri uri) { Data = uri; }

        internal Type Component { get; }
        internal Android.Net.Uri Data { get; }
        /// <summary>No other app is on the device, so no flag changes where an intent goes.</summary>
        public Intent AddFlags(ActivityFlags flags) => this;
    }

    public class DialogClickEventArgs : EventArgs
    {
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400,
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
    }

    public class PackageInfo
    {
        /// <summary>Milliseconds since the Unix epoch.</summary>
        public long FirstInstallTime { get; internal set; }
    }

    public class PackageManager
    {
        /// <summary>
        /// packageName and flags are ignored and only FirstInstallTime is set; Android throws
        /// NameNotFoundException for a package that is not installed.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, int flags) => new PackageInfo { FirstInstallTime = Device.FirstInstallTime };
    }
}

namespace Android.Content.Res
{
    /// <summary>
    /// The app's resources: the ids of the generated Resource class, the values under
    /// Resources/values, and the layout, menu and drawable files beside them.
    /// </summary>
    public class Resources
    {
        /// <summary>
        /// Only the framework's OK string is known, and any other android.R string id throws
        /// NotFoundException here, while Android resolves it.
        /// </summary>
        static readonly Dictionary<int, string> frameworkStrings = new Dictionary<int, string> { [Android.Resource.String.Ok] = "OK" };
        readonly string folder;
        readonly Dictionary<int, (string Type, string Name)> names = new Dictionary<int, (string, string)>();
        readonly Dictionary<(string Type, string Name), XElement> values = new Dictionary<(string, string), XElement>();

        internal Resources(Assembly app, string folder)
        {
            this.folder = folder;
            var resource = app.GetTypes().First(t => t.Name == "Resource" && t.GetNestedType("Id") != null);
            foreach (var kind in resource.GetNestedTypes())
                foreach (var field in kind.GetFields().Where(f => f.IsLiteral && f.FieldType == typeof(int)))
                    names[(int)field.GetValue(null)] = (TypeName(kind.Name), field.Name);
            foreach (var file in Directory.GetFiles(Path.Combine(folder, "values"), "*.xml"))
                foreach (var e in XDocument.Load(file).Root.Elements())
                    values[(e.Name.LocalName == "item" ? (string)e.Attribute("type") : e.Name.LocalName, (string)e.Attribute("name"))] = e;
        }

        static string TypeName(string kind) => kind switch
        {
            "Dimension" => "dimen",
            "Array" => "array",
            "Attribute" => "attr",
            _ => kind.ToLowerInvariant(),
        };

        internal string NameOf(int id) => names.TryGetValue(id, out var n) ? n.Name : null;

        XElement Value(int id, string type)
        {
            if (names.TryGetValue(id, out var n) && values.TryGetValue((type, n.Name), out var e)) return e;
            throw new NotFoundException($"Resource ID #0x{id:x}");
        }

        internal string File(int id, string type)
        {
            if (!names.TryGetValue(id, out var n) || n.Type != type) throw new NotFoundException($"Resource ID #0x{id:x}");
            return Directory.GetFiles(Path.Combine(folder, type), n.Name + ".*").First();
        }

        internal string Text(string value)
        {
            if (value == null || !value.StartsWith("@string/")) return value;
            return GetString(GetIdentifier(value.Substring(8), "string", null));
        }

        public string GetString(int id) => frameworkStrings.TryGetValue(id, out var s) ? s : Unescape(Value(id, "string").Value);

        public string GetString(int id, params object[] formatArgs) => Format(GetString(id), formatArgs);

        public string GetQuantityString(int id, int quantity, params object[] formatArgs)
        {
            var items = Value(id, "plurals").Elements("item");
            // Only 1 picks one and every other count picks other; Android chooses the quantity by
            // the locale's plural rules, which can also use zero, two, few or many.
            var item = items.FirstOrDefault(i => (string)i.Attribute("quantity") == (quantity == 1 ? "one" : "other")) ?? items.First(i => (string)i.Attribute("quantity") == "other");
            return Format(Unescape(item.Value), formatArgs);
        }

        public string[] GetStringArray(int id) => Value(id, "string-array").Elements("item").Select(i => Text(Unescape(i.Value))).ToArray();

        internal float GetFloat(int id) => float.Parse(Value(id, "dimen").Value, CultureInfo.InvariantCulture);

        internal int GetColor(int id) => (int)uint.Parse(Value(id, "color").Value.TrimStart('#'), NumberStyles.HexNumber);

        /// <summary>The id of a resource by its name and type; 0 where there is none.</summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            // defPackage is ignored and name must be the bare entry name; Android also accepts the
            // form package:type/name.
            return names.FirstOrDefault(n => n.Value.Type == defType && n.Value.Name == name).Key;
        }

        public string GetResourceEntryName(int resid) => names.TryGetValue(resid, out var n) ? n.Name : throw new NotFoundException($"Unable to find resource ID #0x{resid:x}");

        static string Unescape(string s) => s.Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\n", "\n");

        /// <summary>Java's positional format (%1$s, %d) with the given arguments.</summary>
        static string Format(string format, object[] args)
        {
            var next = 0;
            return Regex.Replace(format, @"%(?:(\d+)\$)?[sd]", m => Convert.ToString(args[m.Groups[1].Success ? int.Parse(m.Groups[1].Value) - 1 : next++], CultureInfo.InvariantCulture));
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }
}
