namespace Rebirth1.Network
{
    /// <summary>
    /// Adds no handling of its own; everything comes from ResponseBase.
    /// </summary>
    public class AddRaidRouletteRewardResponse : ResponseBase
    {
        public AddRaidRouletteRewardResponse() : base() { }
    }
}
