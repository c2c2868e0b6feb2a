/*
 * SQLite row for a product, flattened into columns. It holds Portuguese and English text, price,
 * capacity, difficulty, participant limits, location, contacts, image bytes and rating figures.
 * Each *LANG property passes a field key to Initialize, which reads the display-language setting
 * on every call and returns the PT or EN column for that field. The [Ignore] properties and the
 * nested classes group the same data into objects that are never written to the table. ProductID,
 * UserID, ActivityID and LocalityID are indexed for lookups.
 */
using CaldeNo.Models.Base;
using SQLite;
using System;
using System.Collections.Generic;

namespace CaldeNo.Models
{
    [Table("Products")]
    public class ProductsModel
    {
        [Indexed]
        public int ProductID { get; set; }
        public int ProductVersionID { get; set; }
        /// <summary>
        /// UserID, ActivityID and LocalityID use the same column names as the indexed IDs of
        /// OperatorsModel, ActivitiesModel and LocalitiesModel.
        /// </summary>
        [Indexed]
        public int UserID { get; set; }
        [Indexed]
        public int ActivityID { get; set; }
        [Indexed]
        public int LocalityID { get; set; }
        public string NamePT { get; set; }
        public string NameEN { get; set; }
        public string IntroPT { get; set; }
        public string IntroEN { get; set; }
        public string DescriptionPT { get; set; }
        public string DescriptionEN { get; set; }
        public double Price { get; set; }
        public int CapacityActivityID { get; set; }
        public string CapacityActivityPT { get; set; }
        public string CapacityActivityEN { get; set; }
        public string DifficultyPT { get; set; }
        public string DifficultyEN { get; set; }
        public int Minimal { get; set; }
        public int Maximum { get; set; }
        public bool SpecialNeeds { get; set; }
        public string Address { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string Email { get; set; }
        public string Cellphone { get; set; }
        public string Phone { get; set; }
        public string Website { get; set; }
        public int? Image { get; set; }
        public byte[] Base64 { get; set; }
        public bool ExistsGallery { get; set; }
        public double Stars { get; set; }
        public int Votes { get; set; }
        public int MyRating { get; set; }

        [Ignore]
        public LocalizedPropertyModel Name { get; set; }

        [Ignore]
        public LocalizedPropertyModel Intro { get; set; }

        [Ignore]
        public LocalizedPropertyModel Description { get; set; }

        [Ignore]
        public LocalizedPropertyModel CapacityActivity { get; set; }

        [Ignore]
        public LocalizedPropertyModel Difficulty { get; set; }

        /// <summary>
        /// Recomputed on each read, so changing DisplayLanguage changes the result without
        /// reloading the row.
        /// </summary>
        [Ignore]
        public string NameLANG
        {
            get
            {
                return Initialize("Name");
            }
        }

        [Ignore]
        public string IntroLANG
        {
            get
            {
                return Initialize("Intro");
            }
        }

        [Ignore]
        public string DescriptionLANG
        {
            get
            {
                return Initialize("Description");
            }
        }

        [Ignore]
        public string CapacityActivityLANG
        {
            get
            {
                return Initialize("CapacityActivity");
            }
        }

        [Ignore]
        public string DifficultyLANG
        {
            get
            {
                return Initialize("Difficulty");
            }
        }

        /// <summary>
        /// The parameter names a field pair, not a language; the language comes from the setting.
        /// Example: Initialize("Intro") returns IntroPT when DisplayLanguage is "pt" and IntroEN
        /// when it is "en".
        /// </summary>
        public string Initialize(string lang)
        {
            var display = Helpers.Settings.DisplayLanguage;
            // A key that matches no case, such as "Price", returns this empty string rather than
            // null.
            string returnParam = "";

            switch (lang)
            {
                case "Name":
                    // Only the exact, lowercase "pt" picks Portuguese; "PT" or "pt-BR" fall
                    // through to the English column.
                    returnParam = display.Equals("pt") ? NamePT : NameEN;
                    break;
                case "Intro":
                    returnParam = display.Equals("pt") ? IntroPT : IntroEN;
                    break;
                case "Description":
                    returnParam = display.Equals("pt") ? DescriptionPT : DescriptionEN;
                    break;
                case "CapacityActivity":
                    returnParam = display.Equals("pt") ? CapacityActivityPT : CapacityActivityEN;
                    break;
                case "Difficulty":
                    returnParam = display.Equals("pt") ? DifficultyPT : DifficultyEN;
                    break;
            }

            return returnParam;
        }

        [Ignore]
        public Pariticipants pariticipants { get; set; }

        [Ignore]
        public Location location { get; set; }

        [Ignore]
        public Contacts contacts { get; set; }

        [Ignore]
        public Rating rating { get; set; }

        /// <summary>
        /// The list is not stored. ExistsSchedules below is a real column, so SQLite keeps only the
        /// flag and not the schedules themselves.
        /// </summary>
        [Ignore]
        public List<SchedulesModel> schedules { get; set; }
        public bool ExistsSchedules { get; set; }

        /// <summary>
        /// This class and the Location, Contacts and Rating classes repeat columns of the outer
        /// row, and are reachable only through [Ignore] properties, so their values are never
        /// saved.
        /// </summary>
        public class Pariticipants
        {
            public int Minimal { get; set; }
            public int Maximum { get; set; }
            public bool SpecialNeeds { get; set; }
        }

        public class Location
        {
            public string Address { get; set; }
            public double Latitude { get; set; }
            public double Longitude { get; set; }
        }

        public class Contacts
        {
            public string Email { get; set; }
            public string Cellphone { get; set; }
            public string Phone { get; set; }
        }

        /// <summary>
        /// Mirrors the Stars, Votes and MyRating columns.
        /// </summary>
        public class Rating
        {
            public double Stars { get; set; }
            public int Votes { get; set; }
            public int MyRating { get; set; }
        }
    }
}
