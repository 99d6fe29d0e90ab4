using UnityEngine;
using Rebirth1.Model;
using GameEnum;

/// <summary>
/// Only the serialized fields are declared here.
/// </summary>
public class UI_EnemyInfoItem : MonoBehaviour {
	[SerializeField] private GameObject icon;
	[SerializeField] private GameObject questionIcon;
	[SerializeField] private UILabel name;
	[SerializeField] private UILabel defence;
	[SerializeField] private UISprite[] elementIcon;
	[SerializeField] private UILabel[] elementLabel;
	[SerializeField] private GameEnum.Element[] elementOrder;
	[SerializeField] private Color elementIconDisableColor;
	[SerializeField] private GameObject rareIcon;
}
