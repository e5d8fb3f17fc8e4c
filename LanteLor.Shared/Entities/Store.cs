/*
 * A store row as downloaded from the server plus a local key; StoreManager matches rows by StoreId
 * and sorts them by distance using Latitude and Longitude.
 */
using System;
using SQLite;

namespace LanteLor.Shared.Entities
{
    public class Store
    {
        /// <summary>
        /// Local key; the server's key is StoreId.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public int StoreId { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string Phone { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string CountryId { get; set; }
        public int TotalCheckin { get; set; }
        /// <summary>
        /// Null when no check-in has been recorded for the store.
        /// </summary>
        public DateTime? LastCheckin { get; set; }
    }
}
