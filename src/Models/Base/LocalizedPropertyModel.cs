/*
 * Holds one text value in two forms, PT and EN, with no logic to choose between them.
 */
using CaldeNo.CView.RatingStars;

namespace CaldeNo.Models.Base
{
    public class LocalizedPropertyModel
    {
        public string PT { get; set; }
        public string EN { get; set; }
    }
}
