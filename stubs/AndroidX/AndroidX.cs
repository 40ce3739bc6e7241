// Stand-in for AndroidX (AppCompat, Core, Fragment): the compat calls pass to the Android
// stand-in; AlertDialog keeps its title, message, view and buttons for the text host.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using StandIn;

namespace AndroidX.AppCompat.App
{
    /// <summary>
    /// The support action bar only sets the activity's HomeAsUp flag. DialogFragment creates and
    /// shows its dialog at once. AlertDialog reads its title, message, view and buttons straight
    /// from the Builder it was made by, so Builder calls made after Create still show.
    /// </summary>
    public class ActionBar : Java.Lang.Object
    {
        readonly Activity activity;

        internal ActionBar(Activity activity) { this.activity = activity; }

        /// <summary>Shows the up arrow, which the text host's `menu home` chooses.</summary>
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => activity.HomeAsUp = showHomeAsUp;
    }

    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        public ActionBar SupportActionBar { get; private set; }

        /// <summary>
        /// The toolbar argument is ignored, and each call makes a new ActionBar.
        /// </summary>
        public void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar) => SupportActionBar = new ActionBar(this);
    }

    public class AlertDialog : Dialog
    {
        internal AlertDialog(Builder builder) : base(builder.Context) { Parts = builder; }

        internal Builder Parts { get; }

        /// <summary>
        /// This searches only the view given to SetView, where Android searches the whole dialog
        /// window.
        /// </summary>
        public View FindViewById(int id) => Parts.View?.FindViewById(id);

        internal override string Head => Parts.Title == null ? "-- dialog --" : $"-- dialog: {Parts.Title} --";

        internal override IEnumerable<string> Lines
        {
            get
            {
                var message = Parts.Message?.Split('\n') ?? new string[0];
                for (var i = 0; i < message.Length; i++) yield return (i == 0 ? "  message: " : "    ") + message[i];
                if (Parts.View != null) foreach (var line in TextHost.ViewLines(Parts.View, 1)) yield return line;
                yield return string.Join(" ", new[] { "positive", "negative", "neutral" }.Where(Parts.Buttons.ContainsKey).Select(b => $"[{b}: {Parts.Buttons[b].Text}]"));
            }
        }

        public class Builder
        {
            /// <summary>
            /// themeResId is ignored.
            /// </summary>
            public Builder(Context context, int themeResId) { Context = context; }

            internal Context Context { get; }
            internal string Title { get; private set; }
            internal string Message { get; private set; }
            internal View View { get; private set; }
            internal bool Cancelable { get; private set; } = true;
            internal Dictionary<string, (string Text, EventHandler<DialogClickEventArgs> Handler)> Buttons { get; } = new Dictionary<string, (string, EventHandler<DialogClickEventArgs>)>();

            public Builder SetTitle(string title) { Title = title; return this; }

            public Builder SetMessage(string message) { Message = message; return this; }

            public Builder SetView(View view) { View = view; return this; }

            public Builder SetCancelable(bool cancelable) { Cancelable = cancelable; return this; }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { Buttons["positive"] = (text, handler); return this; }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { Buttons["negative"] = (text, handler); return this; }

            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { Buttons["neutral"] = (text, handler); return this; }

            public AlertDialog Create() => new AlertDialog(this);
        }
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context)
        {
        }
    }

    public class AppCompatImageView : ImageView
    {
        public AppCompatImageView(Context context) : base(context)
        {
        }
    }

    public class AppCompatSpinner : Spinner
    {
        public AppCompatSpinner(Context context) : base(context)
        {
        }
    }

    public class FitWindowsLinearLayout : LinearLayout
    {
        public FitWindowsLinearLayout(Context context) : base(context)
        {
        }
    }

    public class FitWindowsFrameLayout : FrameLayout
    {
        public FitWindowsFrameLayout(Context context) : base(context)
        {
        }
    }

    public class AlertDialogLayout : LinearLayout
    {
        public AlertDialogLayout(Context context) : base(context)
        {
        }
    }

    public class DialogTitle : TextView
    {
        public DialogTitle(Context context) : base(context)
        {
        }
    }

    public class ButtonBarLayout : LinearLayout
    {
        public ButtonBarLayout(Context context, IAttributeSet attrs) : base(context)
        {
        }
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static Permission CheckSelfPermission(Context context, string permission) => Device.Granted(permission) ? Permission.Granted : Permission.Denied;

        public static int GetColor(Context context, int id) => context.Resources.GetColor(id);

        /// <summary>The drawable resource's image file, named by the resource.</summary>
        public static Drawable GetDrawable(Context context, int id)
        {
            using var bitmap = SkiaSharp.SKBitmap.Decode(context.Resources.File(id, "drawable"));
            return new BitmapDrawable(new Bitmap(bitmap.Copy(SkiaSharp.SKColorType.Rgba8888), null), context.Resources.NameOf(id));
        }
    }
}

namespace AndroidX.Core.Content.Resources
{
    public static class ResourcesCompat
    {
        public static float GetFloat(Android.Content.Res.Resources res, int id) => res.GetFloat(id);
    }
}

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission) => Device.Denied(permission);

        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode) => TextHost.RequestPermissions(permissions);
    }
}

namespace AndroidX.Core.Graphics.Drawable
{
    public static class DrawableCompat
    {
        public static Android.Graphics.Drawables.Drawable Wrap(Android.Graphics.Drawables.Drawable drawable) => drawable;
    }
}

namespace AndroidX.Core.View
{
    /// <summary>Holds the namespace that Statistics names.</summary>
    public static class ViewCompat
    {
    }
}

namespace AndroidX.Fragment.App
{
    public class FragmentActivity : Activity
    {
        /// <summary>
        /// Each read gives a new FragmentManager, where Android keeps one per activity.
        /// </summary>
        public FragmentManager SupportFragmentManager => new FragmentManager(this);
    }

    public class FragmentManager : Java.Lang.Object
    {
        internal FragmentManager(FragmentActivity activity) { Activity = activity; }

        internal FragmentActivity Activity { get; }
    }

    public class Fragment : Java.Lang.Object
    {
        public FragmentActivity Activity { get; internal set; }
    }

    public class DialogFragment : Fragment
    {
        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);

        /// <summary>
        /// tag is ignored, and the dialog is made and shown at once, where Android commits a
        /// fragment transaction that runs later.
        /// </summary>
        public void Show(FragmentManager manager, string tag)
        {
            Activity = manager.Activity;
            OnCreateDialog(null).Show();
        }
    }
}
