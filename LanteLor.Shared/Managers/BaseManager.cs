using System;
using System.IO;
using SQLite;
using LanteLor.Shared.Entities;

namespace LanteLor.Shared.Managers
{
    /// <summary>
    /// Opens the app's SQLite file in the home folder; each operation uses its own connection.
    /// </summary>
    public abstract class BaseManager
    {
        public const string DatabaseFileName = "LanteLor.db3";

        private readonly string _databasePath;

        protected BaseManager()
        {
            // Read on every construction: the home folder may change between runs and tests. It is
            // created when missing.
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile, Environment.SpecialFolderOption.DoNotVerify);
            Directory.CreateDirectory(folder);
            this._databasePath = Path.Combine(folder, DatabaseFileName);

            using (SQLiteConnection db = this.Open())
            {
                db.CreateTables(CreateFlags.None, typeof(Profile), typeof(Store), typeof(Country), typeof(Notification), typeof(Settings));
            }
        }

        public string DatabasePath
        {
            get { return this._databasePath; }
        }

        protected SQLiteConnection Open()
        {
            SQLiteConnection db = new SQLiteConnection(this._databasePath);
            db.BusyTimeout = TimeSpan.FromSeconds(5);
            return db;
        }
    }
}
