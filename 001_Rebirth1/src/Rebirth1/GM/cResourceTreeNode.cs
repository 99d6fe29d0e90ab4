namespace Rebirth1.GM
{
	/// <summary>
	/// ビューアのメニュー項目が指すリソースの節。名前で項目を見分ける
	/// </summary>
	public class cResourceTreeNode
	{
		public string Name;
	}
}
