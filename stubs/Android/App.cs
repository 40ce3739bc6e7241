// Stand-in for Mono.Android's Android.App: the application and its activities as the text host
// runs them, and dialogs that the host shows under the screen.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using StandIn;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public bool Debuggable { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
    }

    public class Application : ContextWrapper
    {
        public Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>The application object of the process.</summary>
        public static Context Context { get; internal set; }

        public virtual void OnCreate()
        {
        }
    }

    public class Activity : ContextWrapper
    {
        public Application Application => (Application)Application.Context;

        public bool IsFinishing { get; private set; }

        public MenuInflater MenuInflater => new MenuInflater(this);

        public LayoutInflater LayoutInflater => new LayoutInflater(this);

        internal View ContentView { get; private set; }

        internal Menu OptionsMenu { get; } = new Menu();

        internal bool HomeAsUp { get; set; }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnResume()
        {
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public virtual void OnBackPressed() => Finish();

        /// <summary>
        /// Only sets IsFinishing, and no pause, stop or destroy callbacks follow, unlike Android,
        /// which runs them after finish.
        /// </summary>
        public virtual void Finish() => IsFinishing = true;

        internal void Create() => OnCreate(null);

        internal void Resume() => OnResume();

        public void SetContentView(int layoutResID) => ContentView = LayoutInflater.Inflate(layoutResID, null);

        public T FindViewById<T>(int id) where T : View => ContentView?.FindViewById<T>(id);
    }

    public class Dialog : Java.Lang.Object
    {
        public Dialog(Context context) { Context = context; }

        public Context Context { get; }

        public void Show() => TextHost.Dialogs.Add(this);

        public void Dismiss() => TextHost.Dialogs.Remove(this);

        /// <summary>The lines the screen shows under the dialog's head.</summary>
        internal virtual IEnumerable<string> Lines => new string[0];

        internal virtual string Head => "-- dialog --";
    }

    public class DatePicker : FrameLayout
    {
        public DatePicker(Context context) : base(context)
        {
        }
    }

    public class TimePicker : FrameLayout
    {
        public TimePicker(Context context) : base(context)
        {
        }
    }

    public class DatePickerDialog : Dialog
    {
        /// <param name="monthOfYear">0 for January, as in Java.</param>
        public DatePickerDialog(Context context, IOnDateSetListener listener, int year, int monthOfYear, int dayOfMonth) : base(context)
        {
            Listener = listener;
            Date = new DateTime(year, monthOfYear + 1, dayOfMonth);
        }

        internal IOnDateSetListener Listener { get; }

        internal DateTime Date { get; }

        internal override string Head => $"-- date picker: {Date:yyyy-MM-dd} --";

        public interface IOnDateSetListener
        {
            void OnDateSet(DatePicker view, int year, int month, int dayOfMonth);
        }
    }

    public class TimePickerDialog : Dialog
    {
        public TimePickerDialog(Context context, IOnTimeSetListener listener, int hourOfDay, int minute, bool is24HourView) : base(context)
        {
            Listener = listener;
            // is24HourView is ignored here, while Android uses it to choose between a 12-hour and
            // a 24-hour clock.
            Time = new TimeSpan(hourOfDay, minute, 0);
        }

        internal IOnTimeSetListener Listener { get; }

        internal TimeSpan Time { get; }

        internal override string Head => $"-- time picker: {Time:hh\\:mm} --";

        public interface IOnTimeSetListener
        {
            void OnTimeSet(TimePicker view, int hourOfDay, int minute);
        }
    }
}
