// Stand-in for Google.Android.Material: a snackbar the text host prints as `snackbar: <text>
// [<action>]`, whose action the host's `snackbar` command presses; its text view has Material's
// own id snackbar_text (res/values/ids.xml beside it).
using System;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Google.Android.Material.Snackbar
{
    public class Snackbar : Java.Lang.Object
    {
        public const int LengthIndefinite = -2;
        readonly TextView text;
        string action;
        Action<global::Android.Views.View> listener;

        Snackbar(global::Android.Views.View view, string text)
        {
            this.text = new TextView(view.Context) { Text = text, Id = view.Context.Resources.GetIdentifier("snackbar_text", "id", null) };
            View = new SnackbarLayout(view.Context);
            View.Children.Add(this.text);
        }

        public global::Android.Views.View View { get; }

        /// <summary>
        /// The duration is ignored here, unlike Material, where it sets how long the snackbar
        /// stays; SetActionTextColor below also ignores its colour.
        /// </summary>
        public static Snackbar Make(global::Android.Views.View view, string text, int duration) => new Snackbar(view, text);

        public Snackbar SetAction(int resId, Action<global::Android.Views.View> listener)
        {
            action = text.Context.GetString(resId);
            this.listener = listener;
            return this;
        }

        public Snackbar SetActionTextColor(int color) => this;

        public void Show() => StandIn.TextHost.ShowSnackbar(text.Context, $"snackbar: {text.Text}" + (action == null ? "" : $" [{action}]"), listener == null ? null : () => listener(View));

        public class SnackbarLayout : LinearLayout
        {
            public SnackbarLayout(Context context) : base(context)
            {
            }
        }
    }
}

namespace Google.Android.Material.TextField
{
    public class TextInputLayout : LinearLayout
    {
        public TextInputLayout(Context context) : base(context)
        {
        }
    }
}

namespace Google.Android.Material.Button
{
    public class MaterialButton : global::Android.Widget.Button
    {
        public MaterialButton(Context context) : base(context)
        {
        }
    }
}
