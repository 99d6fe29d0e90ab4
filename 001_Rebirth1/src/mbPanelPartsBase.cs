/*
 * Shared helpers for result-screen parts: replacing a placeholder object with a new one in the
 * same place, building text in that place, sizing an experience bar, and two coroutines that pop
 * or blink an object. changeText passes its new text object to changeGameObject, and seqPop and
 * seqBlink run only when started as coroutines.
 */
using System;
using UnityEngine;
using System.Collections;
using Rebirth1.Sys;
using Rebirth1.GM;

/// <summary>
/// リザルト画面のコンポーネントのパーツ表示
/// </summary>
public class mbPanelPartsBase : MonoBehaviour
{
	public const float BAR_W = 224.0f;
	public const float BAR_H = 16.0f;

	/// <summary>
	/// あるゲームオブジェクトと別のゲームオブジェクトの立ち位置をそろえて置きかえる関数
	/// </summary>
	/// <param name="o">変更を加えたいゲームオブジェクト</param>
	/// <param name="n">変更したいゲームオブジェクト</param>
	/// <returns>変更後のオブジェクト</returns>
	public GameObject changeGameObject(GameObject o, GameObject n)
	{
		// If either object is null, nothing changes and n is returned as given.
		if (o!=null && n!=null) {
			n.name            = o.name;
			n.transform.parent        = o.transform.parent;
			n.transform.localPosition = o.transform.localPosition;
			n.transform.localScale    = o.transform.localScale;
			// o is destroyed here, so callers must keep using the returned object.
			Destroy(o);
		}
		return n;
	}

	/// <summary>
	/// あるゲームオブジェクトをテキストオブジェクトに変更して表示する関数
	/// </summary>
	/// <param name="o">変更を加えたいゲームオブジェクト</param>
	/// <param name="fsize">表示させるテキストの大きさ</param>
	/// <param name="str">変更後にテキストに表示したい文字</param>
	/// <param name="origin">テキストオブジェクトの基点の位置の設定</param>
	/// <returns>変更後のオブジェクト</returns>
	public GameObject changeText(GameObject o, int fsize, String str,eOriginIs origin)
	{
		cTextObjParam param = new cTextObjParam();
		param.fontSize      = fsize;
		cTextObj       to   = new cTextObj(param);
		GameObject       no = to.GenerateObj(str, origin);
		changeGameObject(o,no);
		return no;
	}

	/// <summary>
	/// 経験値ゲージの長さを色々調整した上で変更する関数
	/// </summary>
	/// <param name="gauge">経験値ゲージのゲームオブジェクト</param>
	/// <param name="bg">経験値の背景オブジェクト</param>
	/// <param name="r">経験値ゲージの長さ調整用の値</param>
	public void setExpGauge(GameObject gauge, GameObject bg, float r)
	{
		r = r < 0 ? 0 : r > 1 ? 1 : r;
		if (gauge!=null && bg!=null) {
			// Shifts the gauge left by half its missing width so its left end stays put; r = 0.5
			// moves it (0.5-1)*224/2 = -56 from the background's x.
			gauge.transform.localPosition = new Vector3(bg.transform.localPosition.x + (r- 1.0f) * BAR_W / 2.0f, bg.transform.localPosition.y, -1);
			gauge.transform.localScale    = new Vector3(r, 1, 1);
		}
	}

	/// <summary>
	///  時間を区切ってゲームオブジェクトの表示サイズを縦に伸ばしたり、上に跳ねあがらせる関数
	/// </summary>
	/// <param name="up">伸びあがらせたいゲームオブジェクト</param>
	/// <param name="up_y">元いた垂直方向の位置</param>
	public IEnumerator seqPop(GameObject up, float up_y) 
	{
		if (!up.activeSelf) 
		{
			up.SetActive(true);
		}
		
		float dt = 0;
		while (dt < 0.3f) {
			dt += Time.deltaTime;
			// The height scale rises from near 0 to about 1.73 at 0.3 s (2*sin 1.05).
			float scale = Mathf.Sin(dt * 3.5f) * 2.0f;
			up.transform.localScale    = new Vector3(1, scale, 1);
			Vector3 v = up.transform.localPosition;
			// Moves the object 7 units per unit of scale above 1, so it starts about 7 low and
			// ends about 5 high.
			up.transform.localPosition = new Vector3(v.x, up_y + 7.0f * (scale - 1.0f), v.z);
			yield return null;
		}

		// Restores the exact y and unit scale, because the last frame leaves the object stretched.
		up.transform.localPosition = new Vector3(up.transform.localPosition.x, up_y, up.transform.localPosition.z);
		up.transform.localScale    = Vector3.one;
		yield break;

	}

	/// <summary>
	/// 点滅等の表示を行う
	/// </summary>
	/// <param name="ef">点滅をさせたい文字・画像のゲームオブジェクト</param>
	public IEnumerator seqBlink(GameObject ef)
	{
        Material efMat = cMisc.GetMaterial(ef);
        Shader   efShader = Shader.Find("GUI3D/Additive Back");
		Color    efColor  = Color.gray;
		efMat.shader      = efShader;
		ef.SetActive(true);
		float dt = 0;
		while (dt < 0.2f) {
			dt += Time.deltaTime;
			// Alpha follows 0.75*cos(5t), falling from 0.75 to about 0.41 at 0.2 s, and then the
			// object is hidden.
			efColor.a     = 0.75f * Mathf.Cos( dt*5.0f );
			efMat.color   = efColor;
			yield return null;
		}

		ef.SetActive(false);
		efMat     = null;
		yield break;
	}
}
