/*
 * SQLite row for a category, holding its ID and an optional icon. The localized Name is marked
 * [Ignore], so it is never stored in the table.
 */
using CaldeNo.Models.Base;
using SQLite;

namespace CaldeNo.Models
{
    [Table("Categories")]
    public class CategoriesModel
    {
        public int CategoryID { get; set; }
        public int? Icon { get; set; }

        [Ignore]
        public LocalizedPropertyModel Name { get; set; }
    }
}
