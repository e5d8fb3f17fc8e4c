/*
 * One row of user switches for location and push notifications; new instances start with both
 * switches on.
 */
using SQLite;

namespace LanteLor.Shared.Entities
{
    public class Settings
    {
        [PrimaryKey]
        public int Id { get; set; }
        public bool LocationNotificationEnabled { get; set; }
        public bool PushNotificationEnabled { get; set; }

        public Settings()
        {
            this.LocationNotificationEnabled = true;
            this.PushNotificationEnabled = true;
        }
    }
}
