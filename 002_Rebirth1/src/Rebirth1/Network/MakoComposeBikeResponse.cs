using System.Collections.Generic;

namespace Rebirth1.Network
{
    /// <summary>
    /// The class name differs from its file name, so search by class name.
    /// </summary>
    public class MakoComposeBikeResponse : ResponseBase
    {
        public Model.Bike Result { get; private set; }

        private void createBikeData(Dictionary<string, object> bikeData)
        {
            this.Result = (Model.Bike)Model.Bike.createBike(bikeData);

            // This throws if createBike returns null, because Id is read on the result.
            Logger.info(string.Format("ID : {0} NAME : {1}", this.Result.Id, this.Result.Name)); 
        }

        private void createFeverInfoData(Dictionary<string, object> feverInfo)
        {
	        gv.Instance.MyFeverInfo = new gv.FeverTime(feverInfo);
        }
    }
}
