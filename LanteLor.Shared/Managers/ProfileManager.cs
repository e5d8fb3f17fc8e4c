/*
 * Keeps a single loyalty profile on the device. Saving wipes the table and inserts the new
 * profile, reading takes the newest row, and logging out clears the flag without deleting the
 * data.
 */
using System.Linq;
using SQLite;
using LanteLor.Shared.Entities;

namespace LanteLor.Shared.Managers
{
    public interface IProfileManager
    {
        Profile GetCurrentLoggedProfile();
        void SaveProfile(Profile profile);
        void LogOutCurrentProfile();
    }

    public class ProfileManager : BaseManager, IProfileManager
    {
        /// <summary>
        /// The stored profile, logged in or not; null when none was ever saved.
        /// </summary>
        public Profile GetCurrentLoggedProfile()
        {
            using (SQLiteConnection db = this.Open())
            {
                // SaveProfile leaves one row; if several rows exist, the highest key wins.
                return db.Table<Profile>().OrderByDescending(p => p.Id).FirstOrDefault();
            }
        }

        /// <summary>
        /// Replaces the one stored profile.
        /// </summary>
        public void SaveProfile(Profile profile)
        {
            using (SQLiteConnection db = this.Open())
            {
                db.RunInTransaction(() =>
                {
                    // Delete and insert share one transaction, so a failed insert restores the
                    // previous profile instead of leaving none.
                    db.DeleteAll<Profile>();
                    db.Insert(profile);
                });
            }
        }

        public void LogOutCurrentProfile()
        {
            using (SQLiteConnection db = this.Open())
            {
                // There is no WHERE clause, so every stored profile row is flagged as logged out.
                db.Execute("UPDATE Profile SET IsLoggedIn = 0");
            }
        }
    }
}
