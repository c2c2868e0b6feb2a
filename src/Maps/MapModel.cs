/*
 * Plain data holder pairing a name and a map position with a calculation flag.
 */
using TK.CustomMap;

namespace CaldeNo.Maps
{
    public class MapModel
    {
        public string Name { get; set; }

        public Position ToPosition { get; set; }

        public bool IsCalculation { get; set; }
    }
}
