using UnityEngine;
using Rebirth1.Duel;

namespace Rebirth1.Chase
{
/// <summary>
/// One element icon of a caption banner; the element index follows cAttackParam.elementPow and
/// anything past the ten elements (10 = physical) shows the no-element icon.
/// </summary>
public class cElementIconPanel
{
	const int		ELEMENT_SIZE	= 10;

	public GameObject	m_Object;

	public cElementIconPanel()
	{
		m_Object = null;
	}

	public void launchObj( int element, float scale )
	{
		eTexScrap id = ( 0 <= element && element < ELEMENT_SIZE ) ? (eTexScrap)( (int)eTexScrap.ElementIcon_Fire + element ) : eTexScrap.ElementIcon_None;
		m_Object = c2dResourceManager.createTexObj( id );
		m_Object.transform.localScale = new Vector3( scale, scale, 1.0f );
	}
}

}	///	namespace Rebirth1.Chase
