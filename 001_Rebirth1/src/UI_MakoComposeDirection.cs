/*
 * Fills a panel that summarizes a mako composition: localized headings, compose rank and element
 * sprites, and an optional support item. SetParameter is the single entry point and runs the
 * setters in order. With no support item, the support icon is hidden and the "empty" label is
 * shown instead.
 */
using UnityEngine;
using Rebirth1.Model;
using GameEnum;

public class UI_MakoComposeDirection : MyMonoBehaviour {

	[SerializeField]
	UILabel m_elementLabel = null;
	[SerializeField]
	UILabel m_supportLabel = null;
	[SerializeField]
	UILabel m_composeLabel = null;
	
	[SerializeField]
	UISprite m_element = null;
	[SerializeField]
	GameObject m_support = null;
	[SerializeField]
	UISprite m_supportRarity= null;
	[SerializeField]
	UISprite m_supportRank = null;
	[SerializeField]
	UILabel m_supportNoneLabel = null;
	[SerializeField]
	UISprite m_composeRank = null;

	int m_supportItem = -1;

	public void SetParameter( int composeRank, Element element, Rebirth1.Model.Item supportItem )
	{
		setLabelText();

		setComposeRank( m_composeRank, composeRank );
		setElement( element );
		setSupportItem( supportItem );
	}

	void setLabelText()
	{
		m_elementLabel.text = Localization.Get("Label_UI_Mako_ComposeElement");
		m_supportLabel.text = Localization.Get("3030101");
		m_composeLabel.text = Localization.Get("Label_UI_Mako_ComposeRank");
		m_supportNoneLabel.text = Localization.Get("Label_UI_MakoComposeDirection_SupportItemEmpty");
	}

	void setComposeRank( UISprite sprite, int composeRank )
	{
		// The sprite name is built by concatenation. For example, rank 3 gives "icon_rank_03",
		// while rank 10 would give "icon_rank_010".
		sprite.spriteName = "icon_rank_0" + composeRank.ToString();
	}

	void setElement( Element element )
	{
		// Uses the element's numeric enum value, so a value of 2 gives "icon_mt2".
		m_element.spriteName = "icon_mt" + ((int)element).ToString();
	}

	void setSupportItem( Rebirth1.Model.Item supportItem )
	{
		// A null item returns early, so no icon load and no rarity or rank sprite is set.
		if( supportItem == null ){
			m_support.SetActive( false );
			m_supportNoneLabel.gameObject.SetActive( true );
			return;
		}

		AssetBundleHelper.Instance.loadIcon( m_support, supportItem );
		m_supportRarity.spriteName = MenuHelper.getRaritySpriteName( supportItem.Rarity );
		// Reuses the compose-rank sprite naming for the support item's catalyst rank.
		setComposeRank( m_supportRank, (int)supportItem.MakoCatalystRank );
	}
}
