using System.Reflection;
using Rebirth1.GM;

/// <summary>
/// Names of chase enemies, read from the readable constants of kChaseEnemy.
/// </summary>
public class cChaseEnemyData
{
	public static string getName(eChaseEnemy id)
	{
		foreach (FieldInfo f in typeof(kChaseEnemy).GetFields(BindingFlags.Public | BindingFlags.Static)) {
			if (f.FieldType == typeof(eChaseEnemy) && (eChaseEnemy)f.GetValue(null) == id) {
				return f.Name.Replace('_', '-');
			}
		}
		return id.ToString();
	}
}
