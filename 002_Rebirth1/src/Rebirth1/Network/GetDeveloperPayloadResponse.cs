namespace Rebirth1.Network
{
    /// <summary>
    /// Holds only the product id and developer payload; it adds no parsing of its own.
    /// </summary>
    public class GetDeveloperPayloadResponse : ResponseBase
    {
        public string ProductId { get; set; }
        public string DeveloperPayload { get; set; }
    }
}
