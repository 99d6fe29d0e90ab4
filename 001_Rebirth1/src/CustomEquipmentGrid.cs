/// <summary>
/// Orders custom-equipment entries by CustomType, higher enum value first, and on equal CustomType
/// by ItemType, also higher first; its filter hides nothing.
/// </summary>
public class CustomEquipmentGrid : GridBase 
{
	public interface ICustomEquipment
	{
		gv.CustomEquipment CustomEquipmentData { get; }
	}

	protected override int customSort (UnityEngine.Transform lhs, UnityEngine.Transform rhs)
	{
		ICustomEquipment l = lhs.GetComponent (typeof(ICustomEquipment)) as ICustomEquipment;
		ICustomEquipment r = rhs.GetComponent (typeof(ICustomEquipment)) as ICustomEquipment;
		if (l.CustomEquipmentData.CustomType != r.CustomEquipmentData.CustomType) {
			// Example: CustomType 1 against 3 gives 3 - 1 = 2, so the entry with 3 comes first.
			return (int)r.CustomEquipmentData.CustomType - (int)l.CustomEquipmentData.CustomType;
		}
		return (int)r.CustomEquipmentData.ItemType - (int)l.CustomEquipmentData.ItemType;
	}

	protected override bool customFilter (UnityEngine.Transform obj)
	{
		return false;
	}
}
