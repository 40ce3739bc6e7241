/*
 * Settings screen where the user replaces the app's default images with image files picked from
 * the device and sets background blur, darken and tiling options. Each resource row pairs a
 * switch, a pick button, a preview image and a file-name label, and stores its file path in
 * Preferences under its own URI key. Turning a switch on enables the button and opens the picker
 * at once; turning it off clears the key and restores a default image. OnResume rebuilds every
 * view from Preferences, drawing template images first and then overlaying any stored custom
 * files.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using Android.Views.InputMethods;
using Plugin.FilePicker;
using System.IO;
using Android.Graphics;
using Xamarin.Essentials;
using Microsoft.AppCenter.Crashes;
using RateMe.Helpers;
using static Android.Widget.AdapterView;

namespace RateMe
{
    [Activity(Label = "@string/ResourceOptionsName", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ResourceOptions : AppCompatActivity
    {
        /// <summary>
        /// Casts the process Application to MainApplication; it is used only to fetch templates,
        /// which builds the template database on first use.
        /// </summary>
        MainApplication ApplicationState = (MainApplication)Application.Context;
        // resource views
        private Spinner BlurImageSpinner, DarkenImageSpinner;
        private TextView BackgroundURLTextView, Button1URLTextView, Button2URLTextView, Button3URLTextView, Button4URLTextView, Button5URLTextView, StatisticsURLTextView;
        private Switch BackgroundSwitch, Button1Switch, Button2Switch, Button3Switch, Button4Switch, Button5Switch, StatisticsSwitch;
        private Button BackgroundButton, Button1Button, Button2Button, Button3Button, Button4Button, Button5Button, StatisticsButton;        
        private AppCompatImageView BackgroundImageView, Button1ImageView, Button2ImageView, Button3ImageView, Button4ImageView, Button5ImageView, StatisticsImageView;
        private CheckBox RepeatXYBackgroundCheckBox;
        private LinearLayout BackgroundURILinearLayout, Button1LinearLayout, Button1URILinearLayout, Button2URILinearLayout, Button3URILinearLayout, Button4URILinearLayout,Button5URILinearLayout, Button5LinearLayout;       

        private static Toast CurrentToast;

        public override void OnBackPressed()
        {
            base.OnBackPressed();

            Finish();
        }

        /// <summary>
        /// Handles toolbar items: the up arrow (Android's Home id) closes this screen, the settings
        /// item opens Options, and other ids go to the base class. A null item returns false as not
        /// handled.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item != null)
            {
                switch (item.ItemId)
                {
                    case Android.Resource.Id.Home:
                        this.Finish();
                        return true;
                    case Resource.Id.settings_option:
                        StartActivity(typeof(Options));
                        return true;
                    default:
                        return base.OnOptionsItemSelected(item);
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Binds every view, fills both percentage spinners and wires all click handlers. It
        /// restores no saved state, since OnResume does that each time the screen becomes visible.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Create your application here
            SetContentView(Resource.Layout.ResourceOptions);

            // Set the toolbar
            var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.resourceOptionsToolbar);
            SetSupportActionBar(toolbar);
            // Shows the up arrow, whose clicks arrive in OnOptionsItemSelected as
            // Android.Resource.Id.Home.
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            RepeatXYBackgroundCheckBox = FindViewById<CheckBox>(Resource.Id.repeatXYBackgroundCheckBox);
            StatisticsURLTextView = FindViewById<TextView>(Resource.Id.statisticsURLTextView);
            BackgroundURLTextView = FindViewById<TextView>(Resource.Id.backgroundURLTextView);
            Button1URLTextView = FindViewById<TextView>(Resource.Id.button1URLTextView);
            Button2URLTextView = FindViewById<TextView>(Resource.Id.button2URLTextView);
            Button3URLTextView = FindViewById<TextView>(Resource.Id.button3URLTextView);
            Button4URLTextView = FindViewById<TextView>(Resource.Id.button4URLTextView);
            Button5URLTextView = FindViewById<TextView>(Resource.Id.button5URLTextView);
            StatisticsButton = FindViewById<Button>(Resource.Id.statisticsButton);
            BackgroundButton = FindViewById<Button>(Resource.Id.backgroundButton);
            Button1Button = FindViewById<Button>(Resource.Id.button1Button);
            Button2Button = FindViewById<Button>(Resource.Id.button2Button);
            Button3Button = FindViewById<Button>(Resource.Id.button3Button);
            Button4Button = FindViewById<Button>(Resource.Id.button4Button);
            Button5Button = FindViewById<Button>(Resource.Id.button5Button);
            StatisticsImageView = FindViewById<AppCompatImageView>(Resource.Id.statisticsImageView);
            BackgroundImageView = FindViewById<AppCompatImageView>(Resource.Id.backgroundImageView);
            Button1ImageView = FindViewById<AppCompatImageView>(Resource.Id.button1ImageView);
            Button2ImageView = FindViewById<AppCompatImageView>(Resource.Id.button2ImageView);
            Button3ImageView = FindViewById<AppCompatImageView>(Resource.Id.button3ImageView);
            Button4ImageView = FindViewById<AppCompatImageView>(Resource.Id.button4ImageView);
            Button5ImageView = FindViewById<AppCompatImageView>(Resource.Id.button5ImageView);
            BackgroundSwitch = FindViewById<Switch>(Resource.Id.backgroundSwitch);
            StatisticsSwitch = FindViewById<Switch>(Resource.Id.statisticsSwitch);
            Button1Switch = FindViewById<Switch>(Resource.Id.button1Switch);
            Button2Switch = FindViewById<Switch>(Resource.Id.button2Switch);
            Button3Switch = FindViewById<Switch>(Resource.Id.button3Switch);
            Button4Switch = FindViewById<Switch>(Resource.Id.button4Switch);
            Button5Switch = FindViewById<Switch>(Resource.Id.button5Switch);
            BlurImageSpinner = FindViewById<Spinner>(Resource.Id.blurImageSpinner);
            DarkenImageSpinner = FindViewById<Spinner>(Resource.Id.darkenImageSpinner);

            BackgroundURILinearLayout = FindViewById<LinearLayout>(Resource.Id.backgroundURILinearLayout);
            Button1URILinearLayout = FindViewById<LinearLayout>(Resource.Id.button1URILinearLayout);
            Button2URILinearLayout = FindViewById<LinearLayout>(Resource.Id.button2URILinearLayout);
            Button3URILinearLayout = FindViewById<LinearLayout>(Resource.Id.button3URILinearLayout);
            Button4URILinearLayout = FindViewById<LinearLayout>(Resource.Id.button4URILinearLayout);
            Button5URILinearLayout = FindViewById<LinearLayout>(Resource.Id.button5URILinearLayout);

            // Only the rows of buttons 1 and 5 are fetched as whole layouts, because
            // SetImageButtonsVisibility hides or shows only those two.
            Button1LinearLayout = FindViewById<LinearLayout>(Resource.Id.button1LinearLayout);
            Button5LinearLayout = FindViewById<LinearLayout>(Resource.Id.button5LinearLayout);

            // blur image spinner
            var blurImageSpinnerArrayAdapter = new ArrayAdapter(this, Android.Resource.Layout.SimpleSpinnerItem, new[] { "0%", "10%", "20%", "30%", "40%", "50%", "60%", "70%", "80%", "90%", "100%" });
            // The list has eleven entries, 0% to 100% in steps of 10, so a spinner index times 10
            // equals the percentage shown.
            blurImageSpinnerArrayAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleDropDownItem1Line);
            blurImageSpinnerArrayAdapter.SetNotifyOnChange(true);
            BlurImageSpinner.Adapter = blurImageSpinnerArrayAdapter;
            BlurImageSpinner.DropDownWidth = 200;
            BlurImageSpinner.SetSelection(int.MinValue, true);
            BlurImageSpinner.ItemSelected += (sender, e) =>
            {
                // Stores the percentage, not the index: choosing position 3 ('30%') saves 30, and
                // OnResume divides by 10 to get back index 3.
                Preferences.Set("BlurImagePosition", BlurImageSpinner.SelectedItemPosition * 10);
            };

            // darken image spinner
            var darkenImageSpinnerArrayAdapter = new ArrayAdapter(this, Android.Resource.Layout.SimpleSpinnerItem, new[] { "0%", "10%", "20%", "30%", "40%", "50%", "60%", "70%", "80%", "90%", "100%" });
            darkenImageSpinnerArrayAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleDropDownItem1Line);
            darkenImageSpinnerArrayAdapter.SetNotifyOnChange(true);
            DarkenImageSpinner.Adapter = darkenImageSpinnerArrayAdapter;
            DarkenImageSpinner.DropDownWidth = 200;
            DarkenImageSpinner.SetSelection(int.MinValue, true);
            DarkenImageSpinner.ItemSelected += (sender, e) =>
            {
                // Unlike blur, darken stores the raw index 0 to 10, so OnResume restores it
                // without scaling.
                Preferences.Set("DarkenImagePosition", DarkenImageSpinner.SelectedItemPosition);
            };

            // repeat x&y background setting
            RepeatXYBackgroundCheckBox.Click += delegate
            {
                // Writes the checkbox state on every click, so the stored tiling flag follows the
                // checkbox.
                if (RepeatXYBackgroundCheckBox.Checked) Preferences.Set("RepeatXYBackground", true);
                else Preferences.Set("RepeatXYBackground", false);
            };

            // background switch switched
            BackgroundSwitch.Click += delegate
            {
                // EnableButton runs first, so switching off clears the stored URI and label.
                // Switching on only enables the button, and PerformClick then opens the file
                // picker straight away.
                EnableButton(BackgroundSwitch.Checked, BackgroundButton, "BackgroundImageURI", BackgroundURLTextView);
                // When switched off, the preview falls back to the bundled default drawable rather
                // than to a template image.
                if (BackgroundSwitch.Checked) BackgroundButton.PerformClick();
                else BackgroundImageView.SetImageResource(Resource.Drawable.stopwatch512x512Shadow);
            };

            // background button
            BackgroundButton.Click += delegate
            {
                // Lets the user re-pick a file while the switch stays on; the result replaces the
                // stored BackgroundImageURI.
                SaveImageButtonURI("BackgroundImageURI", BackgroundImageView, BackgroundURLTextView);
            };

            // statistics switch switched
            StatisticsSwitch.Click += delegate
            {
                // Same flow as the background row, with its own key and its own default statistics
                // drawable.
                EnableButton(StatisticsSwitch.Checked, StatisticsButton, "StatisticsImageURI", StatisticsURLTextView);
                if (StatisticsSwitch.Checked) StatisticsButton.PerformClick();
                else StatisticsImageView.SetImageResource(Resource.Drawable.stopwatchStatistics512x512);
            };

            // statistics button
            StatisticsButton.Click += delegate
            {
                SaveImageButtonURI("StatisticsImageURI", StatisticsImageView, StatisticsURLTextView);
            };

            // button 1 switch switched
            Button1Switch.Click += delegate
            {
                // For button rows, switching off restores this position's image from the selected
                // template instead of a fixed drawable.
                EnableButton(Button1Switch.Checked, Button1Button, "Button1ImageURI", Button1URLTextView);
                if (Button1Switch.Checked) Button1Button.PerformClick();
                else LoadTemplateImage(1, Button1ImageView);
            };

            // button 1
            Button1Button.Click += delegate
            {
                SaveImageButtonURI("Button1ImageURI", Button1ImageView, Button1URLTextView);
            };

            // button 2 switch switched
            Button2Switch.Click += delegate
            {
                EnableButton(Button2Switch.Checked, Button2Button, "Button2ImageURI", Button2URLTextView);
                if (Button2Switch.Checked) Button2Button.PerformClick();
                else LoadTemplateImage(2, Button2ImageView);
            };

            // button 2
            Button2Button.Click += delegate
            {
                SaveImageButtonURI("Button2ImageURI", Button2ImageView, Button2URLTextView);
            };

            // button 3 switch switched
            Button3Switch.Click += delegate
            {
                EnableButton(Button3Switch.Checked, Button3Button, "Button3ImageURI", Button3URLTextView);
                if (Button3Switch.Checked) Button3Button.PerformClick();
                else LoadTemplateImage(3, Button3ImageView);
            };

            // button 3
            Button3Button.Click += delegate
            {
                SaveImageButtonURI("Button3ImageURI", Button3ImageView, Button3URLTextView);
            };

            // button 4 switch switched
            Button4Switch.Click += delegate
            {
                EnableButton(Button4Switch.Checked, Button4Button, "Button4ImageURI", Button4URLTextView);
                if (Button4Switch.Checked) Button4Button.PerformClick();
                else LoadTemplateImage(4, Button4ImageView);
            };

            // button 4
            Button4Button.Click += delegate
            {
                SaveImageButtonURI("Button4ImageURI", Button4ImageView, Button4URLTextView);
            };

            // button 5 switch switched
            Button5Switch.Click += delegate
            {
                // Row 5 follows the same pattern; its template image comes from the fifth template
                // entry, if the template has one.
                EnableButton(Button5Switch.Checked, Button5Button, "Button5ImageURI", Button5URLTextView);
                if (Button5Switch.Checked) Button5Button.PerformClick();
                else LoadTemplateImage(5, Button5ImageView);
            };

            // button 5
            Button5Button.Click += delegate
            {
                SaveImageButtonURI("Button5ImageURI", Button5ImageView, Button5URLTextView);
            };
        }
        /// <summary>
        /// Runs as async void so click handlers can start it without awaiting. It awaits the
        /// picker, and an empty path (a cancel or a picker failure) leaves the preference, preview
        /// and label untouched.
        /// </summary>
        private async void SaveImageButtonURI(string buttonImageURIKey, ImageView targetImageView, TextView targetTextView)
        {
            var filePath = await PickFiles();
            if (!string.IsNullOrEmpty(filePath))
            {
                //store previous drawable            
                var previousURIDrawable = targetImageView.Drawable;

                try
                {
                    // The path is saved before decoding, which is why the catch block resets the
                    // key to empty. Otherwise the unreadable path would stay stored and the next
                    // OnResume would try it again.
                    Preferences.Set(buttonImageURIKey, filePath);
                    // BitmapFactory.DecodeFile returns null for files it cannot decode. The ??
                    // throw turns that into an exception, so a null result and I/O failures both
                    // take the same catch path.
                    targetImageView.SetImageBitmap(BitmapFactory.DecodeFile(filePath) ?? throw new InvalidDataException("Cannot decode " + filePath));
                    // Only the file name, not the full path, is shown in the label.
                    targetTextView.Text = System.IO.Path.GetFileName(filePath);
                }
                catch (Exception ex)
                {
                    // Reports the failure to App Center before telling the user.
                    Crashes.TrackError(ex);
                    DisplayToast(GetString(Resource.String.resourceFileError), ToastLength.Long);
                    Preferences.Set(buttonImageURIKey, string.Empty); //reset to zero length string 
                    if (previousURIDrawable != null) targetImageView.SetImageDrawable(previousURIDrawable); //set preview image drawable                    
                }
            }
        }
        /// <summary>
        /// Shows the template image for a 1-based button position, taken from the template chosen
        /// in the ImageButtonTemplateIDSelected preference (default id 1). Positions beyond the
        /// template's image count leave the view as it was: a template with 3 images updates
        /// positions 1 to 3 and skips 4 and 5.
        /// </summary>
        private void LoadTemplateImage(int imagePos, ImageView targetImageView)
        {
            var template = ApplicationState.GetTemplateById(Preferences.Get("ImageButtonTemplateIDSelected", 1));
            if (imagePos - 1 < template.TemplateImages.Count) //-1 due to 0 based array
            {
                // Image holds a drawable resource name, which is resolved to an id at runtime
                // through the app's package.
                targetImageView.SetImageResource(Resources.GetIdentifier(template.TemplateImages[imagePos - 1].Image, "drawable", PackageName));
            }
        }
        /// <summary>
        /// Turning on only enables the button and keeps any stored URI. Turning off wipes the
        /// stored URI, resets the label to the unknown-URI text and disables the button, so the
        /// choice is lost rather than hidden.
        /// </summary>
        private void EnableButton(bool enable, Button targetButton, string buttonImageURIKey, TextView targetTextView)
        {
            if (enable)
            {
                targetButton.Enabled = enable;                
            }
            else
            {        
                //remove image URI key value
                Preferences.Set(buttonImageURIKey, "");
                targetTextView.Text = GetString(Resource.String.UnknownURI);
                targetButton.Enabled = false;
            }
        }
        /// <summary>
        /// Shows or hides the button 1 and button 5 rows from the ImageCount preference: 0 hides
        /// both, 1 hides row 1 and shows row 5, and 2 or more shows both. Rows 2 to 4 are not
        /// touched here.
        /// </summary>
        private void SetImageButtonsVisibility()
        {
            // A missing ImageCount defaults to 0, which hides both rows.
            var imageCount = Preferences.Get("ImageCount", 0);

            if (imageCount == 1)
            {
                Button1LinearLayout.Visibility = Android.Views.ViewStates.Gone;
                Button5LinearLayout.Visibility = Android.Views.ViewStates.Visible;
            }
            else if (imageCount == 0)
            {
                Button1LinearLayout.Visibility = Android.Views.ViewStates.Gone;
                Button5LinearLayout.Visibility = Android.Views.ViewStates.Gone;
            }
            else //2 or more
            {
                Button1LinearLayout.Visibility = Android.Views.ViewStates.Visible;
                Button5LinearLayout.Visibility = Android.Views.ViewStates.Visible;
            }            
        }
        /// <summary>
        /// Restores one row from its stored URI. An empty value means the switch is off and the
        /// button disabled, with the preview left as set earlier; otherwise the switch and button
        /// are turned on and the file is decoded into the preview.
        /// </summary>
        private void EnableResourceViews(string buttonImageURIKey, Switch targetSwitch, Button targetButton, ImageView targetImageView, TextView targetTextView)
        {
            var fileToLoad = Preferences.Get(buttonImageURIKey, "");

            if (string.IsNullOrEmpty(fileToLoad))// if the image URI is not set
            {
                targetSwitch.Checked = false;
                targetButton.Enabled = false;
            }
            else
            {
                //store previous drawable            
                var previousDrawable = targetImageView.Drawable;

                try
                {
                    // Setting Checked in code does not raise the switch's Click handler, so
                    // restoring state here does not open the file picker.
                    targetSwitch.Checked = true;
                    targetButton.Enabled = true;
                    targetImageView.SetImageBitmap(BitmapFactory.DecodeFile(fileToLoad) ?? throw new InvalidDataException("Cannot decode " + fileToLoad));
                    targetTextView.Text = System.IO.Path.GetFileName(fileToLoad);
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                    DisplayToast(GetString(Resource.String.resourceFileError), ToastLength.Long);
                    // A stored file that no longer decodes is forgotten and its row turned off, so
                    // the next resume treats it as unset.
                    Preferences.Set(buttonImageURIKey, string.Empty); //reset to zero length string 
                    targetSwitch.Checked = false;
                    targetButton.Enabled = false;
                    // Puts back the preview held before the attempt, such as a template image
                    // drawn earlier in OnResume.
                    if (previousDrawable != null) targetImageView.SetImageDrawable(previousDrawable); //set preview image drawable                    
                }
            }
        }
        /// <summary>
        /// Order matters: visibility comes first, then template images for all five buttons, then
        /// stored custom files. This way a saved file overrides its template image, while rows
        /// without one keep the template image.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            // image count setting
            SetImageButtonsVisibility();      

            // template image setting
            LoadTemplateImage(1, Button1ImageView);
            // Positions 2 to 5 follow; LoadTemplateImage skips any position for which the selected
            // template has no image.
            LoadTemplateImage(2, Button2ImageView);
            LoadTemplateImage(3, Button3ImageView);
            LoadTemplateImage(4, Button4ImageView);
            LoadTemplateImage(5, Button5ImageView);

            // statistics setting
            EnableResourceViews("StatisticsImageURI", StatisticsSwitch, StatisticsButton, StatisticsImageView, StatisticsURLTextView);

            // background setting
            EnableResourceViews("BackgroundImageURI", BackgroundSwitch, BackgroundButton, BackgroundImageView, BackgroundURLTextView);

            // button 1 setting
            EnableResourceViews("Button1ImageURI", Button1Switch, Button1Button, Button1ImageView, Button1URLTextView);

            // button 2 setting
            EnableResourceViews("Button2ImageURI", Button2Switch, Button2Button, Button2ImageView, Button2URLTextView);

            // button 3 setting
            EnableResourceViews("Button3ImageURI", Button3Switch, Button3Button, Button3ImageView, Button3URLTextView);

            // button 4 setting
            EnableResourceViews("Button4ImageURI", Button4Switch, Button4Button, Button4ImageView, Button4URLTextView);

            // button 5 setting
            EnableResourceViews("Button5ImageURI", Button5Switch, Button5Button, Button5ImageView, Button5URLTextView);

            // repeat x&y background setting 
            RepeatXYBackgroundCheckBox.Checked = Preferences.Get("RepeatXYBackground", false);

            // blur image setting
            BlurImageSpinner.SetSelection(Preferences.Get("BlurImagePosition", 0) / 10);

            //darken image setting      
            DarkenImageSpinner.SetSelection(Preferences.Get("DarkenImagePosition", 0));
        }

        /// <summary>
        /// Hides the soft keyboard attached to the given field's window.
        /// </summary>
        private void HideKeyboard(EditText userInput)
        {
            InputMethodManager inputMethodManager = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
            inputMethodManager.HideSoftInputFromWindow(userInput.WindowToken, HideSoftInputFlags.None);
        }
        /// <summary>
        /// Focuses the field, then forces the soft keyboard open; ToggleSoftInput flips the
        /// keyboard state rather than only showing it.
        /// </summary>
        private void ShowKeyboard(EditText userInput)
        {
            userInput.RequestFocus();
            InputMethodManager inputMethodManager = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
            inputMethodManager.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.None);
        }        
        /// <summary>
        /// Opens the file picker limited to image MIME types and returns the chosen file's path. A
        /// cancelled pick or any exception yields an empty string, which SaveImageButtonURI treats
        /// as nothing chosen.
        /// </summary>
        private async Task<string> PickFiles()
        {
            try
            {
                string[] types = new[] { "image/*" };                

                var file = await CrossFilePicker.Current.PickFile(types);

                // Null means the user closed the picker without choosing.
                if (file == null)
                {
                    return string.Empty;
                }
                
                string path = file.FilePath;

                Console.WriteLine("File path chosen: " + path);
                return path;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                Console.WriteLine("Exception choosing file: " + ex.ToString());
                return string.Empty;
            }
        }
        /// <summary>
        /// Shows a toast through the application context, but only while the activity is not
        /// finishing. A WindowManagerBadTokenException or any other failure is reported to App
        /// Center instead of crashing.
        /// </summary>
        private void DisplayToast(string message, ToastLength toastLength)
        {
            try
            {
                if (!IsFinishing)
                {
                    Toast.MakeText(Application.Context, message, toastLength).Show();
                }
            }
            catch (Android.Views.WindowManagerBadTokenException ex) { Crashes.TrackError(ex); }
            catch (Exception ex) { Crashes.TrackError(ex); }
        }
    }
}
