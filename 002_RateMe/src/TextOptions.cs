/*
 * Lets the user edit the texts of a rating screen, persist them in Xamarin.Essentials preferences
 * and preview its image buttons. OnCreate wires views, length limits and handlers: the five mood
 * fields save on every edit, while the thanks and vote messages are edited in modal dialogs that
 * share the userInput field. OnResume reloads everything from preferences each time the activity
 * comes to the foreground, so values changed elsewhere appear here. The button preview takes each
 * of five slots from a custom image file path or, failing that, from the selected template, and
 * clears a path that cannot be loaded.
 */
using AndroidX.AppCompat.Widget;
using Plugin.StoreReview;
using Android.Widget;
using Android.App;
using Android.OS;
using Android.Text;
using System;
using AndroidX.AppCompat.App;
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;
using RateMe.Helpers;
using System.Collections.Generic;
using Microsoft.AppCenter.Crashes;
using System.IO;
using Android.Graphics;
using Android.Content.PM;

namespace RateMe
{
    [Activity(Label = "@string/TextOptionsName", ConfigurationChanges = ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait)]
    public class TextOptions : AppCompatActivity
    {
        #region Initialize Fields
        private EditText userInput;
        /// <summary>
        /// Casting the global context to MainApplication gives access to GetTemplateById, used when
        /// SetButtonImages resolves the selected template.
        /// </summary>
        MainApplication ApplicationState = (MainApplication)Application.Context;
        private EditText TextColorEditText;
        private EditText SmilingTextEditText;
        private EditText HappyTextEditText;
        private EditText NeutralTextEditText;
        private EditText SadTextEditText;
        private EditText AngryTextEditText;
        private TextView ThanksMessageTextView;
        private TextView PleaseVoteMessageTextView;
        private LinearLayout Button1LinearLayout;
        private LinearLayout Button2LinearLayout;
        private LinearLayout Button3LinearLayout;
        private LinearLayout Button4LinearLayout;
        private LinearLayout Button5LinearLayout;
        private AppCompatImageView Button1ImageView;
        private AppCompatImageView Button2ImageView;
        private AppCompatImageView Button3ImageView;
        private AppCompatImageView Button4ImageView;
        private AppCompatImageView Button5ImageView;
        #endregion

        private Template SelectedTemplate;
        private static Toast CurrentToast;

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            // Finish is called after the base back handling so the activity closes.
            Finish();
        }
        /// <summary>
        /// Checks only the five mood fields; whichever one currently has focus gives the window
        /// token that HideKeyboard needs to dismiss the soft keyboard.
        /// </summary>
        private void HideKeyboardIfOpened()
        {
            if (SmilingTextEditText.HasFocus)
                HideKeyboard(SmilingTextEditText);
            if (HappyTextEditText.HasFocus)
                HideKeyboard(HappyTextEditText);
            if (NeutralTextEditText.HasFocus)
                HideKeyboard(NeutralTextEditText);
            if (SadTextEditText.HasFocus)
                HideKeyboard(SadTextEditText);
            if (AngryTextEditText.HasFocus)
                HideKeyboard(AngryTextEditText);
        }
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item != null)
            {
                // Home is the toolbar up arrow enabled in OnCreate; it hides the keyboard before
                // finishing so the keyboard does not stay open over the previous screen.
                if (item.ItemId == Android.Resource.Id.Home)
                {
                    HideKeyboardIfOpened();
                    Finish();

                    return true;
                }
            }
            else
            {
                // A null item is reported as unhandled without calling the base implementation;
                // non-null items other than Home fall through to the base.
                return false;
            }

            return base.OnOptionsItemSelected(item);
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.options_texts_layout);
            // The toolbar must be set as support action bar before SupportActionBar is used on the
            // next lines, or SupportActionBar would not refer to it.
            var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.ToolBarNoScroll);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            AngryTextEditText = FindViewById<EditText>(Resource.Id.AngryTextEditText);
            SadTextEditText = FindViewById<EditText>(Resource.Id.SadTextEditText);
            NeutralTextEditText = FindViewById<EditText>(Resource.Id.NeutralTextEditText);
            HappyTextEditText = FindViewById<EditText>(Resource.Id.HappyTextEditText);
            SmilingTextEditText = FindViewById<EditText>(Resource.Id.SmilingTextEditText);
            ThanksMessageTextView = FindViewById<TextView>(Resource.Id.textView_Thanks);
            PleaseVoteMessageTextView = FindViewById<TextView>(Resource.Id.textView_OneMoreStep);
            // The five image views and their container layouts are numbered 1 to 5 as slots;
            // SetButtonImages and ConfigureImageButtonsVisibility index them in this order.
            Button1ImageView = FindViewById<AppCompatImageView>(Resource.Id.rateMeImageView_Sad);
            Button2ImageView = FindViewById<AppCompatImageView>(Resource.Id.rateMeImageView_Unhappy);
            Button3ImageView = FindViewById<AppCompatImageView>(Resource.Id.rateMeImageView_Happy);
            Button4ImageView = FindViewById<AppCompatImageView>(Resource.Id.rateMeImageView_Satisfied);
            Button5ImageView = FindViewById<AppCompatImageView>(Resource.Id.rateMeImageView_Smiling);
            Button1LinearLayout = FindViewById<LinearLayout>(Resource.Id.Button_1);
            Button2LinearLayout = FindViewById<LinearLayout>(Resource.Id.Button_2);
            Button3LinearLayout = FindViewById<LinearLayout>(Resource.Id.Button_3);
            Button4LinearLayout = FindViewById<LinearLayout>(Resource.Id.Button_4);
            Button5LinearLayout = FindViewById<LinearLayout>(Resource.Id.Button_5);

            // The view with id SaveOptionsButton is wired below as the reset button: it clears the
            // stored texts rather than saving them.
            Button customizeThanksTextButton = FindViewById<Button>(Resource.Id.ChangeMessageButton);
            Button resetButton = FindViewById<Button>(Resource.Id.SaveOptionsButton);
            Button customizeVoteMessageButton = FindViewById<Button>(Resource.Id.ChangeOneMoreStepMessageButton);

            // Each mood text is capped at 50 characters; the filter rejects input beyond that,
            // including pasted text.
            AngryTextEditText.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(50) });
            SadTextEditText.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(50) });
            NeutralTextEditText.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(50) });
            HappyTextEditText.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(50) });
            SmilingTextEditText.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(50) });

            // Every keystroke writes the field's full current text to preferences, so no separate
            // save step exists. Assigning Text in OnResume also raises TextChanged, writing the
            // loaded value back under the same key.
            AngryTextEditText.TextChanged += delegate (object sender, TextChangedEventArgs e)
            {
                Xamarin.Essentials.Preferences.Set("AngryText", e.Text.ToString());
            };
            SadTextEditText.TextChanged += delegate (object sender, TextChangedEventArgs e)
            {
                Xamarin.Essentials.Preferences.Set("SadText", e.Text.ToString());
            };
            NeutralTextEditText.TextChanged += delegate (object sender, TextChangedEventArgs e)
            {
                Xamarin.Essentials.Preferences.Set("NeutralText", e.Text.ToString());
            };
            HappyTextEditText.TextChanged += delegate (object sender, TextChangedEventArgs e)
            {
                Xamarin.Essentials.Preferences.Set("HappyText", e.Text.ToString());
            };
            SmilingTextEditText.TextChanged += delegate (object sender, TextChangedEventArgs e)
            {
                Xamarin.Essentials.Preferences.Set("SmilingText", e.Text.ToString());
            };


            
            // Each click builds a new dialog and a new EditText and stores it in the shared
            // userInput field, which ChangeThanksMessageClicked later reads; the thanks message is
            // capped at 100 characters.
            customizeThanksTextButton.Click += delegate
            {
                try
                {
                    // Instantiate an AlertDialog.Builder with its constructor
                    AndroidX.AppCompat.App.AlertDialog.Builder builder = new AndroidX.AppCompat.App.AlertDialog.Builder(this, Resource.Style.AppCompatAlertDialogStyle);

                    

                    // Create new EditText and set additional options in code (could also be done in layout XML)
                    userInput = new EditText(this);

                    userInput.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(100) });
                    userInput.SetPadding(16, 16, 16, 16);
                    userInput.SetPaddingRelative(16, 16, 16, 16);
                    userInput.Hint = GetString(Resource.String.TextEditHint);
                    userInput.SetMinHeight(50);
                    userInput.SetMinLines(3);

                    // Set the dialog title and button click listeners
                    builder.SetTitle(GetString(Resource.String.EnterTextToChange))
                           .SetPositiveButton(GetString(Resource.String.save_text), ChangeThanksMessageClicked)
                           .SetView(userInput);
                    // A non-cancelable dialog can only be closed through its buttons, so one of
                    // the handlers that hides the keyboard always runs.
                    builder.SetCancelable(false);
                    builder.SetNegativeButton(GetString(Resource.String.Cancel), delegate (object s, DialogClickEventArgs e)
                    {
                        HideKeyboard(userInput);
                    });

                    // Create and show the dialog
                    builder.Create().Show();
                    // Called after Show so the EditText is attached to the dialog window when it
                    // asks for focus.
                    ShowKeyboard(userInput);

                }
                catch (Exception ex)
                {
                    // Any failure while building the dialog is reported to App Center and the
                    // click otherwise does nothing.
                    Crashes.TrackError(ex);
                }
            };

            // Same dialog flow as the thanks message, but allows up to 300 characters and saves
            // through PleaseVoteMessageChangeButtonClicked under the Please_Vote key.
            customizeVoteMessageButton.Click += delegate
            {
                try
                {
                    // Instantiate an AlertDialog.Builder with its constructor
                    AndroidX.AppCompat.App.AlertDialog.Builder builder = new AndroidX.AppCompat.App.AlertDialog.Builder(this, Resource.Style.AppCompatAlertDialogStyle);

                    // Create new EditText and set additional options in code (could also be done in layout XML)
                    userInput = new EditText(this);


                    userInput.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(300) });
                    userInput.SetPadding(16, 16, 16, 16);
                    userInput.SetPaddingRelative(16, 16, 16, 16);
                    userInput.Hint = GetString(Resource.String.TextEditHint);
                    userInput.SetMinHeight(50);
                    userInput.SetMinLines(3);

                    // Set the dialog title and button click listeners
                    builder.SetTitle(GetString(Resource.String.EnterTextToChange))
                           .SetPositiveButton(GetString(Resource.String.save_text), PleaseVoteMessageChangeButtonClicked)
                           .SetView(userInput);
                    builder.SetCancelable(false);
                    builder.SetNegativeButton(GetString(Resource.String.Cancel), delegate (object s, DialogClickEventArgs e)
                    {
                        HideKeyboard(userInput);
                    });
                    // Create and show the dialog
                    builder.Create().Show();
                    ShowKeyboard(userInput);
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }
            };

            // Asks for confirmation first; only the Yes handler changes anything, and Cancel
            // closes the dialog with no effect.
            resetButton.Click += delegate (object a, EventArgs c)
            {

                // Instantiate an AlertDialog.Builder with its constructor
                AndroidX.AppCompat.App.AlertDialog.Builder builder = new AndroidX.AppCompat.App.AlertDialog.Builder(this, Resource.Style.AppCompatAlertDialogStyle);

                builder.SetMessage(GetString(Resource.String.SettingsResetConfirmation));

                // Set the dialog button click listeners
                builder.SetPositiveButton(GetString(Resource.String.Yes), delegate (object s, DialogClickEventArgs e)
                {
                    // The five mood texts and the vote message are stored as empty strings, while
                    // repeat_all goes back to the same default that OnResume uses when the key is
                    // absent.
                    Xamarin.Essentials.Preferences.Set("AngryText", "");
                    Xamarin.Essentials.Preferences.Set("SadText", "");
                    Xamarin.Essentials.Preferences.Set("NeutralText", "");
                    Xamarin.Essentials.Preferences.Set("HappyText", "");
                    Xamarin.Essentials.Preferences.Set("SmilingText", "");
                    Xamarin.Essentials.Preferences.Set("repeat_all", "Thanks for Rating");
                    Xamarin.Essentials.Preferences.Set("Please_Vote", "");

                    HideKeyboardIfOpened();

                    DisplayToast(GetString(Resource.String.ResetComplete), ToastLength.Short);

                    // The activity closes after reset, so the cleared fields are not shown again
                    // here; they are reloaded from preferences the next time OnResume runs.
                    Finish();
                }
               );
                builder.SetNegativeButton(GetString(Resource.String.Cancel), delegate (object s, DialogClickEventArgs e)
                {
                   
                }
                );


                // Create and show the dialog
                builder.Create().Show();

            };
        }
        
        /// <summary>
        /// Hides the soft keyboard for the window that owns the given view; the view only supplies
        /// its WindowToken and need not have focus.
        /// </summary>
        private void HideKeyboard(EditText userInput)
        {
            InputMethodManager imm = (InputMethodManager)GetSystemService(Activity.InputMethodService);
            imm.HideSoftInputFromWindow(userInput.WindowToken, HideSoftInputFlags.None);
        }
        private void ShowKeyboard(EditText userInput)
        {
            // Focus is requested first so the input method targets this EditText; ToggleSoftInput
            // then flips the keyboard's current state, showing it when it is hidden.
            userInput.RequestFocus();
            InputMethodManager imm = (InputMethodManager)GetSystemService(Activity.InputMethodService);
            imm.ToggleSoftInput(ShowFlags.Implicit, HideSoftInputFlags.None);
        }


        #region Messages configuration

        /// <summary>
        /// Positive-button handler of the thanks dialog; it reads the shared userInput, which holds
        /// the EditText of the most recently opened dialog. An empty entry is saved as an empty
        /// string.
        /// </summary>
        public void ChangeThanksMessageClicked(object sender, DialogClickEventArgs args)
        {
            try
            {
                HideKeyboard(userInput);
                //Save Configuration
                Xamarin.Essentials.Preferences.Set("repeat_all", userInput.Text);

                DisplayToast(GetString(Resource.String.ResetConfirmation), ToastLength.Short);
                // The preview label is updated directly because OnResume, which normally fills it,
                // does not run when a dialog closes.
                ThanksMessageTextView.Text = userInput.Text;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }
        /// <summary>
        /// Positive-button handler of the vote-message dialog, mirroring ChangeThanksMessageClicked
        /// but storing under Please_Vote and updating the one-more-step label.
        /// </summary>
        public void PleaseVoteMessageChangeButtonClicked(object sender, DialogClickEventArgs args)
        {
            try
            {
                HideKeyboard(userInput);
                //Save Configuration
                Xamarin.Essentials.Preferences.Set("Please_Vote", userInput.Text);

                DisplayToast(GetString(Resource.String.ResetConfirmation), ToastLength.Short);
                PleaseVoteMessageTextView.Text = userInput.Text;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }
        #endregion

        #region Image button configuration

        /// <summary>
        /// Only slots 1 and 5 are toggled; slots 2 to 4 keep the visibility set by the layout. A
        /// missing ImageCount key reads as 0.
        /// </summary>
        private void ConfigureImageButtonsVisibility()
        {
            int imageCount = Xamarin.Essentials.Preferences.Get("ImageCount", 0);

            if (imageCount == 1)
            {
                Button1LinearLayout.Visibility = ViewStates.Gone;
                // With ImageCount 1 the first slot is hidden but the fifth stays, so four buttons
                // show; with 0 both end slots are hidden, leaving three; any other value,
                // including a negative one, shows all five.
                Button5LinearLayout.Visibility = ViewStates.Visible;
            }
            else if (imageCount == 0)
            {
                Button1LinearLayout.Visibility = ViewStates.Gone;
                Button5LinearLayout.Visibility = ViewStates.Gone;
            }
            else
            {
                Button1LinearLayout.Visibility = ViewStates.Visible;
                Button5LinearLayout.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Returns true if any slot failed to load its custom or template image; once set, the flag
        /// stays true because each loader only ever sets it to true. Example: slot 2 has a stored
        /// path to a deleted file, so slot 2 gets its template image, its key is cleared and the
        /// flag becomes true, and slots 3 to 5 then return true as well.
        /// </summary>
        bool SetButtonImages()
        {
            bool resetFlag = false;
            var ImageButtonsList = new List<AppCompatImageView>
            {
                Button1ImageView, Button2ImageView, Button3ImageView, Button4ImageView, Button5ImageView
            };

            var customImagesURIList = new List<string>
            {
               "Button1ImageURI", "Button2ImageURI", "Button3ImageURI" ,"Button4ImageURI", "Button5ImageURI"
            };

            // Template id 1 is used when no template has been selected.
            SelectedTemplate = ApplicationState.GetTemplateById(Xamarin.Essentials.Preferences.Get("ImageButtonTemplateIDSelected", 1));

            for (int i = 0; i <= ImageButtonsList.Count - 1; i++)
            {
                // The preference key for slot i comes from the list at the same index, so both
                // lists must keep the same order as the image views.
                string currentImageURI = Xamarin.Essentials.Preferences.Get(customImagesURIList[i], "");
                if (!string.IsNullOrEmpty(currentImageURI))
                {
                    // A non-empty stored path takes priority; an empty or missing key means the
                    // slot shows the template image.
                    resetFlag = LoadCustomImage(resetFlag, ImageButtonsList, customImagesURIList, i, currentImageURI);
                }
                else
                {
                    resetFlag = LoadTemplateImage(resetFlag, ImageButtonsList, customImagesURIList, SelectedTemplate, i);
                }
            }
            return resetFlag;
        }

        private bool LoadTemplateImage(bool result, List<AppCompatImageView> imageButtonsList, List<string> customImagesURIList, Template selectedTemplate, int i)
        {
            try
            {
                // GetIdentifier resolves the template's image name to a drawable resource id at
                // run time, so the name must match a drawable in this package.
                imageButtonsList[i].SetImageResource(Resources.GetIdentifier(selectedTemplate.TemplateImages[i].Image, "drawable", PackageName));
            }
            catch (Exception ex)
            {
                // Any failure here, such as a missing template or image entry for slot i, is
                // reported and the slot's custom path key is cleared, so the next load skips the
                // custom-image branch for that slot.
                Crashes.TrackError(ex);
                Xamarin.Essentials.Preferences.Set(customImagesURIList[i], "");
                result = true;
            }

            return result;
        }

        private bool LoadCustomImage(bool result, List<AppCompatImageView> imageViewList, List<string> customImagesURIList, int i, string currentImageURI)
        {
            // The stored path is checked on disk first; a file deleted since it was chosen takes
            // the else branch without attempting to decode it.
            if (File.Exists(currentImageURI))
            {
                try
                {
                    // DecodeFile returns null for a file it cannot decode, so the null-coalescing
                    // throw sends that case into the same catch path as other decode errors.
                    imageViewList[i].SetImageBitmap(BitmapFactory.DecodeFile(currentImageURI) ?? throw new InvalidDataException("Cannot decode " + currentImageURI));
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                    // The slot falls back to the template image, and the stored path is cleared so
                    // later loads go straight to the template. The result of this call is not
                    // used; this branch sets the flag to true itself.
                    LoadTemplateImage(result, imageViewList, customImagesURIList, SelectedTemplate, i);
                    Xamarin.Essentials.Preferences.Set(customImagesURIList[i], "");
                    result = true;
                }
            }
            else
            {
                // Same fallback as a decode failure: show the template image, forget the stored
                // path and report the reset through the returned flag.
                LoadTemplateImage(result, imageViewList, customImagesURIList, SelectedTemplate, i);
                Xamarin.Essentials.Preferences.Set(customImagesURIList[i], "");
                result = true;
            }

            return result;
        }
        #endregion

        private void DisplayToast(string message, ToastLength toastLength)
        {
            try
            {
                // No toast is shown once the activity is finishing. The reset handler shows its
                // toast before calling Finish, so that toast is still shown.
                if (!this.IsFinishing)
                {
                    // The toast is made with the application context rather than the activity, so
                    // it is not tied to this activity's window.
                    Toast.MakeText(Application.Context, message, toastLength).Show();
                }
            }
            catch (Android.Views.WindowManagerBadTokenException ex)
            {
                Crashes.TrackError(ex);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Visibility is set before images are loaded; hidden slots still receive their images.
            ConfigureImageButtonsVisibility();
            SetButtonImages();

            // Each field is reloaded from preferences with an empty default, overwriting anything
            // still shown from before the activity went to the background.
            AngryTextEditText.Text = Xamarin.Essentials.Preferences.Get("AngryText", "");
            SadTextEditText.Text = Xamarin.Essentials.Preferences.Get("SadText", "");
            NeutralTextEditText.Text = Xamarin.Essentials.Preferences.Get("NeutralText", "");
            HappyTextEditText.Text = Xamarin.Essentials.Preferences.Get("HappyText", "");
            SmilingTextEditText.Text = Xamarin.Essentials.Preferences.Get("SmilingText", "");
            // The thanks label defaults to the same text that reset writes, so a missing key and a
            // reset look alike.
            ThanksMessageTextView.Text = Xamarin.Essentials.Preferences.Get("repeat_all", "Thanks for Rating");
            PleaseVoteMessageTextView.Text = Xamarin.Essentials.Preferences.Get("Please_Vote", "");
        }
    }
}
