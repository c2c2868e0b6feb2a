/*
 * SQLite row linking a product to a gallery image and its thumbnail by string IDs, with the bytes
 * of both images stored inline.
 */
using SQLite;

namespace CaldeNo.Models
{
    [Table("ProductsGallery")]
    public class ProductsGalleryModel
    {
        public string ProductID { get; set; }
        public string FileID { get; set; }
        public string ThumbID { get; set; }
        public byte[] ImageBase64 { get; set; }
        public byte[] ThumbBase64 { get; set; }
    }
}
