using UnityEngine;

/// <summary>
/// Helpers for the animated-material scripts under an effect: ChangeToAnimMeshColor moves every
/// mbAnimMaterialColor below the given objects onto vertex colours.
/// </summary>
public class mbAnimMaterial
{
	public static void ChangeToAnimMeshColor(GameObject obj)
	{
		if(obj == null)
		{
			return;
		}
		mbAnimMaterialColor.ChangeToAnimMeshColor(obj);
	}

	public static void ChangeToAnimMeshColor(GameObject[] objs)
	{
		foreach(GameObject obj in objs)
		{
			ChangeToAnimMeshColor(obj);
		}
	}
}
