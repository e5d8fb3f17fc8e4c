/*
 * Keeps push notifications in the local database. New ones are inserted, then read back newest
 * first in pages, looked up by key, counted while unseen and flagged as seen.
 */
using System.Collections.Generic;
using System.Linq;
using SQLite;
using LanteLor.Shared.Entities;

namespace LanteLor.Shared.Managers
{
    public interface INotificationsManager
    {
        IList<Notification> GetAllPaged(int take, int skip);
        Notification GetById(int id);
        void SetAsSeen(Notification notification);
        int Save(Notification notification);
        int GetUnreadCount();
    }

    public class NotificationsManager : BaseManager, INotificationsManager
    {
        /// <summary>
        /// Newest first.
        /// </summary>
        public IList<Notification> GetAllPaged(int take, int skip)
        {
            using (SQLiteConnection db = this.Open())
            {
                // Ties on Date fall back to the higher Id, so pages neither overlap nor skip rows;
                // for example, take 20 and skip 20 return the second page of twenty.
                return db.Table<Notification>().OrderByDescending(n => n.Date).ThenByDescending(n => n.Id).Skip(skip).Take(take).ToList();
            }
        }

        public Notification GetById(int id)
        {
            using (SQLiteConnection db = this.Open())
            {
                // Find returns null when no row has this Id.
                return db.Find<Notification>(id);
            }
        }

        public void SetAsSeen(Notification notification)
        {
            if (notification == null)
            {
                return;
            }
            // The caller's object is flagged too, so an object already on screen matches the
            // stored row without a reload.
            notification.Seen = true;
            using (SQLiteConnection db = this.Open())
            {
                // Only the Seen column is written; the other fields of the stored row stay as they
                // are.
                db.Execute("UPDATE Notification SET Seen = 1 WHERE Id = ?", notification.Id);
            }
        }

        /// <summary>
        /// Stores a new notification and returns its Id.
        /// </summary>
        public int Save(Notification notification)
        {
            using (SQLiteConnection db = this.Open())
            {
                db.Insert(notification);
                // Insert fills the auto-incremented key into the passed object, which is why its
                // Id can be returned here.
                return notification.Id;
            }
        }

        public int GetUnreadCount()
        {
            using (SQLiteConnection db = this.Open())
            {
                return db.Table<Notification>().Where(n => n.Seen == false).Count();
            }
        }
    }
}
