using System.IO;
using SQLite;

namespace RateMe.Helpers
{
    public static class DatabaseHelper
    {
        private static SQLiteConnection db;

        /// <summary>
        /// The one connection to the template database, in the app's files folder.
        /// </summary>
        public static SQLiteConnection Db()
        {
            return db ??= new SQLiteConnection(Path.Combine(Android.App.Application.Context.FilesDir.AbsolutePath, "Templates.db3"));
        }
    }
}
