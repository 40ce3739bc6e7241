// Stand-in for Mono.Android's Android.OS, Android.Net, Android.Provider, Android.Manifest and the
// framework's own resource ids (android.R, with Android's values).
using System;
using System.IO;

namespace Android.OS
{
    /// <summary>
    /// Mostly constants and empty types. The public Downloads directory maps to a folder under the
    /// device's external folder, and the call creates that folder, where Android does not create
    /// it.
    /// </summary>
    public class Bundle : Java.Lang.Object
    {
    }

    public interface IBinder
    {
    }

    public enum BuildVersionCodes
    {
        Lollipop = 21,
        Q = 29,
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>The stand-in device runs Android 10.</summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Q;
        }
    }

    public static class Environment
    {
        public static readonly string DirectoryDownloads = "Download";

        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(StandIn.Device.Folder(Path.Combine("external", type)));
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string text;

        Uri(string text) { this.text = text; }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public override string ToString() => text;
    }
}

namespace Android.Provider
{
    public class Settings
    {
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }

    public static class Resource
    {
        public static class Id
        {
            public const int Home = 16908332;
        }

        public static class Layout
        {
            public const int SimpleSpinnerItem = 17367048;
            public const int SimpleSpinnerDropDownItem = 17367049;
            public const int SimpleDropDownItem1Line = 17367050;
        }

        public static class String
        {
            public const int Ok = 17039370;
        }
    }
}

namespace Java.Util
{
    /// <summary>Holds the namespace that Statistics names.</summary>
    public sealed class Locale
    {
    }
}
