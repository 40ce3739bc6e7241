// Stand-in for Mono.Android's Android.Views: views kept as a tree in memory (the text host prints
// it), layouts and menus inflated from the app's Resources/ files.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Runtime;

namespace Android.Views
{
    /// <summary>
    /// Views form a tree through the internal Children list. The layout inflater fills it from a
    /// layout file's XML, matching each tag to a View type of this assembly: a dotted tag by full
    /// name, otherwise by name in Android.Widget or Android.Views. Menus are filled the same way
    /// from menu files.
    /// </summary>
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    public class View : Java.Lang.Object
    {
        static View focused;

        public View(Context context)
        {
            Context = context;
        }

        protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Context Context { get; }

        public int Id { get; set; }

        public ViewStates Visibility { get; set; }

        public virtual bool Enabled { get; set; } = true;

        public bool HasFocus => focused == this;

        public Android.OS.IBinder WindowToken => null;

        internal List<View> Children { get; } = new List<View>();

        public event EventHandler Click;

        public virtual bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        /// <summary>
        /// This always succeeds and moves the one static focus, where Android returns false for a
        /// view that cannot take focus.
        /// </summary>
        public bool RequestFocus()
        {
            focused = this;
            return true;
        }

        public View FindViewById(int id)
        {
            if (Id == id) return this;
            return Children.Select(c => c.FindViewById(id)).FirstOrDefault(v => v != null);
        }

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        /// <summary>What the screen shows of the view beside its id and type.</summary>
        internal virtual string State => "";
    }

    public class ViewGroup : View
    {
        public ViewGroup(Context context) : base(context)
        {
        }

        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    public class WindowManagerBadTokenException : Exception
    {
    }

    public class WindowManagerLayoutParams
    {
    }

    public interface IMenuItem
    {
        int ItemId { get; }
    }

    public interface IMenu
    {
    }

    internal class Menu : IMenu
    {
        internal List<MenuItem> Items { get; } = new List<MenuItem>();
    }

    internal class MenuItem : IMenuItem
    {
        public int ItemId { get; set; }
        internal string Title { get; set; }
    }

    public class MenuInflater
    {
        readonly Context context;

        internal MenuInflater(Context context) { this.context = context; }

        public void Inflate(int menuRes, IMenu menu)
        {
            var resources = context.Resources;
            foreach (var item in XDocument.Load(resources.File(menuRes, "menu")).Root.Elements("item"))
                ((Menu)menu).Items.Add(new MenuItem { ItemId = LayoutInflater.IdOf(resources, item), Title = resources.Text(LayoutInflater.Attribute(item, "title")) });
        }
    }

    public class LayoutInflater
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        readonly Context context;

        internal LayoutInflater(Context context) { this.context = context; }

        internal static string Attribute(XElement e, string name) => (string)e.Attribute(android + name);

        internal static int IdOf(Android.Content.Res.Resources resources, XElement e)
        {
            var id = Attribute(e, "id");
            return id == null ? 0 : resources.GetIdentifier(id.Substring(id.IndexOf('/') + 1), "id", null);
        }

        /// <summary>
        /// root is ignored: the view is not added to it, and the inflated view itself is returned,
        /// where Android returns root when one is given.
        /// </summary>
        public View Inflate(int resource, ViewGroup root)
        {
            return Create(System.Xml.Linq.XDocument.Load(context.Resources.File(resource, "layout")).Root);
        }

        /// <summary>A view of the element's class (a plain name is a widget of Android.Widget or Android.Views).</summary>
        View Create(XElement e)
        {
            var name = e.Name.LocalName;
            var type = typeof(View).Assembly.GetTypes().FirstOrDefault(t => typeof(View).IsAssignableFrom(t) && (name.Contains('.')
                ? string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase)
                : t.Namespace is "Android.Widget" or "Android.Views" && t.Name == name)) ?? throw new InvalidOperationException($"Binary XML file: Error inflating class {name}");
            var view = (View)Activator.CreateInstance(type, context);
            var resources = context.Resources;
            view.Id = IdOf(resources, e);
            view.Visibility = Attribute(e, "visibility") switch { "gone" => ViewStates.Gone, "invisible" => ViewStates.Invisible, _ => ViewStates.Visible };
            if (view is Android.Widget.TextView text)
            {
                text.Text = resources.Text(Attribute(e, "text")) ?? "";
                text.Hint = resources.Text(Attribute(e, "hint"));
                text.InputType = Attribute(e, "inputType");
            }
            foreach (var child in e.Elements()) view.Children.Add(Create(child));
            return view;
        }
    }
}

namespace Android.Views.InputMethods
{
    public enum ShowFlags
    {
        Implicit = 1,
        Forced = 2,
    }

    public enum HideSoftInputFlags
    {
        None = 0,
    }

    /// <summary>The text host has no soft keyboard to show or hide.</summary>
    public class InputMethodManager : Java.Lang.Object
    {
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) => true;

        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, int flags) => true;

        public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags)
        {
        }
    }
}
