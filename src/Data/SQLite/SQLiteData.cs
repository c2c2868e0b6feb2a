/*
 * Rebuilds the local SQLite catalogue from a decoded server response and keeps the stored ratings.
 * UpdateBootstrap drops eight catalogue tables and refills them from json.data.version.information
 * in one transaction. Each referenced image is decoded from the shared Files list into bytes on
 * the row that uses it. UpdateRating replaces the votes table with json.data.Ratings, and
 * EditRating rewrites the user's rating on one product's vote rows. Each method logs a caught
 * exception and returns false instead of throwing.
 */
using System;
using System.Linq;
using CaldeNo.CView.RatingStars;
using CaldeNo.Models;
using Xamarin.Forms;

namespace CaldeNo.Data.SQLite
{
    public class SQLiteData
    {
        public static bool UpdateBootstrap(RootObject json)
        {
            // One transaction holds the drop and the rebuild, so a failure in either block rolls
            // back to the previous catalogue.
            SQLiteMethods.Connection.BeginTransaction();
            try
            {
                SQLiteMethods.Connection.DropTable<LocalitiesModel>();
                SQLiteMethods.Connection.DropTable<ActivitiesModel>();
                SQLiteMethods.Connection.DropTable<OperatorsModel>();
                SQLiteMethods.Connection.DropTable<ProductsModel>();
                SQLiteMethods.Connection.DropTable<ProductsGalleryModel>();
                SQLiteMethods.Connection.DropTable<SchedulesModel>();
                SQLiteMethods.Connection.DropTable<ExternalLinksModel>();
                SQLiteMethods.Connection.DropTable<TermsModel>();
            }
            catch (Exception e)
            {
                // A drop failure returns false before any table is rebuilt.
                Helpers.DebugMethods.WtLine("EXCEPTION (DROP UPDATE BOOTSTRAP) {0}", e.Message);
                SQLiteMethods.Connection.Rollback();
                return false;
            }

            try
            {
                // Throws into the catch below if data, version or information is missing, which
                // rolls the dropped tables back.
                var info = json.data.version.information;

                #region LOCALITIES

                SQLiteMethods.Connection.CreateTable<LocalitiesModel>();
                // Localities and activities share one shape: identifier, icon and names in
                // Portuguese and English; a null Name throws and rolls the rebuild back.
                foreach (var item in info.Localities)
                {
                    var n = new LocalitiesModel
                    {
                        LocalityID = item.LocalityID,
                        Icon = item.Icon,
                        NamePT = item.Name.PT,
                        NameEN = item.Name.EN
                    };
                    // Icon is matched against FileID in the shared Files list. If several entries
                    // match, the last one decoded wins, and with no match Base64 stays unset.
                    // Invalid base64 throws FormatException and rolls the whole rebuild back.
                    foreach (var file in info.Files.Where(i => i.FileID == item.Icon)) n.Base64 = Convert.FromBase64String(file.File);
                    SQLiteMethods.Connection.Insert(n);
                }

                #endregion

                #region ACTIVITIES

                SQLiteMethods.Connection.CreateTable<ActivitiesModel>();
                foreach (var item in info.Activities)
                {
                    var n = new ActivitiesModel
                    {
                        ActivityID = item.ActivityID,
                        Icon = item.Icon,
                        NamePT = item.Name.PT,
                        NameEN = item.Name.EN
                    };
                    foreach (var file in info.Files.Where(i => i.FileID == item.Icon)) n.Base64 = Convert.FromBase64String(file.File);
                    SQLiteMethods.Connection.Insert(n);
                }

                #endregion

                #region OPERATORS

                SQLiteMethods.Connection.CreateTable<OperatorsModel>();
                foreach (var item in info.Operators)
                {
                    // Null address and contact strings are stored as empty strings, but a null
                    // location or contacts object throws and rolls back.
                    var n = new OperatorsModel
                    {
                        UserID = item.UserID,
                        Name = item.Name,
                        Address = item.location.Address ?? "",
                        Postal = item.location.Postal ?? "",
                        Locality = item.location.Locality ?? "",
                        Latitude = item.location.Latitude,
                        Longitude = item.location.Longitude,
                        Email = item.contacts.Email ?? "",
                        Cellphone = item.contacts.Cellphone ?? "",
                        Phone = item.contacts.Phone ?? "",
                        Website = item.Website ?? "",
                        Image = item.Image
                    };
                    // Operators match Files by Image rather than Icon.
                    foreach (var file in info.Files.Where(i => i.FileID == item.Image)) n.Base64 = Convert.FromBase64String(file.File);
                    SQLiteMethods.Connection.Insert(n);
                }

                #endregion

                #region PRODUCTS

                SQLiteMethods.Connection.CreateTable<ProductsModel>();
                foreach (var item in info.Products)
                {
                    // Nested objects such as Name, Intro, CapacityActivity, pariticipants and
                    // rating must be present; a null one throws and rolls the rebuild back.
                    var n = new ProductsModel
                    {
                        ProductID = item.ProductID,
                        ProductVersionID = item.ProductVersionID,
                        UserID = item.UserID,
                        ActivityID = item.ActivityID,
                        LocalityID = item.LocalityID,

                        NamePT = item.Name.PT,
                        NameEN = item.Name.EN,
                        IntroPT = item.Intro.PT,
                        IntroEN = item.Intro.EN,
                        DescriptionPT = item.Description.PT,
                        DescriptionEN = item.Description.EN,
                        Price = item.Price,

                        CapacityActivityID = item.CapacityActivityID,
                        CapacityActivityPT = item.CapacityActivity.PT,
                        CapacityActivityEN = item.CapacityActivity.EN,
                        DifficultyPT = item.Difficulty.PT,
                        DifficultyEN = item.Difficulty.EN,

                        Minimal = item.pariticipants.Minimal,
                        Maximum = item.pariticipants.Maximum,
                        SpecialNeeds = item.pariticipants.SpecialNeeds,

                        Address = item.location.Address ?? "",
                        Latitude = item.location.Latitude,
                        Longitude = item.location.Longitude,

                        Email = item.contacts.Email ?? "",
                        Cellphone = item.contacts.Cellphone ?? "",
                        Phone = item.contacts.Phone ?? "",
                        Website = item.Website ?? "",
                        Image = item.Image,

                        Stars = item.rating.Stars,
                        Votes = item.rating.Votes,
                        MyRating = item.rating.MyRating
                    };
                    foreach (var file in info.Files.Where(i => i.FileID == item.Image)) n.Base64 = Convert.FromBase64String(file.File);

                    // ExistsSchedules becomes true only when at least one schedule row is written
                    // for this product.
                    n.ExistsSchedules = false;
                    // Searches the schedules of every product, not only this one, for entries with
                    // this ProductID, so a schedule listed under another product still ends up
                    // here.
                    foreach (var s in info.Products.SelectMany(s => s.schedules.Where(w => w.ProductID == item.ProductID)))
                    {
                        // The table is created inside the loop, so when no schedule row exists at
                        // all, the Schedules table dropped above is not recreated.
                        SQLiteMethods.Connection.CreateTable<SchedulesModel>();
                        var schedule = new SchedulesModel
                        {
                            ID = s.ID,
                            ProductID = s.ProductID,
                            Weekday = s.Weekday,
                            MorningStart = s.MorningStart,
                            MorningEnd = s.MorningEnd,
                            AfternoonStart = s.AfternoonStart,
                            AfternoonEnd = s.AfternoonEnd
                        };
                        SQLiteMethods.Connection.Insert(schedule);
                        n.ExistsSchedules = true;
                    }

                    // Gallery entries hold ProductID as a string, so the integer is converted
                    // before comparing; e.g. product 42 matches gallery ProductID "42".
                    var productid = item.ProductID.ToString();
                    var exists = info.ProductsGallery.Any(i => i.ProductID == productid);
                    if (exists) n.ExistsGallery = true;

                    // The product row is inserted after its schedules and gallery check, so both
                    // Exists flags are final when it is stored.
                    SQLiteMethods.Connection.Insert(n);
                }

                #endregion

                #region GALLERIES

                // ExistsGallery above was computed from the JSON list, not from this table, so the
                // order of these two steps does not affect it.
                SQLiteMethods.Connection.CreateTable<ProductsGalleryModel>();
                foreach (var item in info.ProductsGallery)
                {
                    var n = new ProductsGalleryModel();
                    n.ProductID = item.ProductID;
                    n.FileID = item.FileID;
                    n.ThumbID = item.ThumbID;
                    // FileID and ThumbID are strings here and are converted to integers to match
                    // Files; a non-numeric value throws FormatException and rolls back.
                    var iFileID = Convert.ToInt32(item.FileID);
                    foreach (var img in info.Files.Where(i => i.FileID == iFileID)) n.ImageBase64 = Convert.FromBase64String(img.File);
                    var iThumbID = Convert.ToInt32(item.ThumbID);
                    foreach (var thumb in info.Files.Where(i => i.FileID == iThumbID)) n.ThumbBase64 = Convert.FromBase64String(thumb.File);
                    SQLiteMethods.Connection.Insert(n);
                }

                #endregion

                #region LINKS

                SQLiteMethods.Connection.CreateTable<ExternalLinksModel>();
                foreach (var item in info.ExternalLinks)
                {
                    // On Android or iOS a link with no target for that platform is skipped;
                    // continue applies to the enclosing foreach, not the switch. Other platforms
                    // keep every link.
                    switch (Device.RuntimePlatform)
                    {
                        case "Android":
                            if (string.IsNullOrEmpty(item.Android)) continue;
                            break;
                        case "iOS":
                            if (string.IsNullOrEmpty(item.iOS)) continue;
                            break;
                    }
                    var n = new ExternalLinksModel
                    {
                        ExtrenalLinkID = item.ExtrenalLinkID,
                        NamePT = item.Name.PT,
                        NameEN = item.Name.EN,
                        Android = item.Android,
                        iOS = item.iOS,
                        Icon = item.Icon
                    };
                    foreach (var file in info.Files.Where(i => i.FileID == item.Icon)) n.Base64 = Convert.FromBase64String(file.File);
                    SQLiteMethods.Connection.Insert(n);
                }

                #endregion

                #region TERMS

                SQLiteMethods.Connection.CreateTable<TermsModel>();
                // Terms is stored as a single row holding both languages.
                var t = new TermsModel
                {
                    PT = info.Terms.PT,
                    EN = info.Terms.EN
                };
                SQLiteMethods.Connection.Insert(t);
                // Commit is reached only after every table is filled; any throw before it goes to
                // the rollback below.
                SQLiteMethods.Connection.Commit();
                return true;
                #endregion
            }
            catch (Exception e)
            {
                Helpers.DebugMethods.WtLine("EXCEPTION (INSERT BOOTSTRAP) {0}", e.Message);
                SQLiteMethods.Connection.Rollback();
            }
            return false;
        }

        public static bool UpdateRating(RootObject json)
        {
            try
            {
                // Drop and inserts run outside a transaction, so a failure part-way leaves only
                // the rows inserted before it, and false is returned.
                SQLiteMethods.Connection.DropTable<RegisterVotesModel>();
                SQLiteMethods.Connection.CreateTable<RegisterVotesModel>();

                // Each rating object is inserted as received, with no mapping step.
                foreach (var item in json.data.Ratings)
                    SQLiteMethods.Connection.Insert(item);
                return true;
            }
            catch (Exception e)
            {
                Helpers.DebugMethods.WtLine("EXCEPTION (UPDATE RATING) {0}", e.Message);
            }
            return false;
        }

        public static bool EditRating(int productid, int myrating)
        {
            try
            {
                // Every vote row of the product gets the new value; with no matching rows nothing
                // changes and true is still returned.
                foreach (var item in SQLiteQueries.GetRegisterVotes(productid))
                {
                    item.MyRating = myrating;
                    SQLiteMethods.Connection.Update(item);
                }
                return true;
            }
            catch (Exception e)
            {
                Helpers.DebugMethods.WtLine("EXCEPTION (EDIT RATING) {0}", e.Message);
            }
            return false;
        }
    }
}
