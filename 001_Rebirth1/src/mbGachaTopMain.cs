/*
 * Runs the gacha top screen. Start sets the caption and message, opens the common screen with
 * default flags and fades in. Update and OnGUI only return early while fading or not ready.
 */
using UnityEngine;
using Rebirth1.Common;
using Rebirth1.Sys;



public class mbGachaTopMain : MonoBehaviour
{
  //---------------------------------------------------//
  private void Start()
  {
    cCommonScreen.caption = eCaption.GACHA;
    cCommonScreen.message = "(ガチャ制作中)";
    cCommonScreen.Open();

    cScreen.FadeIn();
  }
  //---------------------------------------------------//
  private void Update()
  {
    if (cScreen.IsFade()) return;
    if ( !cCommonScreen.IsReady() ) return;
  }
  //---------------------------------------------------//
  private void OnGUI()
  {
    if (cScreen.IsFade()) return;
    if ( !cCommonScreen.IsReady() ) return;
  }
}
