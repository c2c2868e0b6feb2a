/*
 * sqlite-net row mapped to the RegisterVotes table, holding vote and rating figures for each
 * ProductID.
 */
using SQLite;

namespace CaldeNo.CView.RatingStars
{
    [Table("RegisterVotes")]
    public class RegisterVotesModel
    {
        /// <summary>
        /// SQLite assigns the ID when a row is inserted.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public int ProductID { get; set; }
        public int Votes { get; set; }
        public double Rating { get; set; }
        public int MyRating { get; set; }
    }
}
