/*
 * SQLite row for the Favorite table, one per saved product ID.
 */
using SQLite;

namespace CaldeNo.Data
{
    [Table("Favorite")]
    public class FavoriteModel
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public int ProductID { get; set; }
    }
}
