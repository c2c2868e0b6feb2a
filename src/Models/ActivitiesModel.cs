/*
 * SQLite row for an activity, holding its name in Portuguese and English plus optional icon bytes.
 * NameLANG chooses between the two names on every read, using the current display-language
 * setting, so a language change shows up without reloading the row.
 */
using CaldeNo.Models.Base;
using Newtonsoft.Json;
using SQLite;

namespace CaldeNo.Models
{
    [Table("Activities")]
    public class ActivitiesModel
    {
        [Indexed]
        public int ActivityID { get; set; }
        public int? Icon { get; set; }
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

            // Only the exact code "pt" selects NamePT; any other value, such as "en" or "es",
            // falls back to NameEN.
            return lang == "pt" ? NamePT : NameEN;
        }
    }
}
