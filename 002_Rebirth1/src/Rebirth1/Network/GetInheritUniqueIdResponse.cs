namespace Rebirth1.Network
{
    /// <summary>
    /// Holds only the new id; it adds no parsing of its own.
    /// </summary>
    public class GetInheritUniqueIdResponse : ResponseBase
    {
        public string newId { get; set; }
    }
}
