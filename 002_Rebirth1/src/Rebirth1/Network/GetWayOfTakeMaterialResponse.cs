/*
 * Reads the way-of-take-material rows out of the reply's tables into WayOfTakeMaterials. It then
 * passes the whole tables object to RequestHelper.updateTables and calls complete from that call's
 * callback.
 */
using System.Collections.Generic;

namespace Rebirth1.Network
{
    public class GetWayOfTakeMaterialResponse : ResponseBase
    {
        public List<Model.WayOfTakeMaterial> WayOfTakeMaterials { get; set; }

        public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, Dictionary<string, object> response)
        {
            // The rows come under tables["way_of_take_material"]; they are stored and also handed to the screen.
            Dictionary<string, object> tables = response["tables"] as Dictionary<string, object>;
            WayOfTakeMaterials = new List<Model.WayOfTakeMaterial>();
            // If tables lack that key, the list stays empty but updateTables still runs, so
            // complete is still reached.
            if (tables.ContainsKey("way_of_take_material"))
            {
                // Each row must be a dictionary; the typed foreach casts every element.
                foreach (Dictionary<string, object> d in tables["way_of_take_material"] as List<object>)
                {
                    WayOfTakeMaterials.Add(Model.WayOfTakeMaterial.create(d));
                }
            }
            RequestHelper.updateTables(tables, delegate()
            {
                complete();
            });
        }
    }
}
