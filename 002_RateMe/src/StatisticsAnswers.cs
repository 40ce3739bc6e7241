using System.Linq;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;

namespace RateMe
{
    public partial class Statistics
    {
        /// <summary>
        /// Lists the records that have a response, newest first, each with its date, rate/max rate
        /// and text.
        /// </summary>
        private void ShowAnswers()
        {
            var answers = Results.Where(r => !string.IsNullOrEmpty(r.Response)).OrderByDescending(r => r.Date)
                .Select(r => r.Date.ToShortDateString() + " " + r.Date.ToShortTimeString() + "  " + r.Rate + "/" + r.MaxRate + "  " + r.Response);
            var alert = new AlertDialog.Builder(this, Resource.Style.PassDialog);
            alert.SetTitle(GetString(Resource.String.ShowResponsesText));
            alert.SetMessage(string.Join("\n", answers));
            alert.SetPositiveButton(GetString(Resource.String.OkButton), GraphOkClicked);
            alert.Create().Show();
        }
    }
}
