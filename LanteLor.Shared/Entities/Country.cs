using SQLite;

namespace LanteLor.Shared.Entities
{
    public class Country
    {
        /// <summary>
        /// Local key from 1; a country not yet stored has 0.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string CountryId { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// The spinner shows this text.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
    }
}
