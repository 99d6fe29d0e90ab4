/*
 * Snapshot of scene render settings in serializable form, with the ambient and fog colors packed
 * into single ints.
 */
using System;
using UnityEngine;

/**
 * RenderSettings情報をバイナリ形式で保存する
 */
[System.Serializable]
public class cChaseRenderSettingsBinary
{

    /** ambientLight */
    public int ambientLight;
    /** fog */
    public bool fog;
    /** fogMode */
    public FogMode fogMode;
    /** fogColor */
    public int fogColor;
    /** fogDensity */
    public float fogDensity;
    /** fogStartDistance */
    public float fogStartDistance;
    /** fogEndDistance */
    public float fogEndDistance;

    public cChaseRenderSettingsBinary(Color _ambientLight, bool _fog, FogMode _fogMode, Color _fogColor, float _fogDensity, float _fogStartDistance, float _fogEndDistance)
    {
        //ambientLight
        Color32 c = (Color32)new Color(_ambientLight.r, _ambientLight.g, _ambientLight.b, _ambientLight.a);
        // After Color32 conversion clamps each channel to 0..1 and scales it to 0..255, packs R in
        // the low byte up to A in the high byte. Opaque red (1,0,0,1) becomes 0xFF0000FF, which as
        // an int is -16776961, so any alpha of 128 or more gives a negative value. Unpacking must
        // mask each byte, for example (v >> 8) & 0xFF for green.
        ambientLight = c.r | (c.g << 8) | (c.b << 16) | (c.a << 24);
        fog = _fog;
        fogMode = _fogMode;
        //fogColor
        c = (Color32)new Color(_fogColor.r, _fogColor.g, _fogColor.b, _fogColor.a);
        fogColor = c.r | (c.g << 8) | (c.b << 16) | (c.a << 24);
        fogDensity = _fogDensity;
        fogStartDistance = _fogStartDistance;
        fogEndDistance = _fogEndDistance;
    }

}
