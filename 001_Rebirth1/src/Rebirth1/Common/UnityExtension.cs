// Extension methods the game calls on Transform/GameObject (descendant search, 2D placement, colour).
using UnityEngine;
using Rebirth1.Sys;

public static class UnityExtension
{
	// Finds a descendant by name at any depth (depth-first); inactive ones only when includeInactive.
	public static Transform FindDeep( this Transform self, string name, bool includeInactive = false )
	{
		if( self==null ) return null;
		for( int i=0; i<self.childCount; ++i )
		{
			Transform child = self.GetChild(i);
			// A skipped inactive child hides its whole subtree, so a match under an inactive
			// parent is found only when includeInactive is true.
			if( !includeInactive && !child.gameObject.activeSelf ) continue;
			// Each child is tested before its subtree is searched, so the first match in child
			// order wins, even over a shallower match in a later sibling.
			if( child.name==name ) return child;
			Transform found = child.FindDeep( name, includeInactive );
			if( found!=null ) return found;
		}
		return null;
	}

	public static GameObject FindDeep( this GameObject self, string name, bool includeInactive = false )
	{
		if( self==null ) return null;
		// A null self or a failed search both return null; there is no separate error case.
		Transform found = self.transform.FindDeep( name, includeInactive );
		return found!=null ? found.gameObject : null;
	}

	public static GameObject FindOffspring( this GameObject self, string name )
	{
		// These helpers only forward self and the arguments.
		return Rebirth1.Duel.Common.FindOffspring( self, name );
	}

	public static void set2D( this GameObject self, eLayout layout, Vector3 pos, Vector3 scale, GameObject parent = null )
	{
		Rebirth1.Custom.Utility.set2D( self, layout, pos, scale, parent );
	}

	public static void changeColor( this GameObject self, Color color )
	{
		Rebirth1.Duel.cAssist.changeColor( self, color );
	}
}
