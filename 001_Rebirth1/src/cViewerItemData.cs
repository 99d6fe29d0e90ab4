using UnityEngine;

/// <summary>
/// One button of a cViewerSelectItem list: its size and the node it names.
/// </summary>
public class cViewerItemData
{
	public Vector2 Size;
	public cResourceTreeNode Node;

	public string Name { get { return Node.Name; } }
}
