/*
 * Holds inspector references to one ranking bar's rank, title, sub, value and two score objects.
 */
using UnityEngine;
using Rebirth1.Sys;

/// <summary>
///  リザルト・ランキングのランキングバーのパーツの設定
/// </summary>
public class mbRankBarParts : MonoBehaviour
{
	public GameObject m_rank;
	public GameObject m_title;
	public GameObject m_sub;
	public GameObject m_value;
	public GameObject m_score2;
	public GameObject m_score3;
}
