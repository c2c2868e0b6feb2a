/*
 * SQLite row recording that a product was viewed. DateNow formats the current local time as
 * "yyyy-MM-dd HH:mm:ss" with a 24-hour clock, for use as RecordDate.
 */
using SQLite;
using System;

namespace CaldeNo.Models
{
    [Table("ProductsViews")]
    public class ProductsViewsModel
    {
        public int ProductID { get; set; }
        public string RecordDate { get; set; }

        public string DateNow()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
