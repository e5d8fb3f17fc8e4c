/*
 * Stores the downloaded store list in the local database and reads it back by name or by distance
 * from a position. Query filters, orders and pages the name listings in SQL. The distance listings
 * load every matching store, sort them in memory with the haversine GetDistance and page
 * afterwards. Writes go through Upsert, which matches on the server's StoreId and keeps the local
 * Id, so each store keeps its local key across downloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using LanteLor.Shared.Entities;

namespace LanteLor.Shared.Managers
{
    public interface IStoreManager
    {
        IList<Store> GetAll();
        IList<Store> GetAllByCountry(string countryId);
        IList<Store> GetAllPaged(int take, int skip);
        IList<Store> GetAllPagedByCountry(string countryId, int take, int skip);
        IList<Store> GetAllBySortedDistancePaged(double latitude, double longitude, int take, int skip);
        IList<Store> GetAllBySortedDistancePagedByCountry(string countryId, double latitude, double longitude, int take, int skip);
        Store GetStoreById(int id);
        Store UpdateByStore(Store store);
        void SaveStores(IList<Store> stores);
        Store GetNearestStore(double latitude, double longitude);
    }

    public class StoreManager : BaseManager, IStoreManager
    {
        /// <summary>
        /// Mean earth radius in metres, so GetDistance returns metres.
        /// </summary>
        private const double EarthRadius = 6371000;

        public IList<Store> GetAll()
        {
            // int.MaxValue as take with skip 0 returns every row.
            return this.Query(null, int.MaxValue, 0);
        }

        public IList<Store> GetAllByCountry(string countryId)
        {
            return this.Query(countryId, int.MaxValue, 0);
        }

        public IList<Store> GetAllPaged(int take, int skip)
        {
            return this.Query(null, take, skip);
        }

        public IList<Store> GetAllPagedByCountry(string countryId, int take, int skip)
        {
            return this.Query(countryId, take, skip);
        }

        public IList<Store> GetAllBySortedDistancePaged(double latitude, double longitude, int take, int skip)
        {
            // Every store is read before sorting, so the cost grows with the whole table and not
            // with the page size.
            return this.ByDistance(this.GetAll(), latitude, longitude).Skip(skip).Take(take).ToList();
        }

        public IList<Store> GetAllBySortedDistancePagedByCountry(string countryId, double latitude, double longitude, int take, int skip)
        {
            return this.ByDistance(this.GetAllByCountry(countryId), latitude, longitude).Skip(skip).Take(take).ToList();
        }

        public Store GetNearestStore(double latitude, double longitude)
        {
            // Null when no store is stored.
            return this.ByDistance(this.GetAll(), latitude, longitude).FirstOrDefault();
        }

        public Store GetStoreById(int id)
        {
            using (SQLiteConnection db = this.Open())
            {
                return db.Find<Store>(id);
            }
        }

        /// <summary>
        /// Copies the server's values into the stored store with the same StoreId, keeping its
        /// local Id; a store not yet stored is added.
        /// </summary>
        public Store UpdateByStore(Store store)
        {
            using (SQLiteConnection db = this.Open())
            {
                return Upsert(db, store);
            }
        }

        /// <summary>
        /// Adds or updates each store by StoreId, so local ids stay the same across downloads.
        /// </summary>
        public void SaveStores(IList<Store> stores)
        {
            using (SQLiteConnection db = this.Open())
            {
                // One transaction covers the whole list: a failure on any store rolls back all of
                // them. Stores missing from the list stay in the table.
                db.RunInTransaction(() =>
                {
                    foreach (Store store in stores)
                    {
                        Upsert(db, store);
                    }
                });
            }
        }

        /// <summary>
        /// Great-circle distance in metres (haversine).
        /// </summary>
        public static double GetDistance(double lat1, double lon1, double lat2, double lon2)
        {
            double dLat = ToRadians(lat2 - lat1);
            double dLon = ToRadians(lon2 - lon1);
            // Example: for two points one degree of latitude apart on the same meridian, dLat is
            // about 0.017453 rad and a is about 0.0000762, so the result comes to about 111,195 m.
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2)
                + Math.Cos(ToRadians(lat1)) * Math.Cos(ToRadians(lat2)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            // Atan2 of sqrt(a) and sqrt(1 - a) gives the central angle, which the radius turns
            // into an arc length.
            return EarthRadius * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }

        private static double ToRadians(double degrees)
        {
            return degrees * Math.PI / 180;
        }

        private static Store Upsert(SQLiteConnection db, Store store)
        {
            int storeId = store.StoreId;
            // StoreId is copied to a local so the query captures a plain value; the first stored
            // row with that StoreId is taken.
            Store stored = db.Table<Store>().Where(s => s.StoreId == storeId).FirstOrDefault();
            if (stored == null)
            {
                // A new object has Id 0, which sends it to Insert below.
                stored = new Store();
            }
            stored.StoreId = store.StoreId;
            stored.Name = store.Name;
            stored.Address = store.Address;
            stored.Phone = store.Phone;
            stored.Latitude = store.Latitude;
            stored.Longitude = store.Longitude;
            stored.CountryId = store.CountryId;
            stored.TotalCheckin = store.TotalCheckin;
            stored.LastCheckin = store.LastCheckin;

            // Id 0 means the row is not stored yet; Insert then fills in the new local key, and an
            // existing row is updated under its old key.
            if (stored.Id == 0)
            {
                db.Insert(stored);
            }
            else
            {
                db.Update(stored);
            }
            return stored;
        }

        private IList<Store> Query(string countryId, int take, int skip)
        {
            using (SQLiteConnection db = this.Open())
            {
                TableQuery<Store> query = db.Table<Store>();
                // Null means no country filter; an empty string still filters and matches only
                // stores whose CountryId is empty.
                if (countryId != null)
                {
                    query = query.Where(s => s.CountryId == countryId);
                }
                // Id breaks ties between equal names, so consecutive pages neither overlap nor
                // skip stores.
                return query.OrderBy(s => s.Name).ThenBy(s => s.Id).Skip(skip).Take(take).ToList();
            }
        }

        private IEnumerable<Store> ByDistance(IList<Store> stores, double latitude, double longitude)
        {
            // OrderBy is a stable sort, so stores at equal distance keep the name order from
            // Query. Distances are computed only when the result is enumerated.
            return stores.OrderBy(s => GetDistance(latitude, longitude, s.Latitude, s.Longitude));
        }
    }
}
