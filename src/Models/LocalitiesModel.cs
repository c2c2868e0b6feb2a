/*
 * SQLite row for a locality, holding its name in Portuguese and English and image bytes; unlike
 * the activity model, Icon is not nullable. NameLANG picks the name for the current display
 * language on every read.
 */
using CaldeNo.Models.Base;
using Newtonsoft.Json;
using SQLite;

namespace CaldeNo.Models
{
    [Table("Localities")]
    public class LocalitiesModel
    {
        [Indexed]
        public int LocalityID { get; set; }
        public int Icon { get; set; }
        public string NamePT { get; set; }
        public string NameEN { get; set; }
        public byte[] Base64 { get; set; }

        [Ignore]
        public LocalizedPropertyModel Name { get; set; }

        [Ignore]
        public string NameLANG
        {
            get
            {
                return Initialize();
            }
        }

        public string Initialize()
        {
            var lang = Helpers.Settings.DisplayLanguage;

            // Exact "pt" returns NamePT; anything else, such as "en", returns NameEN.
            return lang == "pt" ? NamePT : NameEN;
        }
    }
}
