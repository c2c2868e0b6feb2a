/*
 * Street-type map that shows the user's location and starts at a 150 m radius around (0, 0).
 */
using TK.CustomMap;

namespace CaldeNo.Maps.CustomRenderer
{
    public class CustomMap : TKCustomMap
    {
        public CustomMap()
        {
            IsShowingUser = true;
            MapType = MapType.Street;
            MapRegion = MapSpan.FromCenterAndRadius(new Position(0, 0), Distance.FromMeters(150));
        }
    }
}
