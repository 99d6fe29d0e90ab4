/*
 * Fades the sky sphere's brightness between two grey levels over a set time, one step from a
 * serialized list at a time. The sphere's colors are saved before the first step, so the grey
 * scales those saved colors.
 */
using UnityEngine;
using Rebirth1.Common;

namespace Rebirth1.Duel {
/**
 * 空明るさパラメータ
 */
[System.Serializable]
public class cDuelCelestialColorParam
{
	public float	TimeRange;
	public float	StartVolume;
	public float	EndVolume;
}

public class mbDuelCelestialColor : MonoBehaviour {
	private float 	m_Time = 0;
	public  cDuelCelestialColorParam[]	m_Params = null;
	private int		m_ParamIndex = -1;
	private bool	m_FirstExec = true;

	// 初期化
	void Start()
	{
	}

	// 更新
	void Update()
	{
		if (m_ParamIndex < 0) return;

		// 全体時間の更新
		cDuelCelestialColorParam param = m_Params[m_ParamIndex];
		m_Time += Time.deltaTime;
		// Example: TimeRange 2, StartVolume 1, EndVolume 0.5; after 1 s, range is 0.5 and volume
		// is 0.75. A TimeRange of 0 gives infinity, clamped to 1, so that step ends on its first
		// frame.
		float range = m_Time / param.TimeRange;
		if (range > 1.0f) range = 1.0f;

		// 明るさ計算
		float volume = (      param.EndVolume)   * range
		             + ((1f - range) * param.StartVolume);

		// 変更
		Color col = new Color(volume, volume, volume, 1.0f);
		Common.CelestialSphere.setColor( col );

		// 指定時間を超えたら停止
		if (range == 1.0f) {
			m_ParamIndex = -1;
		}
	}

	// 空の明るさを指定した設定に変更
	public void changeCelestialLight(int param_index)
	{
		// A request is ignored while a step is running, when there is no list, or when the index
		// is outside the list.
		if (m_ParamIndex >= 0) return;
		if (m_Params == null) return;
		if (param_index < 0 || param_index >= m_Params.Length) return;

		m_ParamIndex = param_index;
		m_Time       = 0;

		// 最初の一回だけ記憶する
		if (m_FirstExec) {
			m_FirstExec = false;
			saveCelestialColor();
		}
	}

	// 掛け率を初期化する
	public void resetCelestialColor()
	{
		Common.CelestialSphere.resetColor();
	}

	// 現在の値を記録
	public void saveCelestialColor()
	{
		Common.CelestialSphere.saveColor();
	}
}

}
