/*
 * SQLite row describing a stored file: MIME type, extension, size, whether it is an image with its
 * width and height, and a File string.
 */
using SQLite;

namespace CaldeNo.Models
{
    [Table("Files")]
    public class FilesModel
    {
        public int FileID { get; set; }
        public string Mime { get; set; }
        public string Extension { get; set; }
        public double Size { get; set; }
        public bool IsImage { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public string File { get; set; }
    }
}
