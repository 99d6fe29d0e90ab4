/*
 * Static facade that forwards every fade call unchanged to cFadeScreen: black, white and color
 * fades, each with out, in or set forms, plus fade-state queries.
 */
using UnityEngine;

namespace Rebirth1.Sys {
public class cScreen
{
	public cScreen()
	{
	}

	//----------------------------
	// ユーザー公開用メソッド

	public static bool IsFade()
	{
		return cFadeScreen.IsFade();
	}

	/// <summary>
	/// cSceneManager polls this during a scene change and waits until the fade-out has finished.
	/// </summary>
	public static bool IsFadeExec()
	{
		return cFadeScreen.IsFadeExec();
	}

	public static void FadeSet(float alpha)
	{
		cFadeScreen.FadeSet(alpha);
	}

	public static void FadeOut()
	{
		cFadeScreen.FadeOut();
	}

	public static void FadeIn()
	{
		cFadeScreen.FadeIn();
	}

	public static void FadeOut(float span)
	{
		cFadeScreen.FadeOut(span);
	}

	public static void FadeIn(float span)
	{
		cFadeScreen.FadeIn(span);
	}

	public static void WhiteOut(float span)
	{
		cFadeScreen.WhiteOut(span);
	}

	public static void WhiteIn(float span)
	{
		cFadeScreen.WhiteIn(span);
	}

	public static void WhiteSet(float alpha)
	{
		cFadeScreen.WhiteSet(alpha);
	}

	public static void ColorOut(Color color, float span)
	{
		cFadeScreen.ColorOut(color, span);
	}

	public static void ColorIn(Color color, float span)
	{
		cFadeScreen.ColorIn(color, span);
	}

}

} // namespace Rebirth1.Sys
