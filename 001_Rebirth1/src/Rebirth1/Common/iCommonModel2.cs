/*
 * Members a common model exposes: visibility, its local camera and objects, choosing the shown
 * character, weapon or bike by ID, and setting its layer.
 */
using UnityEngine;

namespace Rebirth1.Common
{
	/// <summary>
	/// ********************************************************************
	/// @brief  Model_CommonModel2に参照を実装するためのインターフェース
	/// ********************************************************************
	/// </summary>
	public interface iCommonModel2
	{
		void				setVisible( bool f );
		Camera				getLocalCamera();
		GameObject			getLocalObj();
		GameObject			getLocalRotObj();
		
		void				setChara	( Rebirth1.GM.eCharaId	id );
		void				setWeapon	( Rebirth1.GM.eWeapon	id );
		void				setBike		( Rebirth1.GM.eBike		id );

		void				setLayer( int layer );
	}
}
