/*
 * Reads and writes the country list in the local database. Downloaded countries are matched to
 * stored rows by CountryId, so local Ids stay the same across downloads.
 */
using System.Collections.Generic;
using System.Linq;
using SQLite;
using LanteLor.Shared.Entities;

namespace LanteLor.Shared.Managers
{
    public interface ICountryManager
    {
        IList<Country> GetAll();
        void SaveCountries(IList<Country> countries);
    }

    public class CountryManager : BaseManager, ICountryManager
    {
        /// <summary>
        /// A List, ordered by local Id, that the caller may add to.
        /// </summary>
        public IList<Country> GetAll()
        {
            using (SQLiteConnection db = this.Open())
            {
                return db.Table<Country>().OrderBy(c => c.Id).ToList();
            }
        }

        /// <summary>
        /// Adds or updates each country by CountryId.
        /// </summary>
        public void SaveCountries(IList<Country> countries)
        {
            using (SQLiteConnection db = this.Open())
            {
                // The transaction makes the whole list land or none of it: an exception on any
                // country rolls back the earlier inserts and updates. Stored countries missing
                // from the list are kept.
                db.RunInTransaction(() =>
                {
                    foreach (Country country in countries)
                    {
                        string countryId = country.CountryId;
                        // The id is copied to a local first, so the query captures a plain value;
                        // one lookup runs for each incoming country inside the open transaction.
                        Country stored = db.Table<Country>().Where(c => c.CountryId == countryId).FirstOrDefault();
                        if (stored == null)
                        {
                            // A fresh object is inserted instead of the incoming one, so an
                            // incoming Id is never written and the database assigns the next key.
                            db.Insert(new Country { CountryId = country.CountryId, Name = country.Name });
                        }
                        else
                        {
                            stored.Name = country.Name;
                            db.Update(stored);
                        }
                    }
                });
            }
        }
    }
}
