// Stand-ins for Plugin.CurrentActivity, Plugin.StoreReview (prints `store review page: <app id>`)
// and Plugin.FilePicker (asks the text host: `file PATH` or `file cancel`).
using System.Threading.Tasks;
using Android.App;

namespace Plugin.CurrentActivity
{
    public class CrossCurrentActivity
    {
        public static CrossCurrentActivity Current { get; } = new CrossCurrentActivity();

        public void Init(Application application)
        {
        }
    }
}

namespace Plugin.StoreReview
{
    public class CrossStoreReview
    {
        public static CrossStoreReview Current { get; } = new CrossStoreReview();

        public void OpenStoreReviewPage(string appId) => StandIn.TextHost.Event($"store review page: {appId}");
    }
}

namespace Plugin.FilePicker
{
    public class FileData
    {
        public FileData(string filePath) { FilePath = filePath; }

        public string FilePath { get; }
    }

    public class CrossFilePicker
    {
        public static CrossFilePicker Current { get; } = new CrossFilePicker();

        /// <summary>The picked file, or null where the user cancels.</summary>
        public Task<FileData> PickFile(string[] allowedTypes = null) => StandIn.TextHost.PickFile(allowedTypes);
    }
}
