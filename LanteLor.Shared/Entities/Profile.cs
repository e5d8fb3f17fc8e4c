using System;
using SQLite;

namespace LanteLor.Shared.Entities
{
    /// <summary>
    /// The member of the loyalty programme; only one is kept on the device.
    /// </summary>
    public class Profile
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string CardCode { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public int Points { get; set; }
        public DateTime LastUpdate { get; set; }
        public bool TemporaryCard { get; set; }
        /// <summary>
        /// Extra personal data as html.
        /// </summary>
        public string OtherData { get; set; }
        public bool IsLoggedIn { get; set; }
    }
}
