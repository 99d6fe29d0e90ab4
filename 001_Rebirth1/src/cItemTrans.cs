/*
 * Serializable record placing an item: its object, map index, frame, kind, lane, group, delay,
 * targets and state flags.
 */
using UnityEngine;

[System.Serializable]
public class cItemTrans
{
	public GameObject	Object;
	public int			mapIdx;
	public int			frame;
	public int			sum;
	public Rebirth1.Chase.cChaseItem.eItemKind	kind;
	public int			lane;
	public int			group;
	public int			delay;
	public int[]		target;
	public int			dataIdx;
	public bool			visible;
	public bool			done;
	public bool			ban;
}
