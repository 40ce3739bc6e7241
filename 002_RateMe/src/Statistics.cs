/*
 * Shows how stored ratings score over a chosen period and lets the user export, delete or
 * password-protect them. OnCreate loads the "Records" preference JSON once into Results and wires
 * the controls. OnResume and every spinner or picker change call SetPerformanceScore, which counts
 * votes by stored value from Results and scores 0 to 100 from GetVotesAsScoreValue, a separate and
 * possibly shifted copy cached in ResultScores. SetPerformanceTrend charts six months of the same
 * score, and ConvertRecordsForExport builds the DataSet that ExportData writes as XML. The
 * ImageCount preference, 0, 1 or 2, governs the counted values, multiplier, visible rows and
 * export columns.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Android.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using AndroidX.AppCompat.App;
using Microcharts;
using Microcharts.Droid;
using Xamarin.Essentials;
using Newtonsoft.Json;
using System.Globalization;
using RateMe.Helpers;
using System.Threading.Tasks;
using Java.Util;
using AndroidX.Core.Content;
using System.Data;
using static Android.Graphics.Paint;
using Google.Android.Material.Snackbar;
using AndroidX.Core.App;
using System.IO;
using Save = Android.Provider.Settings;
using static Android.Provider.Settings;
using Android.Views.InputMethods;
using AndroidX.Core.Content.Resources;
using Plugin.StoreReview;
using static Android.Views.WindowManagerLayoutParams;
using SkiaSharp;
using AndroidX.Core.View;
using AndroidX.Fragment.App;
using FragmentManager = AndroidX.Fragment.App.FragmentManager;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
using AndroidX.AppCompat.Widget;
using System.Runtime.Versioning;

namespace RateMe
{
    [Activity(Label = "@string/StatisticsName", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, ScreenOrientation = ScreenOrientation.Portrait)]
    public partial class Statistics : AppCompatActivity
    {
        /// <summary>
        /// Application context cast to MainApplication. It supplies templates by id and the package
        /// manager for the install date, and its CurrentTime is set before each picker opens.
        /// </summary>
        MainApplication ApplicationState = (MainApplication)MainApplication.Context;
        private Spinner TimePeriodSpinner;
        private ArrayAdapter DateRangeOptionsAdapter;
        private ChartView PerformanceScoreChart;
        private ChartView PerformanceTrendChart;
        private Switch passwordButton;
        private Space FirstScoreSpace;
        private ImageView PerformanceImageView;
        private AppCompatImageView Score1ImageView;
        private AppCompatImageView Score2ImageView;
        private AppCompatImageView Score3ImageView;
        private AppCompatImageView Score4ImageView;
        private AppCompatImageView Score5ImageView;
        private TextView ShowResponsesDescriptionTextView;
        private LinearLayout FirstScoreLinearLayout;
        private LinearLayout FifthScoreLinearLayout;
        private LinearLayout DatePeriodLinearLayout;
        private LinearLayout TimePeriodLinearLayout;
        private TextView IncreaseSinceLastWeekTextView;
        private TextView SelectedPeriodScoreTextView;
        private TextView Score1TextView;
        private TextView Score2TextView;
        private TextView Score3TextView;
        private TextView Score4TextView;
        private TextView Score5TextView;
        /// <summary>
        /// Assigned by SetButtonImages before its loop. LoadCustomImage falls back to this
        /// template, so it must be set before any custom image is loaded.
        /// </summary>
        private Template SelectedTemplate;
        private Button ShowResponsesButton;
        private Button ScoreDateFromButton;
        private Button ScoreDateToButton;
        private Button ScoreTimeFromButton;
        private Button ScoreTimeToButton;
        /// <summary>
        /// Request code sent with the storage permission request.
        /// </summary>
        private const int REQUEST_WRITE_EXTERNAL = 0;
        private RelativeLayout layout;
        /// <summary>
        /// Records exactly as stored in preferences, loaded only in OnCreate. Vote counts, the
        /// export, the export file name and the response count all read this list, so its Record
        /// values are never shifted.
        /// </summary>
        private List<Records> Results;
        /// <summary>
        /// Cache filled by GetVotesAsScoreValue from its own deserialization, so shifting its
        /// Record values leaves Results untouched. OnResume sets it to null to force a reload.
        /// </summary>
        private List<Records> ResultScores;
        /// <summary>
        /// Number of records whose Response is neither null nor empty, counted once in OnCreate. It
        /// gates the Show Responses button and feeds the plural description text.
        /// </summary>
        private int AllResponsesCount;
        /// <summary>
        /// Date of the earliest record, or DateTime's default value when no records were loaded. It
        /// is the fallback start of the custom range and goes into the export file name.
        /// </summary>
        private DateTime firstResult;
        private static Toast CurrentToast;

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            Finish();
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.toolbar_options, menu);
            return true;
        }

        /// <summary>
        /// The options item opens Options, and the Up arrow (Android.Resource.Id.Home, enabled in
        /// OnCreate) closes this screen. A null item reports not handled, and any other id goes to
        /// the base class.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item != null)
            {
                switch (item.ItemId)
                {
                    case Resource.Id.optionsMenu:
                        StartActivity(typeof(Options));
                        return true;
                    case Android.Resource.Id.Home:
                        Finish();
                        return true;
                }
                return base.OnOptionsItemSelected(item);
            }
            return false;
        }

        /// <summary>
        /// Loads the five score images. Each comes from a custom file path saved under its
        /// ButtonNImageURI key, or from the selected template's drawable at the same index when
        /// that preference is empty. Returns true when any image fell back and its custom path
        /// preference was cleared. The list must hold at most five views, because index i also
        /// reads the five-key list and the template's image list.
        /// </summary>
        private bool SetButtonImages(List<AppCompatImageView> imageButtonsList)
        {
            var result = false;
            var customImagesURIList = new List<string> { "Button1ImageURI", "Button2ImageURI", "Button3ImageURI", "Button4ImageURI", "Button5ImageURI" };
            // Template id 1 is used when none has been chosen. The result is kept in the field so
            // that LoadCustomImage's fallbacks use the same template.
            SelectedTemplate = ApplicationState.GetTemplateById(Preferences.Get("ImageButtonTemplateIDSelected", 1));

            // Index i links the view, its preference key and the template image, so all three
            // lists must share the same order.
            for (var i = 0; i <= imageButtonsList.Count - 1; i++)
            {
                var currentImageURI = Preferences.Get(customImagesURIList[i], "");

                if (!string.IsNullOrEmpty(currentImageURI))
                {
                    result = LoadCustomImage(result, imageButtonsList, customImagesURIList, i, currentImageURI);
                }
                else
                {
                    result = LoadTemplateImage(result, imageButtonsList, customImagesURIList, SelectedTemplate, i);
                }
            }
            return result;
        }

        /// <summary>
        /// Resolves the template image name to a drawable id in this package and shows it. Any
        /// exception, such as a template with fewer images than index i, is reported to App Center.
        /// The slot's custom path is then cleared and true is returned. Otherwise the incoming
        /// result is passed back unchanged.
        /// </summary>
        private bool LoadTemplateImage(bool result, List<AppCompatImageView> imageButtonsList, List<string> customImagesURIList, Template selectedTemplate, int i)
        {
            try
            {
                imageButtonsList[i].SetImageResource(Resources.GetIdentifier(selectedTemplate.TemplateImages[i].Image, "drawable", PackageName));
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                Preferences.Set(customImagesURIList[i], string.Empty);
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Shows the bitmap at the custom path. When the file is missing or cannot be decoded, it
        /// falls back to the template image. In both fallback cases the path preference is cleared,
        /// so later loads go straight to the template, and true is returned.
        /// </summary>
        private bool LoadCustomImage(bool result, List<AppCompatImageView> imageButtonsList, List<string> customImagesURIList, int i, string currentImageURI)
        {
            if (File.Exists(currentImageURI))
            {
                try
                {
                    // BitmapFactory.DecodeFile returns null rather than throwing for data it
                    // cannot decode. The null is turned into an exception so it reaches the same
                    // fallback as any other failure.
                    imageButtonsList[i].SetImageBitmap(Android.Graphics.BitmapFactory.DecodeFile(currentImageURI) ?? throw new InvalidDataException("Cannot decode " + currentImageURI));
                }
                catch (Exception ex)
                {
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                    LoadTemplateImage(result, imageButtonsList, customImagesURIList, SelectedTemplate, i);
                    Preferences.Set(customImagesURIList[i], string.Empty);
                    result = true;
                }
            }
            else
            {
                LoadTemplateImage(result, imageButtonsList, customImagesURIList, SelectedTemplate, i);
                Preferences.Set(customImagesURIList[i], string.Empty);
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Rebuilds the screen each time it becomes visible, since Options may have changed
        /// ImageCount, the images or the template meanwhile. ResultScores is cleared first so the
        /// score and trend reload the stored records and reshift them under the current ImageCount.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            ResultScores = null;
            SetImageButtonsVisibility();
            // The last spinner position is kept in DateRangeOptionsPosition, default 0 (today), so
            // the score matches the period chosen before leaving.
            SetPerformanceScore(Preferences.Get("DateRangeOptionsPosition", 0));
            SetPerformanceTrend();
            SetCustomDateRangeVisibility();
            // The views are passed in the same order as their preference keys and the template
            // images: Score1 to Score5.
            SetButtonImages(new List<AppCompatImageView> { Score1ImageView, Score2ImageView, Score3ImageView, Score4ImageView, Score5ImageView });
            UpdateAnswersTextView();
        }

        /// <summary>
        /// Puts the spinner back at the saved position and shows the custom date and time rows only
        /// for position 5, the custom range.
        /// </summary>
        private void SetCustomDateRangeVisibility()
        {
            int currentDateSelected = Preferences.Get("DateRangeOptionsPosition", 0);
            TimePeriodSpinner.SetSelection(currentDateSelected);
            SetCurrentCustomDateRangeSelections(currentDateSelected == 5);
        }

        /// <summary>
        /// Looks up the views, loads passwords and records from preferences and attaches the
        /// handlers. The views and Results must exist before any handler runs. OnResume, which
        /// comes after this, does the first drawing of scores and charts.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.activity_statistics);

            var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.ToolBar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            layout = FindViewById<RelativeLayout>(Resource.Id.RLMain);
            FirstScoreSpace = FindViewById<Space>(Resource.Id.FirstScoreSpace);
            TimePeriodSpinner = FindViewById<Spinner>(Resource.Id.TimePeriodSpinner); 
            Score1TextView = FindViewById<TextView>(Resource.Id.Score1TextView);
            Score2TextView = FindViewById<TextView>(Resource.Id.Score2TextView);
            Score3TextView = FindViewById<TextView>(Resource.Id.Score3TextView);
            Score4TextView = FindViewById<TextView>(Resource.Id.Score4TextView);
            Score5TextView = FindViewById<TextView>(Resource.Id.Score5TextView);
            IncreaseSinceLastWeekTextView = FindViewById<TextView>(Resource.Id.IncreaseSinceLastWeekTextView);
            SelectedPeriodScoreTextView = FindViewById<TextView>(Resource.Id.SelectedPeriodScoreTextView);
            ShowResponsesDescriptionTextView = FindViewById<TextView>(Resource.Id.ShowResponsesDescriptionTextView);
            FirstScoreLinearLayout = FindViewById<LinearLayout>(Resource.Id.FirstScoreLinearLayout);
            FifthScoreLinearLayout = FindViewById<LinearLayout>(Resource.Id.FifthScoreLinearLayout);
            TimePeriodLinearLayout = FindViewById<LinearLayout>(Resource.Id.TimePeriodLinearLayout);
            DatePeriodLinearLayout = FindViewById<LinearLayout>(Resource.Id.DatePeriodLinearLayout);
            PerformanceImageView = FindViewById<AppCompatImageView>(Resource.Id.PerformanceImageView);
            Score1ImageView = FindViewById<AppCompatImageView>(Resource.Id.Score1ImageView);
            Score2ImageView = FindViewById<AppCompatImageView>(Resource.Id.Score2ImageView);
            Score3ImageView = FindViewById<AppCompatImageView>(Resource.Id.Score3ImageView);
            Score4ImageView = FindViewById<AppCompatImageView>(Resource.Id.Score4ImageView);
            Score5ImageView = FindViewById<AppCompatImageView>(Resource.Id.Score5ImageView);
            PerformanceScoreChart = FindViewById<ChartView>(Resource.Id.PerformanceScoreChart); 
            PerformanceTrendChart = FindViewById<ChartView>(Resource.Id.PerformanceTrendChart);
            var ExportButton = FindViewById<Button>(Resource.Id.ExportButton);
            var DeleteAllRecordsButton = FindViewById<Button>(Resource.Id.DeleteAllRecordsButton);
            ShowResponsesButton = FindViewById<Button>(Resource.Id.ShowResponsesButton);
            ScoreTimeFromButton = FindViewById<Button>(Resource.Id.ScoreTimeFromButton);
            ScoreTimeToButton = FindViewById<Button>(Resource.Id.ScoreTimeToButton);
            ScoreDateFromButton = FindViewById<Button>(Resource.Id.ScoreDateFromButton);
            ScoreDateToButton = FindViewById<Button>(Resource.Id.ScoreDateToButton);
            passwordButton = FindViewById<Switch>(Resource.Id.passwordButton);
            var passwords = new List<Passwords>();//Get passwords from shared preferences
            // A missing or empty Passwords preference leaves the list empty and the switch
            // unchecked. An empty string is also what unchecking the switch saves, so both cases
            // read the same way.
            if (Preferences.ContainsKey("Passwords") && !string.IsNullOrEmpty(Preferences.Get("Passwords", "")))
            {
                passwords = JsonConvert.DeserializeObject<List<Passwords>>(Preferences.Get("Passwords", ""));
            }
            if (passwords.Count > 0) //If passwords exist set save password passwords button to checked.
            {
                passwordButton.Checked = true;
            }
            
            // A missing or empty Records preference, as after Delete All, gives an empty list
            // rather than null. Every count below can therefore run without a null check.
            Results = new List<Records>();
            if (Preferences.ContainsKey("Records") && !string.IsNullOrEmpty(Preferences.Get("Records", "")))
            {
                Results = JsonConvert.DeserializeObject<List<Records>>(Preferences.Get("Records", ""));
            }
            if (Results.Count != 0)
            {
                // The earliest date is found by sorting on Date. With no records the field keeps
                // its default value.
                firstResult = Results.OrderBy(x => x.Date).FirstOrDefault().Date;
            }
            AllResponsesCount = Results.Where(r => !string.IsNullOrEmpty(r.Response)).Count();

            // Exporting needs at least one record. With none, a short toast is shown instead.
            ExportButton.Click += (a, c) => {

                if (Results.Count != 0)
                {
                    ExportData();
                }
                else
                {
                    DisplayToast(GetString(Resource.String.NoResultToExportText), ToastLength.Short);
                }
            };

            passwordButton.Click += (a, c) => {
                if (!passwordButton.Checked) //If passwords button is being unchecked save object with empty values to clear any previous saved passwords
                {
                    Preferences.Set("Passwords", "");
                    DisplayToast(GetString(Resource.String.PasswordsRemovedText), ToastLength.Short);
                }
                else //Show popup to record new password
                {
                    // The dialog is not cancelable, so the switch always ends in a state the user
                    // chose. OkClicked saves the password or unchecks the switch, and Cancel
                    // unchecks it and hides the keyboard.
                    var inflater = LayoutInflater;
                    var alertLayout = inflater.Inflate(Resource.Layout.AlertDialogEditText, null);
                    var passwordInput = (EditText)alertLayout.FindViewById(Resource.Id.userinput);
                    var alert = new AlertDialog.Builder(this, Resource.Style.PassDialog);
                    alert.SetView(alertLayout);
                    alert.SetPositiveButton (GetString(Resource.String.OkButton), OkClicked);
                    alert.SetCancelable(false);
                    alert.SetNegativeButton(GetString(Resource.String.CancelButton), delegate {
                        passwordButton.Checked = false;
                        HideKeyboard(passwordInput);
                    });
                    alert.Create().Show();
                    ShowKeyboard(passwordInput);
                }
            };

            // Confirming saves an empty Records string, which every loader here treats as no
            // records, then closes the screen. Results in memory is not rebuilt, since the
            // activity finishes.
            DeleteAllRecordsButton.Click += (a, c) => {
                var alert = new AlertDialog.Builder(this, Resource.Style.PassDialog);
                alert.SetMessage(GetString(Resource.String.DeleteAllResultsMesageText));
                alert.SetPositiveButton(GetString(Resource.String.YesDeleteText), delegate {
                    Preferences.Set("Records", "");
                    DisplayToast(GetString(Resource.String.RecordDeletedToastText), ToastLength.Short);
                    Finish();

                }); 
                alert.SetNegativeButton(GetString(Resource.String.CancelButton), delegate {
                });
                alert.Create().Show();
            };

            // The spinner items come from the DateRangeOptions string array. Their positions 0 to
            // 5 are the cases of SetPerformanceScore, and 5 is the custom range.
            DateRangeOptionsAdapter = ArrayAdapter.CreateFromResource(this, Resource.Array.DateRangeOptions, Android.Resource.Layout.SimpleSpinnerItem); 
            DateRangeOptionsAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            DateRangeOptionsAdapter.SetNotifyOnChange(true);
            TimePeriodSpinner.Adapter = DateRangeOptionsAdapter;
            TimePeriodSpinner.SetSelection(int.MinValue, true);
            // Each selection saves its position for OnResume to restore, then recomputes counts,
            // score and change for that period.
            TimePeriodSpinner.ItemSelected += (a, c) =>
            {
                Preferences.Set("DateRangeOptionsPosition", TimePeriodSpinner.SelectedItemPosition);
                SetPerformanceScore(TimePeriodSpinner.SelectedItemPosition);
            };
            // Each picker button opens at the saved value or its default. Times default to
            // DateSettings, the start date to the first record or the install date, and the end
            // date to now.
            ScoreTimeFromButton.Click += (sender, e) =>
            {
                SetSelectedTime(Preferences.Get("CustomDateRangeFromTime", CustomDateRangeFromTimeDefault()), "CustomDateRangeFromTime", ScoreTimeFromButton);                               
            };
            ScoreTimeToButton.Click += (sender, e) =>
            {
                SetSelectedTime(Preferences.Get("CustomDateRangeToTime", CustomDateRangeToTimeDefault()), "CustomDateRangeToTime", ScoreTimeToButton);
            };
            ScoreDateFromButton.Click += (sender, e) =>
            {
                SetSelectedDate(Preferences.Get("CustomDateRangeFromDate", CustomDateRangeFromDateDefault()), "CustomDateRangeFromDate", ScoreDateFromButton);
            };
            ScoreDateToButton.Click += (sender, e) =>
            {
                SetSelectedDate(Preferences.Get("CustomDateRangeToDate", CustomDateRangeToDateDefault()), "CustomDateRangeToDate", ScoreDateToButton);
            };
            // With no written responses a toast replaces the responses screen, so ShowAnswers runs
            // only when AllResponsesCount is above zero.
            ShowResponsesButton.Click += (sender, e) =>
            {
            if (AllResponsesCount == 0)
            {
                DisplayToast(GetString(Resource.String.NoReviewsDescription), ToastLength.Short);
                return;
            }            
            ShowAnswers();
            };
            // Both prompts run once per activity creation, after all views and handlers exist.
            ShowReviewAppDialog();
            ShowPendingPurchasesAlert();
        }

        /// <summary>
        /// Shows or hides the custom range rows. When shown, the four buttons are labelled with the
        /// saved values, or their defaults, in short time and date formats.
        /// </summary>
        private void SetCurrentCustomDateRangeSelections(bool enabled)
        {
            SetCustomPeriodPickersVisibility(enabled);
            if (enabled)
            {
                ScoreTimeFromButton.Text = Preferences.Get("CustomDateRangeFromTime", CustomDateRangeFromTimeDefault()).ToShortTimeString();
                ScoreTimeToButton.Text = Preferences.Get("CustomDateRangeToTime", CustomDateRangeToTimeDefault()).ToShortTimeString();

                ScoreDateFromButton.Text = Preferences.Get("CustomDateRangeFromDate", CustomDateRangeFromDateDefault()).ToShortDateString();
                ScoreDateToButton.Text = Preferences.Get("CustomDateRangeToDate", CustomDateRangeToDateDefault()).ToShortDateString(); 
            }
        }

        private DateTime CustomDateRangeFromTimeDefault()
        {
            var date = new DateSettings();
            return date.TimeFromDefault;
        }

        private DateTime CustomDateRangeToTimeDefault()
        {
            var date = new DateSettings();
            return date.TimeToDefault;
        }

        /// <summary>
        /// Default start of the custom range: the earliest record date or, with no records, the
        /// app's first install time. FirstInstallTime counts milliseconds since the Unix epoch, so
        /// it is added to the UTC epoch built here.
        /// </summary>
        private DateTime CustomDateRangeFromDateDefault()
        {
            var date = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
         
            if (Results.Count == 0)
            {
                //get date app was installed
                return date.AddMilliseconds(ApplicationState.PackageManager.GetPackageInfo(ApplicationState.PackageName, 0).FirstInstallTime);
            }

            return firstResult;
        }

        private void AddRandomVotes(List<Records> list, int days)
        {
        }

        /// <summary>
        /// Default end of the custom range is the current local time.
        /// </summary>
        private static DateTime CustomDateRangeToDateDefault()
        {
            return DateTime.Now;
        }

        /// <summary>
        /// Gone removes both rows from the layout, so they take no space while another period is
        /// chosen.
        /// </summary>
        private void SetCustomPeriodPickersVisibility(bool enabled)
        {
            if (enabled)
            {
                TimePeriodLinearLayout.Visibility = ViewStates.Visible;
                DatePeriodLinearLayout.Visibility = ViewStates.Visible;
            }
            else
            {
                TimePeriodLinearLayout.Visibility = ViewStates.Gone;
                DatePeriodLinearLayout.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Shows the change against last week. A non-negative change gets a plus sign and the
        /// upside_down image. A negative one keeps the minus sign from formatting and shows
        /// sun_small. F0 rounds to a whole number, so 5.6 shows as "+6" and -12.3 as "-12".
        /// </summary>
        private void SetPerformanceIncrease(double score, bool increase)
        {
            if (!increase)
            {
                IncreaseSinceLastWeekTextView.Text = score.ToString("F0", CultureInfo.InvariantCulture);
                PerformanceImageView.SetImageResource(Resource.Drawable.sun_small);
            }
            else
            {
                IncreaseSinceLastWeekTextView.Text = "+" + score.ToString("F0", CultureInfo.InvariantCulture);
                PerformanceImageView.SetImageResource(Resource.Drawable.upside_down);
            }
        }

        /// <summary>
        /// Opens the time picker at time. When a time is picked, it is saved under settingsKey,
        /// shown on the button, and the screen is recomputed as position 5. That position is passed
        /// explicitly because only the custom range reads these values.
        /// </summary>
        private void SetSelectedTime(DateTime time, string settingsKey, Button currentButton)
        {
            TimePickerFragment frag = TimePickerFragment.NewInstance(delegate (DateTime _time)
            {
              Preferences.Set(settingsKey, _time);
              currentButton.Text = _time.ToShortTimeString();
              SetPerformanceScore(5);
            });
            FragmentManager fragmentManager = this.SupportFragmentManager;
            // The starting value goes on the shared application object, not into the fragment, so
            // it has to be set before Show.
            ApplicationState.CurrentTime = time;
            frag.Show(fragmentManager, TimePickerFragment.TAG);
        }

        /// <summary>
        /// Same flow as SetSelectedTime, for dates: save under settingsKey, show the short date on
        /// the button and recompute the custom range.
        /// </summary>
        private void SetSelectedDate(DateTime date, string settingsKey, Button currentButton)
        {
            DatePickerFragment frag = DatePickerFragment.NewInstance(delegate (DateTime time)
            {
                Preferences.Set(settingsKey, time);
                currentButton.Text = time.ToShortDateString();
                SetPerformanceScore(5);
            });

            FragmentManager fragmentManager = this.SupportFragmentManager;
            ApplicationState.CurrentTime = date;
            frag.Show(fragmentManager, DatePickerFragment.TAG);
        }

        /// <summary>
        /// Returns five counts, for stored Record values -1, 0, 1, 2 and 3 in that order, so index
        /// 0 holds the -1 votes. A record counts when its calendar date lies between the two dates
        /// and its time passes IsBetween with the two times. Both date ends are included, since
        /// only the Date parts are compared. Stored values are expected, which is why callers pass
        /// Results.
        /// </summary>
        private static List<int> GetVotesCount(List<Records> records, DateTime fromDate, DateTime toDate, DateTime fromTime, DateTime toTime)
        {
            var count = new List<int>();
            for (var i = -1; i <= 3; i++)
            {
                // Each pass of i from -1 to 3 appends one count, so the list always has exactly
                // five entries, as SetVoteCounts requires.
                count.Add(records.Where(record =>
                (record.Date.Date >= fromDate.Date && record.Date.Date <= toDate.Date && record.Date.IsBetween(fromTime, toTime)) && (record.Record == i)).Count());
            }
            return count;
        }

        /// <summary>
        /// Scale that maps the average rating onto 0 to 100. Three values 0 to 2 use 50, four
        /// values 0 to 3 use 33.333, and five values 0 to 4 (after the shift in
        /// GetVotesAsScoreValue) use 25. Any other ImageCount also gets 33.333. For example, the
        /// top value 3 under ImageCount 1 gives 99.999, which F0 shows as 100.
        /// </summary>
        private static double GetMultiplier()
        {
            var imageCount = Preferences.Get("ImageCount", 0);
            var multiplier = 33.333;
            if (imageCount == 0)
            {
                multiplier = 50.0;
            }
            else if (imageCount == 1)
            {
                multiplier = 33.333;
            }
            else if (imageCount == 2)
            {
                multiplier = 25.0;
            }

            return multiplier;
        }

        /// <summary>
        /// Averages the Record values in range and scales them by GetMultiplier. Only values that
        /// belong to the current ImageCount are averaged. Under ImageCount 2 the records must
        /// already be shifted to 0 to 4, or the -1 votes drop out. Example under ImageCount 0:
        /// values 2, 2 and 1 average 1.667, and times 50 that gives 83.3. Returns 0 when nothing
        /// qualifies, or for an ImageCount outside 0 to 2.
        /// </summary>
        private static double GetPerformanceScore(List<Records> records, DateTime fromDate, DateTime toDate, DateTime fromTime, DateTime toTime)
        {
            var imageCount = Preferences.Get("ImageCount", 0);
            var multiplier = GetMultiplier();

            var recordsToAverage = new List<Records>();
            // Uses the same date and time filter as GetVotesCount, so counts and score cover the
            // same records.
            var recordsInRange = records.Where(d => d.Date.Date >= fromDate.Date && d.Date.Date <= toDate.Date && d.Date.IsBetween(fromTime, toTime));

            if (imageCount == 0)
            {
                recordsToAverage = recordsInRange.Where(r => r.Record == 0 || r.Record == 1 || r.Record == 2).ToList();
            }
            else if (imageCount == 1)
            {
                recordsToAverage = recordsInRange.Where(r => r.Record == 0 || r.Record == 1 || r.Record == 2 || r.Record == 3).ToList();
            }
            else if (imageCount == 2)
            {
                recordsToAverage = recordsInRange.Where(r => r.Record == 0 || r.Record == 1 || r.Record == 2 || r.Record == 3 || r.Record == 4).ToList();
            }

            if (recordsToAverage.Count != 0)
            {
                // Average of ints gives a double, so no precision is lost before the multiplier is
                // applied.
                return recordsToAverage.Average(s => s.Record) * multiplier;
            }

            return 0;
        }

        /// <summary>
        /// Builds one score per calendar month that has records in the range, dated the first of
        /// its month and averaged and scaled like GetPerformanceScore. Months without records are
        /// absent, and GetScorePerMonth turns them into 0. Example under ImageCount 2: a month with
        /// shifted values 4 and 2 averages 3, which gives 75.
        /// </summary>
        private static List<Scores> GetPerformanceMonthlyScores(List<Records> records, DateTime fromDate, DateTime toDate, DateTime fromTime, DateTime toTime)
        {
            var imageCount = Preferences.Get("ImageCount", 0);
            var multiplier = GetMultiplier();

            // The distinct months of the filtered records, newest first, each as a first-of-month
            // date.
            var months = records.Where(d => d.Date.Date >= fromDate.Date && d.Date.Date <= toDate.Date && d.Date.IsBetween(fromTime, toTime)).GroupBy(d => new { d.Date.Month, d.Date.Year }).OrderByDescending(x => x.Key.Year).ThenByDescending(x => x.Key.Month).Select(d => new DateTime(d.Key.Year, d.Key.Month, 1));
            List<Scores> scoreList = new List<Scores>();
            foreach (var month in months)
            {
                List<Records> recordsToAverage = new List<Records>();
                // Each month's average takes that month's records alone.
                var monthRecords = records.Where(d => d.Date.Month == month.Month && d.Date.Year == month.Year && d.Date.IsBetween(fromTime, toTime));

                if (imageCount == 0)
                {
                    recordsToAverage = monthRecords.Where(r => r.Record == 0 || r.Record == 1 || r.Record == 2).ToList();
                }
                else if (imageCount == 1)
                {
                    recordsToAverage = monthRecords.Where(r => r.Record == 0 || r.Record == 1 || r.Record == 2 || r.Record == 3).ToList();
                }
                else if (imageCount == 2)
                {
                    recordsToAverage = monthRecords.Where(r => r.Record == 0 || r.Record == 1 || r.Record == 2 || r.Record == 3 || r.Record == 4).ToList();
                }

                // Stays 0 when none of the month's records holds a value counted under the current
                // ImageCount.
                double performanceScore = 0.0;
                if (recordsToAverage.Count != 0)
                {
                    performanceScore = recordsToAverage.Average(s => s.Record) * multiplier;
                }
                scoreList.Add(new Scores { Score = performanceScore, Date = month });
            }

            // Sorted by date, newest first, so the first element is the latest month.
            return scoreList.OrderByDescending(d => d.Date).ToList();
        }

        /// <summary>
        /// Hides the soft keyboard through the input's window token.
        /// </summary>
        private void HideKeyboard(EditText userInput)
        {
            InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
            imm.HideSoftInputFromWindow(userInput.WindowToken, HideSoftInputFlags.None);
        }

        /// <summary>
        /// Focuses the input, then forces the soft keyboard open, so the password can be typed as
        /// soon as the dialog appears.
        /// </summary>
        private void ShowKeyboard(EditText userInput)
        {
            //show soft keyboard
            userInput.RequestFocus();
            InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
            imm.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.None);
        }

        /// <summary>
        /// The count chooses the plural form and also fills the format placeholder, so one response
        /// and several responses each get their own wording.
        /// </summary>
        private void UpdateAnswersTextView()
        {
            ShowResponsesDescriptionTextView.Text = Resources.GetQuantityString(Resource.Plurals.DescriptionReviews, AllResponsesCount, AllResponsesCount);
        }

        /// <summary>
        /// Handles OK in the password dialog. The input is found through the dialog in sender,
        /// because it is not kept in a field. An empty entry unchecks the switch and shows a
        /// warning.
        /// </summary>
        void OkClicked(object sender, DialogClickEventArgs args)
        {
            var passwordInput = (EditText)((AlertDialog)sender).FindViewById(Resource.Id.userinput);
            //Save passwords
            if (string.IsNullOrEmpty(passwordInput.Text))
            {
                passwordButton.Checked = false;
                DisplayToast(GetString(Resource.String.PasswordCannotBeEmptyText), ToastLength.Short);
            }
            else
            {
                // The text is parsed as an Int32 with the invariant culture. A non-number throws
                // FormatException, and a number beyond the int range throws OverflowException.
                var password = new Passwords { Password = Convert.ToInt32(passwordInput.Text, CultureInfo.InvariantCulture) };
                var passwords = new List<Passwords>() { password };
                // The saved list holds only this password, so any earlier one is replaced.
                Preferences.Set("Passwords", JsonConvert.SerializeObject(passwords));
            }
            HideKeyboard(passwordInput);
        }

        void GraphOkClicked(object sender, DialogClickEventArgs args)
        {
            ((AlertDialog)sender).Dismiss();
        }

        void CancelClicked(object sender, DialogClickEventArgs args)
        {
            passwordButton.Checked = false;
        }

        /// <summary>
        /// Builds the export DataSet from stored records. It has a Records table of daily counts
        /// per rating with a Total row, and a Monthly Scores table with one score per month. A
        /// Reviews table is added only when some record has a response. ImageCount 0 gives Record
        /// 1/3 to 3/3 from values 0 to 2, 1 adds Record 4/4 from value 3, and 2 gives Record 1/5 to
        /// 5/5 from values -1 to 3.
        /// </summary>
        public static DataSet ConvertRecordsForExport(List<Records> records)
        {
            // Day keys use MM/dd/yyyy with the invariant culture, the same format as the grouping
            // keys, so each day row finds its counts by string equality.
            var days = records.Select(x => x.Date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture)).Distinct().ToList();
            // The denominator in each column header is imagesCount + 3: 3, 4 or 5.
            var imagesCount = Preferences.Get("ImageCount", 0);

            //getCounts
            var rows0 = records.Where(x => x.Record == -1).GroupBy(x => x.Date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture)).Select(x => new { Date = x.Key, Count = x.Count() });
            // Like rows0 for -1, rows1 to rows4 hold per-day counts for stored values 0 to 3.
            var rows1 = records.Where(x => x.Record == 0).GroupBy(x => x.Date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture)).Select(x => new { Date = x.Key, Count = x.Count() });
            var rows2 = records.Where(x => x.Record == 1).GroupBy(x => x.Date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture)).Select(x => new { Date = x.Key, Count = x.Count() });
            var rows3 = records.Where(x => x.Record == 2).GroupBy(x => x.Date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture)).Select(x => new { Date = x.Key, Count = x.Count() });
            var rows4 = records.Where(x => x.Record == 3).GroupBy(x => x.Date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture)).Select(x => new { Date = x.Key, Count = x.Count() });

            var results = new DataSet("SimpleUserFeedback");
            using (results)
            {
                var scoreRecordsTable = new DataTable("Records");
                // Cases 0 and 1 do not read rows0, so -1 votes appear only under ImageCount 2, as
                // Record 1/5. Any other ImageCount leaves this table with no columns or rows.
                switch (imagesCount)
                {
                    case 0:
                        scoreRecordsTable.Columns.Add("Date", typeof(string));
                        scoreRecordsTable.Columns.Add("Record 1/" + (imagesCount + 3).ToString(CultureInfo.InvariantCulture), typeof(string));
                        scoreRecordsTable.Columns.Add("Record 2/" + (imagesCount + 3).ToString(CultureInfo.InvariantCulture), typeof(string));
                        scoreRecordsTable.Columns.Add("Record 3/" + (imagesCount + 3).ToString(CultureInfo.InvariantCulture), typeof(string));
                        foreach (var currentDate in days)
                        {
                            // Each day row takes that day's count from every group, and
                            // FirstOrDefault gives 0 when the day has no record of that value.
                            // Example: a day with two 0 votes and one 2 vote gives the row (day,
                            // "2", "0", "1").
                            scoreRecordsTable.Rows.Add(
                                currentDate,
                                rows1.Where(d => d.Date == currentDate).Select(c => c.Count).FirstOrDefault().ToString(CultureInfo.InvariantCulture),
                                rows2.Where(d => d.Date == currentDate).Select(c => c.Count).FirstOrDefault().ToString(CultureInfo.InvariantCulture),
                                rows3.Where(d => d.Date == currentDate).Select(c => c.Count).FirstOrDefault().ToString(CultureInfo.InvariantCulture)
                                );
                        }
                        // The Total row sums each group over all days.
                        scoreRecordsTable.Rows.Add(
                                    "Total",
                                    rows1.Sum(c => c.Count).ToString(CultureInfo.InvariantCulture),
                                    rows2.Sum(c => c.Count).ToString(CultureInfo.InvariantCulture),
                                    rows3.Sum(c => c.Count).ToString(CultureInfo.InvariantCulture)
                            );
                        break;
                    // Same layout as case 0, with a fourth column for value 3.
                    case 1:
                        scoreRecordsTable.Columns.Add("Date", typeof(string));
                        scoreRecordsTable.Columns.Add("Record 1/" + (imagesCount + 3).ToString(CultureInfo.InvariantCulture), typeof(string));
                        scoreRecordsTable.Columns.Add("Record 2/" + (imagesCount + 3).ToString(CultureInfo.InvariantCulture), typeof(string));
                        scoreRecordsTable.Columns.Add("Record 3/" + (imagesCount + 3).ToString(CultureInfo.InvariantCulture), typeof(string));
                        scoreRecordsTable.Columns.Add("Record 4/" + (imagesCount + 3).ToString(CultureInfo.InvariantCulture), typeof(string));
                        foreach (var currentDate in days)
                        {
                            scoreRecordsTable.Rows.Add(
                                currentDate,
                                rows1.Where(d => d.Date == currentDate).Select(c => c.Count).FirstOrDefault().ToString(CultureInfo.InvariantCulture),
                                rows2.Where(d => d.Date == currentDate).Select(c => c.Count).FirstOrDefault().ToString(CultureInfo.InvariantCulture),
                                rows3.Where(d => d.Date == currentDate).Select(c => c.Count).FirstOrDefault().ToString(CultureInfo.InvariantCulture),
                                rows4.Where(d => d.Date == currentDate).Select(c => c.Count).FirstOrDefault().ToString(CultureInfo.InvariantCulture)
                                );
                        }
                        scoreRecordsTable.Rows.Add(
                                    "Total",
                                    rows1.Sum(c => c.Count).ToString(CultureInfo.InvariantCulture),
                                    rows2.Sum(c => c.Count).ToString(CultureInfo.InvariantCulture),
                                    rows3.Sum(c => c.Count).ToString(CultureInfo.InvariantCulture),
                                    rows4.Sum(c => c.Count).ToString(CultureInfo.InvariantCulture)
                            );
                        break;
                    // Five columns, starting from rows0 so that -1 votes become Record 1/5.
                    case 2:
                        scoreRecordsTable.Columns.Add("Date", typeof(string));
                        scoreRecordsTable.Columns.Add("Record 1/" + (imagesCount + 3).ToString(CultureInfo.InvariantCulture), typeof(string));
                        scoreRecordsTable.Columns.Add("Record 2/" + (imagesCount + 3).ToString(CultureInfo.InvariantCulture), typeof(string));
                        scoreRecordsTable.Columns.Add("Record 3/" + (imagesCount + 3).ToString(CultureInfo.InvariantCulture), typeof(string));
                        scoreRecordsTable.Columns.Add("Record 4/" + (imagesCount + 3).ToString(CultureInfo.InvariantCulture), typeof(string));
                        scoreRecordsTable.Columns.Add("Record 5/" + (imagesCount + 3).ToString(CultureInfo.InvariantCulture), typeof(string));
                        foreach (var currentDate in days)
                        {
                            scoreRecordsTable.Rows.Add(
                                currentDate,
                                rows0.Where(d => d.Date == currentDate).Select(c => c.Count).FirstOrDefault().ToString(CultureInfo.InvariantCulture),
                                rows1.Where(d => d.Date == currentDate).Select(c => c.Count).FirstOrDefault().ToString(CultureInfo.InvariantCulture),
                                rows2.Where(d => d.Date == currentDate).Select(c => c.Count).FirstOrDefault().ToString(CultureInfo.InvariantCulture),
                                rows3.Where(d => d.Date == currentDate).Select(c => c.Count).FirstOrDefault().ToString(CultureInfo.InvariantCulture),
                                rows4.Where(d => d.Date == currentDate).Select(c => c.Count).FirstOrDefault().ToString(CultureInfo.InvariantCulture)
                            );
                        }
                        scoreRecordsTable.Rows.Add(
                                "Total", 
                                rows0.Sum(c => c.Count).ToString(CultureInfo.InvariantCulture), 
                                rows1.Sum(c => c.Count).ToString(CultureInfo.InvariantCulture),
                                rows2.Sum(c => c.Count).ToString(CultureInfo.InvariantCulture),
                                rows3.Sum(c => c.Count).ToString(CultureInfo.InvariantCulture),
                                rows4.Sum(c => c.Count).ToString(CultureInfo.InvariantCulture)
                        );
                        break;
                }

                //get scores per month
                var scoreMonthsTable = new DataTable("Monthly Scores");
                // Both columns are strings, and the score is stored as a rounded whole number.
                scoreMonthsTable.Columns.Add("Month", typeof(string));
                scoreMonthsTable.Columns.Add("Performance Score", typeof(string));
                // Months from all records, in the order their first record appears, each as the
                // first day of its month.
                var months = records.GroupBy(d => new { d.Date.Month, d.Date.Year }).Select(d => new DateTime(d.Key.Year, d.Key.Month, 1));
                foreach (var month in months)
                {
                    var performanceScore = 0.0;
                    switch (imagesCount)
                    {
                        case 0:
                            // The dates run from the first to the last day of the month. The
                            // records are pre-filtered to the values this ImageCount scores.
                            // Convert.ToInt32 rounds to the nearest integer and sends halves to
                            // the even one, so 82.5 becomes 82.
                            performanceScore = GetPerformanceScore(records.Where(r => r.Record == 0 || r.Record == 1 || r.Record == 2).ToList(), month, month.AddMonths(1).AddDays(-1), new DateTime(month.Year, month.Month, month.Day), new DateTime(month.Year, month.Month, month.Day, 23, 59, 59, 999));
                            scoreMonthsTable.Rows.Add(month.Month.ToString() + "/" + month.Year.ToString(), Convert.ToInt32(performanceScore));
                            break;
                        case 1:
                            performanceScore = GetPerformanceScore(records.Where(r => r.Record == 0 || r.Record == 1 || r.Record == 2 || r.Record == 3).ToList(), month, month.AddMonths(1).AddDays(-1), new DateTime(month.Year, month.Month, month.Day), new DateTime(month.Year, month.Month, month.Day, 23, 59, 59, 999));
                            scoreMonthsTable.Rows.Add(month.Month.ToString() + "/" + month.Year.ToString(), Convert.ToInt32(performanceScore));
                            break;
                        case 2:
                            // Under five ratings, stored values -1 to 3 are shifted to 0 to 4
                            // before scoring, as GetVotesAsScoreValue does for the screen. The
                            // list is deserialized afresh from the Records preference, so the
                            // shift does not change the records argument.
                            var shiftedRecords = new List<Records>();
                            if (Preferences.ContainsKey("Records") && !string.IsNullOrEmpty(Preferences.Get("Records", "")))
                            {
                                shiftedRecords = JsonConvert.DeserializeObject<List<Records>>(Preferences.Get("Records", ""));
                            }
                            foreach (var result in shiftedRecords)
                            {
                                result.Record = result.Record + 1;
                            }
                            performanceScore = GetPerformanceScore(shiftedRecords.Where(r => r.Record == 0 || r.Record == 1 || r.Record == 2 || r.Record == 3 || r.Record == 4).ToList(), month, month.AddMonths(1).AddDays(-1), new DateTime(month.Year, month.Month, month.Day), new DateTime(month.Year, month.Month, month.Day, 23, 59, 59, 999));
                            scoreMonthsTable.Rows.Add(month.Month.ToString() + "/" + month.Year.ToString(), Convert.ToInt32(performanceScore));
                            break;
                    }
                }

                //get reviews
                var reviewsTable = new DataTable("Reviews");
                // Only records with a written response become review rows, newest first. Each row
                // shows date and time, Rate/MaxRate and the text.
                var reviews = records.Where(x => !String.IsNullOrEmpty(x.Response)).ToList();
                if (reviews.Count > 0)
                {
                    reviews = reviews.OrderByDescending(x => x.Date).ToList();

                    reviewsTable.Columns.Add("Review Date", typeof(string));
                    reviewsTable.Columns.Add("Rate", typeof(string));
                    reviewsTable.Columns.Add("Review", typeof(string));

                    foreach (var record in reviews)
                    {
                        reviewsTable.Rows.Add(record.Date.ToShortDateString() + " " + record.Date.ToShortTimeString(), record.Rate + "/" + record.MaxRate, record.Response);
                    }
                }

                // Tables are added in a fixed order, Records, Monthly Scores, then Reviews when
                // present, and the XML follows that order.
                results.Tables.Add(scoreRecordsTable);
                results.Tables.Add(scoreMonthsTable);
                if (reviews.Count > 0)
                {
                    results.Tables.Add(reviewsTable);
                }
                results.AcceptChanges();
                return results;
            }
        }

        /// <summary>
        /// Writes the five counts from GetVotesCount to the score rows in order, so Score1TextView
        /// shows the -1 votes. A null list, or one of any other length, leaves the texts as they
        /// were.
        /// </summary>
        private void SetVoteCounts(List<int> scoreVotes)
        {
            if (scoreVotes != null && scoreVotes.Count == 5)
            {
                Score1TextView.Text = scoreVotes[0].ToString(CultureInfo.InvariantCulture);
                Score2TextView.Text = scoreVotes[1].ToString(CultureInfo.InvariantCulture);
                Score3TextView.Text = scoreVotes[2].ToString(CultureInfo.InvariantCulture);
                Score4TextView.Text = scoreVotes[3].ToString(CultureInfo.InvariantCulture);
                Score5TextView.Text = scoreVotes[4].ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// The list is cached in ResultScores and reread from preferences only when the cache is
        /// null or empty. The +1 shift turns stored -1..3 into 0..4 so the ×25 multiplier can reach
        /// 100. It reflects ImageCount at the time of loading; OnResume empties the cache, so a
        /// change made on Options takes effect on return.
        /// </summary>
        private List<Records> GetVotesAsScoreValue()
        {
            bool resultScoresEmpty = false;
            if (ResultScores == null)
            {
                resultScoresEmpty = true;
            }
            else if (ResultScores.Count == 0)
            {
                resultScoresEmpty = true;
            }

            if (resultScoresEmpty)
            {
                ResultScores = new List<Records>();
                if (Preferences.ContainsKey("Records") && !string.IsNullOrEmpty(Preferences.Get("Records", "")))
                {
                    ResultScores = JsonConvert.DeserializeObject<List<Records>>(Preferences.Get("Records", ""));
                }

                // These objects come from this method's own deserialization, so shifting them
                // leaves Results, which the vote counts read, at the stored values.
                if (Preferences.Get("ImageCount", 0) == 2)
                {
                    foreach (var result in ResultScores)
                    {
                        result.Record = result.Record + 1;
                    }
                }
            }

            return ResultScores;
        }

        /// <summary>
        /// Draws the trend line for the current month and the five before it. Scores cover the
        /// first of the month five months back through today. Each point is looked up by its month
        /// start, so a month without records plots 0. Points run from the current month back to the
        /// oldest and are labelled with invariant three-letter month names.
        /// </summary>
        private void SetPerformanceTrend()
        {
            var results = GetVotesAsScoreValue();
            // The time arguments are today's midnight and 23:59:59.999, the same whole-day window
            // the spinner periods use.
            var performance = GetPerformanceMonthlyScores(results, new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-5), new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day), new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day), new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59, 999));

            var entries = new[] {

                new ChartEntry(Convert.ToSingle(GetScorePerMonth(performance, 0))) {
                    // Each entry's Label uses the same month offset that its value lookup uses, so
                    // the label and the value always name the same month.
                    Label = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(0).ToString("MMM", DateTimeFormatInfo.InvariantInfo),
                    ValueLabel = GetScorePerMonth(performance, 0).ToString("F0", CultureInfo.InvariantCulture),
                    Color = SKColor.Parse("#266489"),
                    TextColor = SKColor.Parse("#fff"),
                    ValueLabelColor = SKColor.Parse("#fff")
                },

                new ChartEntry(Convert.ToSingle(GetScorePerMonth(performance, -1)))
                {
                    Label = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-1).ToString("MMM", DateTimeFormatInfo.InvariantInfo),
                    ValueLabel = GetScorePerMonth(performance, -1).ToString("F0", CultureInfo.InvariantCulture),
                    Color = SKColor.Parse("#266489"),
                    TextColor = SKColor.Parse("#fff"),
                    ValueLabelColor = SKColor.Parse("#fff")
                },

                new ChartEntry(Convert.ToSingle(GetScorePerMonth(performance, -2)))
                {
                    Label = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-2).ToString("MMM", DateTimeFormatInfo.InvariantInfo),
                    ValueLabel = GetScorePerMonth(performance, -2).ToString("F0", CultureInfo.InvariantCulture),
                    Color = SKColor.Parse("#266489"),
                    TextColor = SKColor.Parse("#fff"),
                    ValueLabelColor = SKColor.Parse("#fff")
                },

                new ChartEntry(Convert.ToSingle(GetScorePerMonth(performance, -3)))
                {
                    Label = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-3).ToString("MMM", DateTimeFormatInfo.InvariantInfo),
                    ValueLabel = GetScorePerMonth(performance, -3).ToString("F0", CultureInfo.InvariantCulture),
                    Color = SKColor.Parse("#266489"),
                    TextColor = SKColor.Parse("#fff"),
                    ValueLabelColor = SKColor.Parse("#fff")
                },

                new ChartEntry(Convert.ToSingle(GetScorePerMonth(performance, -4)))
                {
                    Label = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-4).ToString("MMM", DateTimeFormatInfo.InvariantInfo),
                    ValueLabel = GetScorePerMonth(performance, -4).ToString("F0", CultureInfo.InvariantCulture),
                    Color = SKColor.Parse("#266489"),
                    TextColor = SKColor.Parse("#fff"),
                    ValueLabelColor = SKColor.Parse("#fff")
                },

                new ChartEntry(Convert.ToSingle(GetScorePerMonth(performance, -5)))
                {
                    Label = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-5).ToString("MMM", DateTimeFormatInfo.InvariantInfo),
                    ValueLabel = GetScorePerMonth(performance, -5).ToString("F0", CultureInfo.InvariantCulture),
                    Color = SKColor.Parse("#266489"),
                    TextColor = SKColor.Parse("#fff"),
                    ValueLabelColor = SKColor.Parse("#fff")
                },
            };


            // MinValue -10 sits below the lowest possible score of 0. The maximum is read from the
            // MaxValueGraphPerformance dimension resource, the same one the gauge uses.
            var chart = new LineChart()
            {
                Entries = entries,
                BackgroundColor = SKColor.Parse("#212C2C"),
                LabelColor = SKColor.Parse("#fff"),
                LineSize = ResourcesCompat.GetFloat(Resources, Resource.Dimension.smaller_text_size),
                LabelTextSize = ResourcesCompat.GetFloat(Resources, Resource.Dimension.text_size_smallest),
                MinValue = -10,
                MaxValue = ResourcesCompat.GetFloat(Resources, Resource.Dimension.MaxValueGraphPerformance),
                ValueLabelOrientation = Microcharts.Orientation.Horizontal,
                LabelOrientation = Microcharts.Orientation.Horizontal
            };

            PerformanceTrendChart.Chart = chart;
        }

        /// <summary>
        /// Shows counts, score and change for spinner position selection: 0 today, 1 this week, 2
        /// this month, 3 three months, 4 six months, 5 the saved custom range. Counts read Results
        /// with stored values, while the score reads the shifted copy. Any other value leaves the
        /// score at 0 and the counts unchanged.
        /// </summary>
        private void SetPerformanceScore(int selection)
        {
            // DayOfWeek counts Sunday as 0, so thisWeekStart is this week's Monday and lastWeekStart
            // is the Monday before it. On a Wednesday (3), lastWeekStart is 9 days back,
            // thisWeekStart is 2 days back and lastWeekEnd is 3 days back, the Sunday that closed
            // the previous week.
            var lastWeekStart = DateTime.Now.AddDays(-(int)DateTime.Now.DayOfWeek - 6);//last Monday
            var thisWeekStart = DateTime.Now.AddDays(-(int)DateTime.Now.DayOfWeek + 1);//this Monday
            var lastWeekEnd = DateTime.Now.AddDays(-(int)DateTime.Now.DayOfWeek);
            // On a Sunday lastWeekEnd is today itself, so all three dates move back seven days.
            // lastWeekStart to lastWeekEnd then covers the Monday-to-Sunday week before the one
            // ending today, and thisWeekStart becomes this week's Monday.
            if (lastWeekEnd.Date == DateTime.Now.Date)
            {
                lastWeekEnd = lastWeekEnd.AddDays(-7);
                thisWeekStart = thisWeekStart.AddDays(-7);
                lastWeekStart = lastWeekStart.AddDays(-7);
            }
            var results = GetVotesAsScoreValue();
            var selectedPeriodScore = 0.0;
            var dateSettings = new DateSettings();
            switch (selection)
            {
                case 0://Today
                    SetCustomPeriodPickersVisibility(false);
                    // Both helpers compare only the Date parts, so passing now as both ends covers
                    // the whole of today.
                    SetVoteCounts(GetVotesCount(Results, DateTime.Now, DateTime.Now, new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day), new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59, 999)));
                    selectedPeriodScore = GetPerformanceScore(results, DateTime.Now, DateTime.Now, new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day), new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59, 999));
                    break;
                case 1://This Week
                    SetCustomPeriodPickersVisibility(false);
                    // "This week" starts at thisWeekStart, this week's Monday, and ends now, with a
                    // time window over the whole day.
                    SetVoteCounts(GetVotesCount(Results, thisWeekStart, DateTime.Now, new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day), new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59, 999)));
                    selectedPeriodScore = GetPerformanceScore(results, thisWeekStart, DateTime.Now, new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day), new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59, 999));
                    break;
                case 2://This Month
                    SetCustomPeriodPickersVisibility(false);
                   
                    // This month runs from the first of the current month to today.
                    SetVoteCounts(GetVotesCount(Results, new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1), new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day), new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day), new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59, 999)));
                    selectedPeriodScore = GetPerformanceScore(results, new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1), new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day), new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day), new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59, 999));
                    break;
                case 3://last 3 months
                    SetCustomPeriodPickersVisibility(false);

                    // Starts on the first of the month two months back, so it covers two full
                    // months plus the current one up to today.
                    SetVoteCounts(GetVotesCount(Results, new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-2), new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day), new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day), new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59, 999)));
                    selectedPeriodScore = GetPerformanceScore(results, new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-2), new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day), new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day), new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59, 999));
                    break;
                case 4://last 6 months
                    SetCustomPeriodPickersVisibility(false);
                
                    // Starts on the first of the month five months back: five full months plus the
                    // current one.
                    SetVoteCounts(GetVotesCount(Results, new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-5), new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day), new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day), new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59, 999)));
                    selectedPeriodScore = GetPerformanceScore(results, new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(-5), new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day), new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day), new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59, 999));
                    break;
                case 5://custom
                    SetCurrentCustomDateRangeSelections(true);
                    // Saved custom values are used when present. Without them, the range runs from
                    // firstResult, DateTime's default when there are no records, to now, using the
                    // DateSettings default times.
                    SetVoteCounts(GetVotesCount(Results, Preferences.Get("CustomDateRangeFromDate", firstResult), Preferences.Get("CustomDateRangeToDate", DateTime.Now), Preferences.Get("CustomDateRangeFromTime", dateSettings.TimeFromDefault), Preferences.Get("CustomDateRangeToTime", dateSettings.TimeToDefault)));
                    selectedPeriodScore = GetPerformanceScore(results, Preferences.Get("CustomDateRangeFromDate", firstResult), Preferences.Get("CustomDateRangeToDate", DateTime.Now), Preferences.Get("CustomDateRangeFromTime", dateSettings.TimeFromDefault), Preferences.Get("CustomDateRangeToTime", dateSettings.TimeToDefault));
                    break;
            }


            // Baseline for the change figure: the score from lastWeekStart to lastWeekEnd, the
            // previous full week. The selected period is compared against it whichever spinner
            // option is active.
            var lastWeekScore = GetPerformanceScore(results, lastWeekStart, lastWeekEnd, new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day), new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59, 999));
            // The gauge and the text show the selected period. The change shown after them is the
            // selected score minus last week's, so 70 against 82 gives -12.
            SetPerformanceScoreChart(selectedPeriodScore);

            SelectedPeriodScoreTextView.Text = selectedPeriodScore.ToString("F0", CultureInfo.InvariantCulture);
            SetPerformanceIncrease(selectedPeriodScore - lastWeekScore, (selectedPeriodScore - lastWeekScore >= 0));
        }

        /// <summary>
        /// Draws a radial gauge with one entry for the score, scaled to MaxValueGraphPerformance
        /// and with label text size 0.
        /// </summary>
        private void SetPerformanceScoreChart(double score)
        {
            var entries = new[] {

                new ChartEntry(Convert.ToSingle(score)) { 
                    Label = score.ToString("F0", CultureInfo.InvariantCulture), 
                    ValueLabel = score.ToString("F0", CultureInfo.InvariantCulture), 
                    Color = SKColor.Parse("#266489") 
                }
            };

            var chart = new RadialGaugeChart()
            {
                Entries = entries,
                BackgroundColor = SKColor.Parse("#212C2C"),
                LabelTextSize = 0,
                MaxValue = ResourcesCompat.GetFloat(Resources, Resource.Dimension.MaxValueGraphPerformance),
                Margin = 10
            };

            PerformanceScoreChart.Chart = chart;
        }

        /// <summary>
        /// Started from OnCreate without being awaited. A long toast appears when PurchaseFunctions
        /// reports that pending purchases were requested and its asynchronous check returns true.
        /// </summary>
        public async void ShowPendingPurchasesAlert()
        {
            if (PurchaseFunctions.PendingPurchasesRequested())
            {
                if (await PurchaseFunctions.GetPendingPurchases().ConfigureAwait(false))
                {
                    DisplayToast(GetString(Resource.String.PendingPurchasesPopUpText), ToastLength.Long);
                }
            }
        }

        private double GetSingleResult(List<Scores> scores)
        {
            if (scores == null || scores.Count == 0)
            {
                return 0;
            }

            return scores.FirstOrDefault().Score;
        }

        /// <summary>
        /// Score of the month monthsFromNow months from the current one, matched by its first-day
        /// date, or 0 when that month has no entry. An offset of -2 picks the month two before the
        /// current one.
        /// </summary>
        private static double GetScorePerMonth(List<Scores> scores, int monthsFromNow)
        {
            return scores.Where(m => m.Date.Date == new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddMonths(monthsFromNow).Date).Select(a => a.Score).DefaultIfEmpty(0).First();
        }

        /// <summary>
        /// Writes the export as XML. The permission is checked, requested when missing, and checked
        /// again. The request is answered asynchronously, so a tap without earlier permission only
        /// shows the prompt, and the file is written on a later tap once access is granted.
        /// </summary>
        public void ExportData()
        {
            //Request permission to save at all android versions                
            if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.WriteExternalStorage) != Permission.Granted)
            {
                RequestWriteExternalStoragePermissions();
            }

            if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.WriteExternalStorage) == Permission.Granted)
            {
                try
                {
                    //https://developer.android.com/training/data-storage/files/external-scoped
                    var path = string.Empty;
                    // Before Android 10 (Q) the file goes to the public Downloads folder. From Q
                    // on, it goes to the app's own external files directory.
                    if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Q)
                    { 
                        path = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads).AbsolutePath;
                    }
                    else
                    { 
                        path = GetExternalFilesDir(null).AbsolutePath;
                    }

                    var results = ConvertRecordsForExport(Results);
                    // The name comes from the ScoresSaveFileName string, filled with the first
                    // record's date and today's date, both in invariant MM-dd-yyyy. A second
                    // export on the same day therefore gets the same name.
                    var filename = System.IO.Path.Combine(path, GetString(Resource.String.ScoresSaveFileName, firstResult.ToString("MM-dd-yyyy", CultureInfo.InvariantCulture), DateTime.Today.ToString("MM-dd-yyyy", CultureInfo.InvariantCulture)));
                    // An existing file is not overwritten or appended to. The user is told that it
                    // exists instead.
                    if (!File.Exists(filename))
                    {
                        using (var resultsWriter = new StreamWriter(filename, true))
                        {
                            // IgnoreSchema writes only the table data, without an inline schema.
                            results.WriteXml(resultsWriter, XmlWriteMode.IgnoreSchema);
                        }
                        // The indefinite snackbar stays until OK and allows five lines so a long
                        // path fits. The already-exists message allows seven.
                        var snackbar = Snackbar.Make(layout, GetString(Resource.String.ResultsSaveconfirmText, filename), Snackbar.LengthIndefinite).SetAction(Android.Resource.String.Ok, delegate { }).SetActionTextColor(ContextCompat.GetColor(this, Resource.Color.holo_orange_dark));
                        ((global::Android.Widget.TextView)snackbar.View.FindViewById(Resource.Id.snackbar_text)).SetMaxLines(5);
                        snackbar.Show();
                    }
                    else
                    {
                        var snackbar = Snackbar.Make(layout, GetString(Resource.String.FileAlreadyExistsInDownloadFolderText, filename), Snackbar.LengthIndefinite).SetAction(Android.Resource.String.Ok, delegate { }).SetActionTextColor(ContextCompat.GetColor(this, Resource.Color.holo_orange_dark));
                        ((global::Android.Widget.TextView)snackbar.View.FindViewById(Resource.Id.snackbar_text)).SetMaxLines(7);
                        snackbar.Show();
                    }
                }
                catch (Exception ex)
                {
                    // Any failure while building or writing is reported to App Center and shown as
                    // a long error toast.
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                    DisplayToast(GetString(Resource.String.ErrorWritingFile), ToastLength.Long);
                }
            }
        }

        /// <summary>
        /// Asks for write access. When Android says a rationale should be shown, a snackbar
        /// explains first and the request is made from its OK action. Otherwise the request is made
        /// at once. Failures are tracked and shown as a toast.
        /// </summary>
        private void RequestWriteExternalStoragePermissions()
        {
            try
            {
                if (ActivityCompat.ShouldShowRequestPermissionRationale(this, Android.Manifest.Permission.WriteExternalStorage))
                {
                    var snackbar = Snackbar.Make(layout, GetString(Resource.String.PermissionWriteToExternalStorageText), Snackbar.LengthIndefinite).SetAction(Android.Resource.String.Ok, delegate {
                        ActivityCompat.RequestPermissions(this, new String[] { Android.Manifest.Permission.WriteExternalStorage }, REQUEST_WRITE_EXTERNAL);
                    }).SetActionTextColor(ContextCompat.GetColor(this, Resource.Color.holo_orange_dark));
                    snackbar.Show();
                }
                else
                {
                    ActivityCompat.RequestPermissions(this, new String[] { Android.Manifest.Permission.WriteExternalStorage }, REQUEST_WRITE_EXTERNAL);
                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                DisplayToast(GetString(Resource.String.ErrorUpdatingPermissions), ToastLength.Long);
            }
        }

        /// <summary>
        /// Shows a toast through the application context, and is skipped while the activity is
        /// finishing. Window token and other exceptions are reported to App Center and not
        /// rethrown, so a failed toast does not stop the caller.
        /// </summary>
        private void DisplayToast(string message, ToastLength toastLength)
        {
            try
            {
                if (!IsFinishing)
                {
                    Toast.MakeText(global::Android.App.Application.Context, message, toastLength).Show();
                }
            }
            catch (Android.Views.WindowManagerBadTokenException ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Matches the score rows to ImageCount. 1 removes the first row and its spacer, leaving
        /// rows two to five for values 0 to 3. 0 hides the first and fifth rows but keeps their
        /// space, leaving rows two to four for values 0 to 2. Any other value shows all five, for
        /// -1 to 3.
        /// </summary>
        private void SetImageButtonsVisibility()
        {
            int imagesSelected = Preferences.Get("ImageCount", 0);
            if (imagesSelected == 1)
            {
                FirstScoreSpace.Visibility = ViewStates.Gone;
                FirstScoreLinearLayout.Visibility = ViewStates.Gone;
                FifthScoreLinearLayout.Visibility = ViewStates.Visible;
            }
            else if (imagesSelected == 0)
            {
                FirstScoreSpace.Visibility = ViewStates.Visible;
                FirstScoreLinearLayout.Visibility = ViewStates.Invisible;
                FifthScoreLinearLayout.Visibility = ViewStates.Invisible;
            }
            else //show all 5
            {
                FirstScoreSpace.Visibility = ViewStates.Visible;
                FirstScoreLinearLayout.Visibility = ViewStates.Visible;
                FifthScoreLinearLayout.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Builds a view intent for url that keeps the store page out of history and in a task of
        /// its own. NewDocument is available from Lollipop, and older versions get
        /// ClearWhenTaskReset instead.
        /// </summary>
        private Intent GetRateIntent(string url)
        {
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
            intent.AddFlags(ActivityFlags.NoHistory);
            intent.AddFlags(ActivityFlags.MultipleTask);
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
            {
                intent.AddFlags(ActivityFlags.NewDocument);
            }
            else
            {
                intent.AddFlags(ActivityFlags.ClearWhenTaskReset);
            }
            // NewTask is added last; StartActivity from the application context requires it.
            intent.AddFlags(ActivityFlags.ClearTop);
            intent.AddFlags(ActivityFlags.NewTask);
            return intent;
        }

        /// <summary>
        /// Opens the store listing for appId through the store app's market scheme. If starting
        /// that throws, it opens the web page instead, and a second failure is ignored.
        /// </summary>
        public void OpenStoreReviewPage(string appId)
        {
            // Try Google play
            // don't use StringFormat on Android, prevent escape char
            var url = @"market://details?id=" + appId;
            try
            {
                Intent intent = GetRateIntent(url);
                global::Android.App.Application.Context.StartActivity(intent);
            }
            catch (Exception)
            {
                // Market (Google play) app missing - Open appPage
                url = "https://play.google.com/store/apps/details?id=" + appId;
                try
                {
                    Intent intent = GetRateIntent(url);
                    global::Android.App.Application.Context.StartActivity(intent);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Until ReviewClickedOrIgnored is set, each creation below the ReviewShowAfterTimes
        /// threshold (default 15) only adds one to ReviewHolderHasBeenLoadedTimes. At the threshold
        /// the dialog shows: Sure or Don't bother set the flag, while Later adds one and doubles
        /// the threshold. Example: the dialog first appears at count 15. Later gives count 16 and
        /// threshold 30, so it returns at count 30, now with Don't bother.
        /// </summary>
        private void ShowReviewAppDialog()
        {
            if (!Preferences.Get("ReviewClickedOrIgnored", false))
            {
                Task.Delay(1000);                
                int reviewHolderHasBeenLoadedTimes = Preferences.Get("ReviewHolderHasBeenLoadedTimes", 0);
                int reviewShowAfterTimes = Preferences.Get("ReviewShowAfterTimes", 15);

                var alert = new AlertDialog.Builder(this, Resource.Style.PassDialog);

                // From count 29 on, the dialog also offers a button that stops all future prompts.
                // With the default doubling, this first appears at the second showing.
                if (reviewHolderHasBeenLoadedTimes >= 29)
                {
                    alert.SetNeutralButton(GetString(Resource.String.DontBotherMeText), delegate
                    {
                        Preferences.Set("ReviewClickedOrIgnored", true);
                    });
                }

                if (reviewHolderHasBeenLoadedTimes >= reviewShowAfterTimes)
                {                    
                    alert.SetTitle(GetString(Resource.String.RateThisAppText));
                    alert.SetMessage(GetString(Resource.String.RateThisAppTextMessage));
                    alert.SetCancelable(false); 
                    alert.SetPositiveButton (GetString(Resource.String.RateThisAppTextMessageSure), delegate { 
                        //just once, don't ask anymore                        
                        Preferences.Set("ReviewClickedOrIgnored", true);
                        CrossStoreReview.Current.OpenStoreReviewPage(AppInfo.PackageName);
                    });
                    alert.SetNegativeButton(GetString(Resource.String.RateThisAppTextMessageLater), delegate {                         
                        // Later counts this creation and doubles the wait, so each postponement
                        // spaces the next prompt further out: 15, then 30, then 60.
                        Preferences.Set("ReviewHolderHasBeenLoadedTimes", reviewHolderHasBeenLoadedTimes + 1);
                        Preferences.Set("ReviewShowAfterTimes", reviewShowAfterTimes * 2);                        
                    });
                    alert.Create().Show(); 
                }
                else
                { 
                    // Below the threshold, only the creation count grows, and no dialog is built
                    // or shown.
                    Preferences.Set("ReviewHolderHasBeenLoadedTimes", reviewHolderHasBeenLoadedTimes + 1);
                }             
            }
        }
    }
}
