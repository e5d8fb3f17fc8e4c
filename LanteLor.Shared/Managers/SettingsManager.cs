/*
 * Keeps the user settings as a single row with the fixed key 1. Reading creates that row with the
 * defaults when it is missing, and updating overwrites it.
 */
using SQLite;
using LanteLor.Shared.Entities;

namespace LanteLor.Shared.Managers
{
    public interface ISettingsManager
    {
        Settings GetCurrentSettings();
        void UpdateSettings(Settings settings);
    }

    public class SettingsManager : BaseManager, ISettingsManager
    {
        private const int SettingsId = 1;

        /// <summary>
        /// The stored settings; the defaults (all on) are stored the first time.
        /// </summary>
        public Settings GetCurrentSettings()
        {
            using (SQLiteConnection db = this.Open())
            {
                Settings settings = db.Find<Settings>(SettingsId);
                if (settings == null)
                {
                    settings = new Settings { Id = SettingsId };
                    db.InsertOrReplace(settings);
                }
                return settings;
            }
        }

        public void UpdateSettings(Settings settings)
        {
            // Forcing the key means that, whatever Id the caller set, InsertOrReplace overwrites
            // the single settings row instead of adding another one.
            settings.Id = SettingsId;
            using (SQLiteConnection db = this.Open())
            {
                db.InsertOrReplace(settings);
            }
        }
    }
}
