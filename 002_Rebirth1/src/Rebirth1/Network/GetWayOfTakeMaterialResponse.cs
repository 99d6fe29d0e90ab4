using System.Collections.Generic;

namespace Rebirth1.Network
{
    /// <summary>
    /// Holds only the list of ways to take material; it adds no parsing of its own.
    /// </summary>
    public class GetWayOfTakeMaterialResponse : ResponseBase
    {
        public List<Model.WayOfTakeMaterial> WayOfTakeMaterials { get; set; }
    }
}
