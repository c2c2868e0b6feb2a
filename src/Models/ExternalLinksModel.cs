/*
 * SQLite row for an external link, with Portuguese and English names, separate Android and iOS
 * strings, and optional icon bytes. NameLANG returns the name for the current display language
 * each time it is read, and the [Ignore]d Name object is not stored.
 */
using CaldeNo.Models.Base;
using CaldeNo.Helpers;
using SQLite;
using Xamarin.Forms;

namespace CaldeNo.Models
{
    [Table("ExternalLinks")]
    public class ExternalLinksModel
    {
        public int ExtrenalLinkID { get; set; }
        public string NamePT { get; set; }
        public string NameEN { get; set; }
        public string Android { get; set; }
        public string iOS { get; set; }
        public int? Icon { get; set; }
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
            var lang = Settings.DisplayLanguage;

            // Only "pt" selects NamePT; every other language code returns NameEN.
            return lang.Equals("pt") ? NamePT : NameEN;
        }
    }
}
