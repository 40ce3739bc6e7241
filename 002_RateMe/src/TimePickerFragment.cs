/*
 * A DialogFragment that opens a 24-hour TimePickerDialog at the application's CurrentTime and
 * passes the picked time to the callback given to NewInstance.
 */
using System;
using Android.App;
using Android.OS;
using AndroidX.Fragment.App;

namespace RateMe
{
    /// <summary>
    /// A time picker that opens at MainApplication.CurrentTime and hands the picked time of day on.
    /// </summary>
    public class TimePickerFragment : DialogFragment, TimePickerDialog.IOnTimeSetListener
    {
        public static readonly string TAG = "X:" + typeof(TimePickerFragment).Name.ToUpper();
        /// <summary>
        /// No-op default for fragments built without NewInstance.
        /// </summary>
        private Action<DateTime> timeSelectedHandler = delegate { };

        public static TimePickerFragment NewInstance(Action<DateTime> onTimeSelected)
        {
            return new TimePickerFragment { timeSelectedHandler = onTimeSelected };
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var current = ((MainApplication)Activity.Application).CurrentTime;
            return new TimePickerDialog(Activity, this, current.Hour, current.Minute, true);
        }

        public void OnTimeSet(TimePicker view, int hourOfDay, int minute)
        {
            // Keeps only the time of day and lays it on today's date: 14 and 30 give today at
            // 14:30, whatever date CurrentTime had.
            timeSelectedHandler(DateTime.Today.AddHours(hourOfDay).AddMinutes(minute));
        }
    }
}
