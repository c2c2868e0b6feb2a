// Stand-in for FFImageLoading: a CachedImage is an Image that carries its transformations.
using System.Collections.Generic;
using FFImageLoading.Work;

namespace FFImageLoading.Forms
{
    public class CachedImage : Xamarin.Forms.Image
    {
        public List<ITransformation> Transformations { get; set; } = new List<ITransformation>();
    }
}

namespace FFImageLoading.Work
{
    public interface ITransformation
    {
    }
}

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : ITransformation
    {
        public double BorderSize { get; set; }
        public string BorderHexColor { get; set; }
    }
}
