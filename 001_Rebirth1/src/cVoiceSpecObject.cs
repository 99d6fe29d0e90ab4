/*
 * Asset type whose spec array cVoice.Init loads into its name lookup.
 */
using UnityEngine;
using Rebirth1.Sys;

public class cVoiceSpecObject : ScriptableObject
{
    public cVoiceSpec[]            m_spec;
}
