namespace Rebirth1.Network
{
    /// <summary>
    /// Holds only the support page URL; it adds no parsing of its own.
    /// </summary>
    public class GetSupportPageUrlResponse : ResponseBase
    {
        public string SupportPageUrl { get; set; }
    }
}
