/*
 * SQLite row for an operator, with its address, coordinates, contacts, website and image bytes
 * stored as flat columns. NameLANG simply returns Name, which gives this model the same property
 * name as the localized models. The nested Location and Contacts classes group the same fields,
 * but both properties that hold them are marked [Ignore], so only the flat columns are persisted.
 */
using SQLite;

namespace CaldeNo.Models
{
    [Table("Operators")]
    public class OperatorsModel
    {
        [Indexed]
        public int UserID { get; set; }
        public string Name { get; set; }

        public string NameLANG 
        {
            get
            {
                return Name;
            }
        }

        public string Address { get; set; }
        public string Postal { get; set; }
        public string Locality { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string Email { get; set; }
        public string Cellphone { get; set; }
        public string Phone { get; set; }
        public string Website { get; set; }
        public int? Image { get; set; }
        public byte[] Base64 { get; set; }

        /// <summary>
        /// Not stored. Nothing in this class fills it from the flat Address, Postal, Locality,
        /// Latitude and Longitude columns, so it stays null unless other code sets it.
        /// </summary>
        [Ignore]
        public Location location { get; set; }

        /// <summary>
        /// Not stored; it repeats Email, Cellphone and Phone as a group and is not filled
        /// automatically from those columns.
        /// </summary>
        [Ignore]
        public Contacts contacts { get; set; }

        public class Location
        {
            public string Address { get; set; }
            public string Postal { get; set; }
            public string Locality { get; set; }
            public double Latitude { get; set; }
            public double Longitude { get; set; }
        }

        public class Contacts
        {
            public string Email { get; set; }
            public string Cellphone { get; set; }
            public string Phone { get; set; }
        }
    }
}
