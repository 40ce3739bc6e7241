// Stand-in for Mono.Android's Android.Widget and Android.Text: widgets that keep their state (a
// TextView its text, a Switch its state, a Spinner its selection), toasts printed by the text host.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Views;

namespace Android.Text
{
    /// <summary>
    /// Widgets keep in fields what the host's screen prints through State. A Spinner reads its item
    /// texts from an ArrayAdapter, which holds the string list it is given.
    /// </summary>
    public interface IInputFilter
    {
        /// <summary>The text as the filter lets it stand.</summary>
        string Filter(string text);
    }

    public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        readonly int max;

        public InputFilterLengthFilter(int max) { this.max = max; }

        public string Filter(string text) => text.Length > max ? text.Substring(0, max) : text;
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text) { Text = text; }

        public IEnumerable<char> Text { get; }
    }
}

namespace Android.Widget
{
    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public class Toast : Java.Lang.Object
    {
        readonly string text;

        Toast(string text) { this.text = text; }

        /// <summary>
        /// context and duration are ignored. Show prints the text as a host event line, where
        /// Android shows a timed popup.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show() => StandIn.TextHost.Event($"toast: {text}");
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }

        protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context)
        {
        }
    }

    public class Space : View
    {
        public Space(Context context) : base(context)
        {
        }
    }

    public class TextView : View
    {
        string text = "";
        IInputFilter[] filters = new IInputFilter[0];

        public TextView(Context context) : base(context)
        {
        }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        /// <summary>Setting the text runs it through the input filters and fires TextChanged.</summary>
        public string Text
        {
            get => text;
            set
            {
                text = filters.Aggregate(value ?? "", (t, f) => f.Filter(t));
                TextChanged?.Invoke(this, new TextChangedEventArgs(text));
            }
        }

        public string Hint { get; set; }

        internal string InputType { get; set; }

        public void SetFilters(IInputFilter[] filters) => this.filters = filters;

        /// <summary>
        /// SetMaxLines and the padding, height and line calls below do nothing here, where Android
        /// changes the view's layout.
        /// </summary>
        public void SetMaxLines(int maxLines)
        {
        }

        public void SetPadding(int left, int top, int right, int bottom)
        {
        }

        public void SetPaddingRelative(int start, int top, int end, int bottom)
        {
        }

        public void SetMinHeight(int minHeight)
        {
        }

        public void SetMinLines(int minLines)
        {
        }

        internal override string State => $"\"{Text}\"" + (Text == "" && Hint != null ? $" (hint: {Hint})" : "");
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    public class CompoundButton : Button
    {
        public CompoundButton(Context context) : base(context)
        {
        }

        public bool Checked { get; set; }

        /// <summary>A touch toggles the state, then the click listeners run.</summary>
        public override bool PerformClick()
        {
            Checked = !Checked;
            return base.PerformClick();
        }

        internal override string State => $"\"{Text}\" [{(Checked ? "on" : "off")}]";
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context)
        {
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context)
        {
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public Drawable Drawable { get; private set; }

        /// <summary>Resource 0 shows no image.</summary>
        public void SetImageResource(int resId) => Drawable = resId == 0 ? null : AndroidX.Core.Content.ContextCompat.GetDrawable(Context, resId);

        public void SetImageBitmap(Bitmap bm) => Drawable = bm == null ? null : new BitmapDrawable(bm);

        public void SetImageDrawable(Drawable drawable) => Drawable = drawable;

        internal override string State => "image=" + (Drawable?.Source ?? "none");
    }

    public class AdapterView : ViewGroup
    {
        public AdapterView(Context context) : base(context)
        {
        }

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(int position) { Position = position; }

            public int Position { get; }
        }
    }

    public class Spinner : AdapterView
    {
        ArrayAdapter adapter;

        public Spinner(Context context) : base(context)
        {
        }

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public ArrayAdapter Adapter
        {
            get => adapter;
            // A null adapter throws here on Count, where Android's Spinner accepts null.
            set { adapter = value; SelectedItemPosition = value.Count > 0 ? 0 : -1; }
        }

        public int SelectedItemPosition { get; private set; } = -1;

        public int DropDownWidth { get; set; }

        /// <summary>A position the adapter has not is ignored; a new one fires ItemSelected.</summary>
        public void SetSelection(int position)
        {
            if (adapter == null || position < 0 || position >= adapter.Count || position == SelectedItemPosition) return;
            SelectedItemPosition = position;
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(position));
        }

        public void SetSelection(int position, bool animate) => SetSelection(position);

        internal override string State => SelectedItemPosition < 0 ? "#-1" : $"#{SelectedItemPosition} \"{adapter.GetItem(SelectedItemPosition)}\"";
    }

    public class ArrayAdapter : Java.Lang.Object
    {
        readonly IList<string> items;

        public ArrayAdapter(Context context, int textViewResourceId, IList<string> objects) { items = objects; }

        public static ArrayAdapter CreateFromResource(Context context, int textArrayResId, int textViewResId) => new ArrayAdapter(context, textViewResId, context.Resources.GetStringArray(textArrayResId));

        public int Count => items.Count;

        public string GetItem(int position) => items[position];

        /// <summary>
        /// This does nothing here; Android sets the layout of the drop-down rows.
        /// </summary>
        public void SetDropDownViewResource(int resource)
        {
        }

        public void SetNotifyOnChange(bool notifyOnChange)
        {
        }
    }
}
