/*
 * Holds, inside a branch that does not run, code that constructs a set of AndroidX and Material
 * widgets, so those constructors stay referenced by tools that remove unreferenced code.
 */
namespace RateMe
{
	internal static class LinkerPleaseInclude
	{
		static LinkerPleaseInclude()
		{
			// The flag is a non-constant field, so the compiler keeps this block. Nothing in this
			// class sets it to true, so the widgets are never built here.
			if(falseflag)
			{
				var linearLayout = new AndroidX.AppCompat.Widget.FitWindowsLinearLayout(Android.App.Application.Context);
				var frameLayout = new AndroidX.AppCompat.Widget.FitWindowsFrameLayout(Android.App.Application.Context);
				var alertDialogLayout = new AndroidX.AppCompat.Widget.AlertDialogLayout(Android.App.Application.Context);
				var dialogTitle = new AndroidX.AppCompat.Widget.DialogTitle(Android.App.Application.Context);
				// This constructor takes a second argument, an attribute set, and is passed null.
				var buttonBarLayout = new AndroidX.AppCompat.Widget.ButtonBarLayout(Android.App.Application.Context, null);
				var snackbarLayout = new Google.Android.Material.Snackbar.Snackbar.SnackbarLayout(Android.App.Application.Context);
				var imageView = new AndroidX.AppCompat.Widget.AppCompatImageView(Android.App.Application.Context);
				var textInputLayout = new Google.Android.Material.TextField.TextInputLayout(Android.App.Application.Context);
				var materialButton = new Google.Android.Material.Button.MaterialButton(Android.App.Application.Context);
				var secondImageView = new AndroidX.AppCompat.Widget.AppCompatImageView(Android.App.Application.Context);
				var spinner = new AndroidX.AppCompat.Widget.AppCompatSpinner(Android.App.Application.Context);
				// Each widget created above is disposed here.
				linearLayout.Dispose();
				frameLayout.Dispose();
				alertDialogLayout.Dispose();
				dialogTitle.Dispose();
				buttonBarLayout.Dispose();
				snackbarLayout.Dispose();
				imageView.Dispose();
				textInputLayout.Dispose();
				materialButton.Dispose();
				secondImageView.Dispose();
				spinner.Dispose();
			}
		}

		/// <summary>
		/// Static field initializers run before the static constructor body, so this is false when
		/// the constructor checks it.
		/// </summary>
		static bool falseflag = false;
	}
}
