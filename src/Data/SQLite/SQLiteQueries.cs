/*
 * Read-only lookups against the local SQLite connection, each returning typed model rows.
 * Locality, activity, operator and product queries narrow products step by step by locality,
 * activity and operator IDs, and they group and sort by the column that GetLanguage picks for the
 * current language. The ID filters are written into the SQL text as integers; only
 * GetRegisterVotes passes its value as a bound parameter.
 */
using System.Collections.Generic;
using CaldeNo.CView.RatingStars;
using CaldeNo.Lang;
using CaldeNo.Models;

namespace CaldeNo.Data.SQLite
{
    public class SQLiteQueries
	{
		// Queries help
		// https://www.tutorialspoint.com/sqlite/sqlite_syntax.htm
		// https://www.tutorialspoint.com/sqlite/sqlite_like_clause.htm

		public static string GetLanguage()
		{
			// Returns the column name spliced into ORDER BY and GROUP BY clauses: the shown
			// language's, so "pt" yields "NamePT" and any other code "NameEN".
			return MultiLanguage.TwoLetter == "pt" ? "NamePT" : "NameEN";
		}

		/// <summary>
		/// An idactivity of zero or below drops the filter; 3 adds " WHERE p.ActivityID = 3".
		/// Grouping by the language's name column yields one row per distinct locality name, taken
		/// only from localities that have products.
		/// </summary>
		public static List<LocalitiesModel> GetLocalities(int idactivity = 0)
		{
			var whereque = "";

			if (idactivity > 0) whereque = $" WHERE p.ActivityID = {idactivity}";

			var que = $"SELECT * FROM Products AS p INNER JOIN Localities AS l ON l.LocalityID = p.LocalityID{whereque} GROUP BY l.{GetLanguage()} ORDER BY l.{GetLanguage()}";

			return SQLiteMethods.Connection.Query<LocalitiesModel>(que);
		}

		/// <summary>
		/// Same pattern as GetLocalities with the roles swapped: an idlocality above zero limits
		/// the result to activities offered in that locality.
		/// </summary>
		public static List<ActivitiesModel> GetActivities(int idlocality = 0)
		{
			var whereque = "";

			if (idlocality > 0) whereque = $" WHERE p.LocalityID = {idlocality}";

			var que = $"SELECT * FROM Products AS p INNER JOIN Activities AS a ON a.ActivityID = p.ActivityID{whereque} GROUP BY a.{GetLanguage()} ORDER BY a.{GetLanguage()}";

			return SQLiteMethods.Connection.Query<ActivitiesModel>(que);
		}

		/// <summary>
		/// Both IDs are required; operators are matched to products through UserID, and each name
		/// is listed once.
		/// </summary>
		public static List<OperatorsModel> GetOperators(int idlocality, int idactivity)
		{
			var que = $"SELECT * FROM Products AS p INNER JOIN Operators AS o ON o.UserID = p.UserID WHERE p.LocalityID = {idlocality} AND p.ActivityID = {idactivity} GROUP BY o.Name ORDER BY o.Name";

			return SQLiteMethods.Connection.Query<OperatorsModel>(que);
		}

		public static List<ProductsModel> GetProducts(int idlocality, int idactivity, int idoperator)
		{
			// idoperator is compared with the products' UserID column, the same key GetOperators
			// joins on.
			var que = $"SELECT * FROM Products WHERE UserID = {idoperator} AND LocalityID = {idlocality} AND ActivityID = {idactivity} ORDER BY {GetLanguage()}";

			return SQLiteMethods.Connection.Query<ProductsModel>(que);
		}

		public static List<ProductsModel> GetSingleProduct(int idproduct)
		{
			// Returns a list, which is empty when no product has that ID.
			var que = $"SELECT * FROM Products WHERE ProductID = {idproduct} ORDER BY {GetLanguage()}";

			return SQLiteMethods.Connection.Query<ProductsModel>(que);
		}

		public static List<ProductsGalleryModel> GetProductsGallery(int idproduct)
		{
			var que = $"SELECT * FROM ProductsGallery WHERE ProductID = {idproduct}";

			return SQLiteMethods.Connection.Query<ProductsGalleryModel>(que);
		}

		public static List<SchedulesModel> GetSingleSchedule(int idproduct)
		{
			var que = $"SELECT * FROM Schedules WHERE ProductID = {idproduct}";

			return SQLiteMethods.Connection.Query<SchedulesModel>(que);
		}

		public static List<ExternalLinksModel> GetApps() {
			return SQLiteMethods.Connection.Query<ExternalLinksModel>("SELECT * FROM ExternalLinks");
		}

		public static List<TermsModel> GetTerms() {
			return SQLiteMethods.Connection.Query<TermsModel>("SELECT * FROM Terms");
		}

        public static List<RegisterVotesModel> GetRegisterVotes(int productid)
        {
            // The ? placeholder binds productid as a query parameter; in SQLite, == means the same
            // as =.
            return SQLiteMethods.Connection.Query<RegisterVotesModel>("SELECT * FROM RegisterVotes WHERE ProductID == ?", productid);
		}
	}
}
