/*
 * Holds labelled sound-animation children and starts or stops them by label. createChildren
 * instantiates each prefab in m_Objects under this object and sets its dictionary key as the
 * child's label. playSeAnimationExtension boots every direct child whose label matches.
 * stopSeAnimation ends the matching children, or all of them when it is given an empty string.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Rebirth1.Duel
{
	public class mbSePlayerManager : MonoBehaviour
	{
		public Dictionary<string, GameObject>	m_Objects; 

		public string	m_AttachNode = "Hips";

		public void playSeAnimation( eDemoLabel label ){
			// Uses the enum member's name as the label.
			playSeAnimationExtension( label.ToString() );
		}

		/// <summary>
		/// label指定したエフェクトを起動.
		/// </summary>
		/// <param name="label">Label.</param>
		public void playSeAnimationExtension( string label )
		{
			// Searches only direct children, and boots every match rather than only the first.
			for( int i = 0; i < gameObject.transform.childCount; i++ )
			{
				// 自分の子にいる奴調べて
				var	t = gameObject.transform.GetChild( i );
				if( t == null ){ continue; }

				var	anime = t.GetComponent<mbSePlayerByAnimation>();
				if( anime == null ){ continue; }

				// label検出
				if( anime.m_Label == label )
				{
					anime.boot();
				}
			}
		}
		
		public void stopSeAnimation( string label )
		{
			for( int i = 0; i < gameObject.transform.childCount; i++ )
			{
				// 自分の子にいる奴調べて
				var	t = gameObject.transform.GetChild( i );
				if( t == null ){ continue; }
				
				var	anime = t.GetComponent<mbSePlayerByAnimation>();
				if( anime == null ){ continue; }
				
				// label検出
				if( label == string.Empty || anime.m_Label == label )
				{
					anime.end();
				}
			}
		}
		
		// Use this for initialization
		void Awake () 
		{
		}

		/// <summary>
		/// 子供を作る
		/// </summary>
		public void createChildren()
		{
			if( m_Objects == null ){ return; }

			foreach( var k in m_Objects.Keys )
			{
				if( m_Objects[k] == null ){continue;}

				var obj = GameObject.Instantiate( m_Objects[k] ) as GameObject;
				obj.transform.parent = this.transform;

				var	sea = obj.GetComponent<mbSePlayerByAnimation>();
				if( sea != null )
				{
					// The dictionary key replaces any label already set on the prefab.
					sea.m_Label = k;
				}
			}
		}
	}
}
