/*
 * Extends the ranking bar references with one extra value object, m_value2.
 */
using UnityEngine;
using Rebirth1.Sys;

/// <summary>
///  リザルトのメイン画面のランキングバーのパーツの設定
/// </summary>
public class mbRankBarParts2: mbRankBarParts
{
	public GameObject m_value2;
}
