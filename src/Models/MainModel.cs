/*
 * Describes a versioned data payload and two SQLite-mapped tables. RootObject nests Data, Version
 * and Information, which carry lists of categories, localities, activities, links, products,
 * gallery items, operators and files, the terms and the ValidFavorites numbers, plus request
 * timing; its Ignore-marked getters give shortcuts into that tree. SchedulesModel reads a
 * product's stored schedule rows through SQLiteQueries and renders one localized text block per
 * row. TermsModel returns its PT or EN text according to the display language setting.
 */
using CaldeNo.CView.RatingStars;
using CaldeNo.Data.SQLite;
using CaldeNo.Helpers;
using CaldeNo.Lang;
using CaldeNo.Models.Base;
using System;
using System.Collections.Generic;
using SQLite;

namespace CaldeNo.Models
{
    /// <summary>
    /// The root of the downloaded payload. The three getters below reach deep into data and throw
    /// NullReferenceException if data, version or the nested object they read is missing.
    /// </summary>
    public class RootObject
    {
        public Data data { get; set; }
        public Request request { get; set; }

        #region Version

        /// <summary>
        /// Ignore makes sqlite-net leave this computed value out of any table mapping.
        /// </summary>
        [Ignore]
        public bool IsLatest
        {
            // Reads the IsLatest flag from received, not from latest.
            get { return data.version.received.IsLatest; }
        }

        [Ignore]
        public string GetVersion
        {
            get { return data.version.latest.Version; }
        }

        [Ignore]
        public int[] GetFavorites
        {
            get { return data.version.information.ValidFavorites; }
        }

        #endregion Version

        public class Data
        {
            public Version version { get; set; }
            public bool Success { get; set; }
            public List<RegisterVotesModel> Ratings { get; set; }

            public class Version
            {
                public Latest latest { get; set; }
                public Received received { get; set; }
                public Information information { get; set; }

                public class Latest
                {
                    public string Version { get; set; }
                    public string Date { get; set; }
                    public bool IsLatest { get; set; }
                }

                public class Received
                {
                    public string Version { get; set; }
                    public string Date { get; set; }
                    public bool IsLatest { get; set; }
                }

                public class Information
                {
                    public List<CategoriesModel> Categories { get; set; }
                    public List<LocalitiesModel> Localities { get; set; }
                    public List<ActivitiesModel> Activities { get; set; }
                    public List<ExternalLinksModel> ExternalLinks { get; set; }
                    public List<ProductsModel> Products { get; set; }
                    public List<ProductsGalleryModel> ProductsGallery { get; set; }
                    public List<OperatorsModel> Operators { get; set; }
                    public List<FilesModel> Files { get; set; }
                    public TermsModel Terms { get; set; }
                    public int[] ValidFavorites { get; set; }
                }
            }
        }

        public class Request
        {
            public double Elapsed { get; set; }
            public string Date { get; set; }
            public string Time { get; set; }
            public string Uri { get; set; }
        }
    }

    /// <summary>
    /// sqlite-net maps this class to the Schedules table; each row holds one weekday's opening
    /// periods for one product.
    /// </summary>
    [Table("Schedules")]
    public class SchedulesModel
    {
        public int ID { get; set; }
        public int ProductID { get; set; }
        //
        // Summary:
        //     0 = sunday
        //
        //     1 = moday
        //
        //     2 = tuesday
        //
        //     3 = wednesday
        //
        //     4 = thursday
        //
        //     5 = friday
        //
        //     6 = saturday
        public int Weekday { get; set; }
        /// <summary>
        /// A period is printed only when both its start and its end are set.
        /// </summary>
        public TimeSpan? MorningStart { get; set; }
        public TimeSpan? MorningEnd { get; set; }
        public TimeSpan? AfternoonStart { get; set; }
        public TimeSpan? AfternoonEnd { get; set; }

        /// <summary>
        /// Ignores this instance's own fields: it loads every schedule row for item.ProductID and
        /// returns one string per row, in query order. Example: rows for Monday 09:00–12:30 and
        /// 14:00–18:00, then Saturday 09:00–13:00 only, give "Monday NL Morning: 09h00 - 12h30 NL
        /// Afternoon: 14h00 - 18h00 NL" and "NL Saturday NL Morning: 09h00 - 13h00". Here NL is
        /// Environment.NewLine and the labels come from MultiLanguage.
        /// </summary>
        public List<string> ScheduleString(ProductsModel item)
        {
            var schedules = SQLiteQueries.GetSingleSchedule(item.ProductID);
            List<string> st_temp = new List<string>();
            for (int i = 0; i < schedules.Count; i++)
            {
                var c = schedules[i];
                string strOpenAndClose = null;
                string strOpenAndCloseAfternoon = null;
                // Weekday is cast straight to System.DayOfWeek, whose numbering matches the 0 =
                // Sunday rule above. A value outside 0–6 gives a null name, so the entry starts
                // with just a line break.
                string strDayOFWeek = DayOfWeek((DayOfWeek)c.Weekday) + Environment.NewLine;

                if (c.MorningStart != null)
                {
                    // Times print as hh\hmm, where \h is a literal h, so 09:30 becomes 09h30. Only
                    // the hours field below a day is printed, so any days component is dropped.
                    if (c.MorningEnd != null)
                    {
                        // Tempos para a manhã
                        string strTempStart = c.MorningStart.Value.ToString(@"hh\hmm");
                        string strTempEnd = c.MorningEnd.Value.ToString(@"hh\hmm");

                        // The morning line ends with a break when an afternoon start exists or
                        // more rows follow; only a last row with no afternoon start ends without
                        // one.
                        string newLineBetweenPeriod = c.AfternoonStart != null || i < schedules.Count - 1 ? Environment.NewLine : "";

                        strOpenAndClose = $"{MultiLanguage.Morning}: {strTempStart} - {strTempEnd}" + newLineBetweenPeriod;
                    }
                }

                if (c.AfternoonStart != null)
                {
                    if (c.AfternoonEnd != null)
                    {
                        // Tempos para a tarde
                        string strTempAfternoonStart = c.AfternoonStart.Value.ToString(@"hh\hmm");
                        string strTempAfternoonEnd = c.AfternoonEnd.Value.ToString(@"hh\hmm");

                        // The afternoon line ends with a break unless this is the last row and it
                        // also has a morning start.
                        string newLinePeriod = c.MorningStart == null || i < schedules.Count - 1 ? Environment.NewLine : "";

                        strOpenAndCloseAfternoon = $"{MultiLanguage.Afternoon}: {strTempAfternoonStart} - {strTempAfternoonEnd}" + newLinePeriod;
                    }
                }

                // Rows after the first start with a line break, which separates each day from the
                // text of the one before.
                string treatment = (i > 0 ? Environment.NewLine : "") + strDayOFWeek + strOpenAndClose + strOpenAndCloseAfternoon;
                st_temp.Add(treatment);
            }
            return st_temp;
        }

        /// <summary>
        /// Maps a weekday to its MultiLanguage name; any value outside the seven days gives null.
        /// </summary>
        string DayOfWeek(DayOfWeek dow)
        {
            switch (dow)
            {
                case System.DayOfWeek.Sunday:
                    return MultiLanguage.Sunday;
                case System.DayOfWeek.Monday:
                    return MultiLanguage.Monday;
                case System.DayOfWeek.Tuesday:
                    return MultiLanguage.Tuesday;
                case System.DayOfWeek.Wednesday:
                    return MultiLanguage.Wednesday;
                case System.DayOfWeek.Thursday:
                    return MultiLanguage.Thursday;
                case System.DayOfWeek.Friday:
                    return MultiLanguage.Friday;
                case System.DayOfWeek.Saturday:
                    return MultiLanguage.Saturday;
                default:
                    return null;
            }
        }
    }

    /// <summary>
    /// sqlite-net table for the terms text, stored in two columns, PT and EN.
    /// </summary>
    [Table("Terms")]
    public class TermsModel
    {
        public string PT { get; set; }
        public string EN { get; set; }
        /// <summary>
        /// Recomputed on every read from the current language setting; Ignore keeps it out of the
        /// table.
        /// </summary>
        [Ignore]
        public string TermsLANG => Initialize();

        public string Initialize()
        {
            // Only the exact, case-sensitive value "pt" selects PT; any other language falls back
            // to EN, and DisplayLanguage must not be null.
            if (Settings.DisplayLanguage.Equals("pt"))
                return PT;
            else
                return EN;
        }
    }
}
