/*
 * Reads and writes the local Favorite table of saved product IDs through SQLiteMethods.
 */
using CaldeNo.Data.SQLite;
using System.Linq;

namespace CaldeNo.Data
{
    public class FavoritesData
    {
        /// <summary>
        /// Joins the stored ProductIDs with commas, e.g. rows 4 and 9 give "4,9"; returns an empty
        /// string when GetTable yields null.
        /// </summary>
        public static string GetFavorites
        {
            get
            {
                //Table favorites
                var resultTable = SQLiteMethods.GetTable<FavoriteModel>("Favorite")?.Select(s => s.ProductID).ToArray();

                //return favorites
                return resultTable != null ? string.Join(",", resultTable) : string.Empty;
            }
        }

        /// <summary>
        /// CreateTable runs first so the insert also works before the table exists.
        /// </summary>
        public static void SaveFavorite(int idproduct)
        {
            //Create model
            var newFavorite = new FavoriteModel { ProductID = idproduct };

            //create table
            SQLiteMethods.Connection.CreateTable<FavoriteModel>();

            //insert
            SQLiteMethods.Connection.Insert(newFavorite);
        }

        /// <summary>
        /// Drops and recreates the table, so afterwards it holds exactly the given IDs in order.
        /// </summary>
        public static void UpdateFavorites(int[] validFavorites)
        {
            //drop
            SQLiteMethods.Connection.DropTable<FavoriteModel>();

            //create table
            SQLiteMethods.Connection.CreateTable<FavoriteModel>();
            foreach (var favorite in validFavorites)
            {
                //insert
                SQLiteMethods.Connection.Insert(new FavoriteModel { ProductID = favorite });
            }
        }

        public static void DeleteItemFavorite(int idproduct)
        {
            // Removes every row for that product, passing the ID as a bound parameter.
            SQLiteMethods.Connection.Execute("DELETE FROM Favorite WHERE ProductID == ?", idproduct);
        }
    }
}
