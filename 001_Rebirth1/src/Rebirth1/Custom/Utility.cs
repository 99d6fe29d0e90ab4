/*
 * Static helpers for moving, reparenting and deleting scene objects with the layout system. The
 * position helpers detach an object from its parent, call cLayout.SetPosition, then attach it
 * again. subPos turns a layout offset into a world-space vector by measuring between two temporary
 * objects.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Custom
{
	public abstract class Utility
	{
		protected Utility() {}

		//------------------------------------------------------------------------
		/*!	@brief	3D空間上に設置された2DObjを指定地点に持ってくる
		*/
		//------------------------------------------------------------------------
		public static void set2D( GameObject obj, eLayout layout, Vector3 pos, Vector3 scale, GameObject parent )
		{
			if( obj==null ) return;
			// Detaching first means the layout position is applied with no parent. The scale is
			// assigned after reparenting, so it ends up relative to the new parent.
			obj.transform.parent = null;
			cLayout.SetPosition( obj.transform, layout, pos.x, pos.y, pos.z );
			if( parent!=null )
			{
				obj.transform.parent = parent.transform;
			}
			obj.transform.localScale = scale;
		}

		//------------------------------------------------------------------------
		/*!	@brief	依存関係を変えてみる
		*/
		//------------------------------------------------------------------------
		public static void changeParent( GameObject child, GameObject new_parent )
		{
			if( child==null ) return;
			// スケールを覚えておく
			Vector3 scale = child.transform.localScale;
			// Setting transform.parent keeps the world scale and recomputes localScale, so the
			// value saved above is written back after either branch.
			if( new_parent==null )
			{
				child.transform.parent = null;
			}
			else
			{
				child.transform.parent = new_parent.transform;
			}
			// スケールを再構築
			child.transform.localScale = scale;
		}

		//------------------------------------------------------------------------
		/*!	@brief	位値の移動
		*/
		//------------------------------------------------------------------------
		public static void setPosition( GameObject target, eLayout layout, Vector3 position )
		{
			if( target==null ) return;
			// The original parent is restored afterwards, so only the position changes, not the
			// hierarchy.
			Transform parent = target.transform.parent;
			target.transform.parent = null;
			cLayout.SetPosition( target.transform, layout, position.x, position.y, position.z );
			target.transform.parent = parent;
		}

		//------------------------------------------------------------------------
		/*!	@brief	場所をずらす
		*/
		//------------------------------------------------------------------------
		public static Vector3 subPos( GameObject target, Vector3 offset )
		{
			// 場所をずらす
			GameObject base_point = new GameObject();
			// Both temporary objects use CENTER layout, so their difference is the world-space
			// displacement of the offset alone, without the layout's origin.
			cLayout.SetPosition( base_point.transform, eLayout.CENTER, 0, 0, 0 );
			GameObject offset_point = new GameObject();
			cLayout.SetPosition( offset_point.transform, eLayout.CENTER,offset.x,offset.y,offset.z );
			Vector3 pos = offset_point.transform.position - base_point.transform.position;
			// 座標があったら足す
			if ( target != null )
			{
				pos += target.transform.position;
			}
			// あとしまつ
			UnityEngine.Object.Destroy( base_point );
			UnityEngine.Object.Destroy( offset_point );
			return pos;
		}

		//------------------------------------------------------------------------
		/*!	@brief	削除
		*/
		//------------------------------------------------------------------------
		public static void destroy( ref GameObject obj )
		{
			if( obj==null ) return;
			GameObject.Destroy( obj );
			// Clearing through ref nulls the caller's own field, so later null checks see the
			// object as gone.
			obj = null;
		}
	}
}
