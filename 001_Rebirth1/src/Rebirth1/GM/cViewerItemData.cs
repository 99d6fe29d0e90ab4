/*
 * Describes one viewer menu button: its pixel size and the resource node whose name, or null when
 * there is no node, becomes the label.
 */
using UnityEngine;

namespace Rebirth1.GM
{
	/// <summary>
	/// ビューアの縦メニューの１項目。ボタンの大きさと、名前を持つリソース節
	/// </summary>
	public class cViewerItemData
	{
		public Vector2				Size;
		public cResourceTreeNode	Node;

		public string Name
		{
			get { return Node != null ? Node.Name : null; }
		}
	}
}
