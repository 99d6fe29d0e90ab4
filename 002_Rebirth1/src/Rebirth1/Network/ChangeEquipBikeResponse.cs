/*
 * Handles a successful bike-equip reply: replaces the global user, builds NewBike from the first
 * equip_bike entry, then writes the whole equip_bike list through a BikeCommitter and calls
 * complete once that update finishes.
 */
using System.Collections.Generic;
using DCEntry = System.Collections.Generic.Dictionary<string, object>;

namespace Rebirth1.Network
{
    public class ChangeEquipBikeResponse : ResponseBase
    {
        public ChangeEquipBikeResponse() : base() { }

        public Rebirth1.Model.Bike NewBike { get; private set; }

        public override void success(HttpRequestCompleteCallback complete, DefaultHttpRequest.DefaultField field, DCEntry response)
        {
            // Both user and equip_bike are required here; the dictionary indexer throws
            // KeyNotFoundException if either is absent.
            UniqueComponent<gv>.Instance.My = new gv.User(response["user"] as DCEntry);

            List<object> list =response["equip_bike"]as List<object>;
            NewBike = Rebirth1.Model.Bike.createBike(list[0]as DCEntry);
            Logger.info(string.Format("装備後のバイクID : {0}", this.NewBike.Id));

            BikeCommitter bikeCommiter = new BikeCommitter();
            RequestHelper.updateTable(bikeCommiter, list, 
                                      delegate()
                                      {
                complete();
            });
        }
    }
}
