using System;
using SQLite;

namespace LanteLor.Shared.Entities
{
    /// <summary>
    /// A push message kept on the device.
    /// </summary>
    public class Notification
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public DateTime Date { get; set; }
        public string Title { get; set; }
        public string ShortDescription { get; set; }
        /// <summary>
        /// Html body.
        /// </summary>
        public string Content { get; set; }
        public string Barcode { get; set; }
        public bool Seen { get; set; }
    }
}
