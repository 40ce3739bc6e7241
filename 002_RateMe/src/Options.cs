/*
 * The launcher activity binds two spinners to Preferences and three buttons to other screens. The
 * image-count spinner shows 3, 4 and 5 and stores the selected position under ImageCount. The
 * image-set spinner lists MainApplication's templates by category and Id, and stores the chosen
 * template's Id under ImageButtonTemplateIDSelected.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using AndroidX.AppCompat.App;
using RateMe.Helpers;
using Xamarin.Essentials;

namespace RateMe
{
    /// <summary>
    /// The launcher: how many pictures a vote offers and which set they come from, and the way to
    /// the other screens.
    /// </summary>
    [Activity(Label = "@string/OptionsName", MainLauncher = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class Options : AppCompatActivity
    {
        /// <summary>
        /// Casts the process's application context, so that object must already be a
        /// MainApplication when this activity is constructed.
        /// </summary>
        MainApplication ApplicationState = (MainApplication)Application.Context;
        /// <summary>
        /// Kept as a field so the set spinner's handler can turn a position back into a template
        /// Id.
        /// </summary>
        private List<Template> Templates;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.options_layout);

            // ImageCount 0, 1 and 2 stand for 3, 4 and 5 pictures.
            var imageCountSpinner = FindViewById<Spinner>(Resource.Id.ImageCountSpinner);
            imageCountSpinner.Adapter = new ArrayAdapter(this, Android.Resource.Layout.SimpleSpinnerItem, new[] { "3", "4", "5" });
            imageCountSpinner.SetSelection(Preferences.Get("ImageCount", 0));
            imageCountSpinner.ItemSelected += (sender, e) => Preferences.Set("ImageCount", e.Position);

            Templates = ApplicationState.GetAllTemplates();
            var imageSetSpinner = FindViewById<Spinner>(Resource.Id.ImageSetSpinner);
            imageSetSpinner.Adapter = new ArrayAdapter(this, Android.Resource.Layout.SimpleSpinnerItem, Templates.Select(t => (TemplateDB.TemplateCategory)t.Category + " " + t.Id).ToArray());
            // With nothing stored the wanted Id is 1; FindIndex gives -1 when no template has the
            // wanted Id.
            imageSetSpinner.SetSelection(Templates.FindIndex(t => t.Id == Preferences.Get("ImageButtonTemplateIDSelected", 1)));
            imageSetSpinner.ItemSelected += (sender, e) => Preferences.Set("ImageButtonTemplateIDSelected", Templates[e.Position].Id);

            FindViewById<Button>(Resource.Id.OpenTextOptionsButton).Click += delegate { StartActivity(typeof(TextOptions)); };
            FindViewById<Button>(Resource.Id.OpenResourceOptionsButton).Click += delegate { StartActivity(typeof(ResourceOptions)); };
            FindViewById<Button>(Resource.Id.OpenStatisticsButton).Click += delegate { StartActivity(typeof(Statistics)); };
        }
    }
}
