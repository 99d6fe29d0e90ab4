namespace Rebirth1.Network
{
    /// <summary>
    /// Adds no members, so it exposes only what ResponseBase provides.
    /// </summary>
    public class GemExchangeItemResponse : ResponseBase
    {

    }
}
