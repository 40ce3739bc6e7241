/*
 * A DialogFragment that opens a DatePickerDialog at the application's CurrentTime and passes the
 * picked date to the callback given to NewInstance.
 */
using System;
using Android.App;
using Android.OS;
using AndroidX.Fragment.App;

namespace RateMe
{
    /// <summary>
    /// A date picker that opens at MainApplication.CurrentTime and hands the picked date on.
    /// </summary>
    public class DatePickerFragment : DialogFragment, DatePickerDialog.IOnDateSetListener
    {
        public static readonly string TAG = "X:" + typeof(DatePickerFragment).Name.ToUpper();
        /// <summary>
        /// A no-op default, so OnDateSet has a target when the fragment is built without
        /// NewInstance.
        /// </summary>
        private Action<DateTime> dateSelectedHandler = delegate { };

        public static DatePickerFragment NewInstance(Action<DateTime> onDateSelected)
        {
            return new DatePickerFragment { dateSelectedHandler = onDateSelected };
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var current = ((MainApplication)Activity.Application).CurrentTime;
            // DatePickerDialog counts months from 0.
            return new DatePickerDialog(Activity, this, current.Year, current.Month - 1, current.Day);
        }

        public void OnDateSet(DatePicker view, int year, int month, int dayOfMonth)
        {
            // Undoes the 0-based month: month 0 with day 15 becomes the 15th of January of the
            // given year.
            dateSelectedHandler(new DateTime(year, month + 1, dayOfMonth));
        }
    }
}
