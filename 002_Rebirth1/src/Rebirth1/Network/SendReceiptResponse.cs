namespace Rebirth1.Network
{
	public partial class SendReceiptResponse : ResponseBase
	{
		/// <summary>
		/// Declares no success handler here, so it must come from another part of this partial
		/// class.
		/// </summary>
		public SendReceiptResponse()
		{
		}
		
	}
}
