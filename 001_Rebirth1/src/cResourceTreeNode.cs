/// <summary>
/// One named entry of a viewer list.
/// </summary>
public class cResourceTreeNode
{
	public string Name;
}
