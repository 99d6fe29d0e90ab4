/*
 * Stores stage parameters as kind/value pairs and answers lookups by kind. Lookups scan the first
 * m_Size entries in order, and the first entry with a matching kind wins. The public import
 * rebuilds the whole table from a serialized list, then adds raid boss and raid enemy values from
 * the mission data. Later sources overwrite earlier ones of the same kind.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//------------------
public class cChaseStageParams : MonoBehaviour
{
	/// <summary>
	/// Number of numbered sub-kinds, _0 to _9, that GetValues reads into slots 0 to 9.
	/// </summary>
	private const int ATTRIBUTE_NUM = 10;
	/// <summary>
	/// The extra slot, index 10, holds the value of the base kind itself.
	/// </summary>
	private const int VALUE_NUM		= 11;//Value+Magnification

	public cChaseStageParam[] m_Data;
	/// <summary>
	/// Lookups read this many entries, so it must not exceed m_Data.Length; import sets it to the
	/// number of entries it stores.
	/// </summary>
	public int m_Size = 12;

	public float GetValue( cChaseStageParam.eStageParamKind kind )
	{
		for( int i=0; i<m_Size; i++ )
		{
			if( m_Data[i].m_Kind == kind )
			{
				return m_Data[i].m_Value;
			}
		}
		// A missing kind returns 0 here, the same as a stored 0. The out overloads below report
		// whether the kind was found.
		return 0.0f;
	}

	public bool GetValue( cChaseStageParam.eStageParamKind kind, out float val )
	{
		for( int i=0; i<m_Size; i++ )
		{
			if( m_Data[i].m_Kind == kind )
			{
				val = m_Data[i].m_Value;
				return true;
			}
		}
		val = 0.0f;
		return false;
	}

	public bool GetValueDouble( cChaseStageParam.eStageParamKind kind, out double val )
	{
		for( int i=0; i<m_Size; i++ )
		{
			if( m_Data[i].m_Kind == kind )
			{
				val = m_Data[i].m_DoubleValue;
				return true;
			}
		}
		val = 0.0;
		return false;
	}

	public bool GetValues( cChaseStageParam.eStageParamKind kind, ref float[] val )
	{
		bool find = false;

		if( val == null )
		{
			val = new float[VALUE_NUM];
		}

		string kind_temp        = kind.ToString();
		// Resolves the kind named with "_0" added; the numbered kinds are read by their offset
		// from it in enum order. If that name does not parse, the base is NONE.
		cChaseStageParam.eStageParamKind kind_base = Rebirth1.GM.cGM.enumParse( kind_temp + "_0", cChaseStageParam.eStageParamKind.NONE );
	
		for( int i=0; i<m_Size; i++ )
		{
			int no   = (int)m_Data[i].m_Kind;
			int base_idx = no - (int)kind_base;

			// For example, kind_base + 3 fills val[3] and the kind itself fills val[10]. Slots
			// with no match keep whatever the array already held.
			if( no == (int)kind )
			{
		    	val[ATTRIBUTE_NUM] = m_Data[i].m_Value;
		    	find = true;
			}
			else if( 0 <= base_idx && base_idx < ATTRIBUTE_NUM )
			{
		    	val[base_idx] = m_Data[i].m_Value;
		    	find = true;
			}
		}
		return find;
	}

	/// <summary>
	/// Updates only the first matching entry; a kind not present is not added.
	/// </summary>
	public void SetValue( cChaseStageParam.eStageParamKind kind, float value )
	{
		for( int i=0; i<m_Size; i++ )
		{
			if( m_Data[i].m_Kind == kind )
			{
				m_Data[i].m_Value = value;
				break;
			}
		}
	}

	public void import( cChaseStageParamsBinary data )
	{
		Dictionary<cChaseStageParam.eStageParamKind,double> dic = new Dictionary<cChaseStageParam.eStageParamKind,double>();

		// チェイス設定の取り込み
		for( int i = 0; i < data.m_Size; i++ )
		{
			string                      kindStr = data.m_Data[i].m_Kind;
			float                       val     = data.m_Data[i].m_Value;
	
	        // 列挙子に変換
	        cChaseStageParam.eStageParamKind   kind = Rebirth1.GM.cGM.enumParse( kindStr, cChaseStageParam.eStageParamKind.NONE );
			// An unknown name becomes NONE and reaches this warning;
			// the entry is still stored.
			if(kind == cChaseStageParam.eStageParamKind.NONE)
			{
				Logger.warning("illegal key:" + kindStr);
			}
			kind = cChaseStageParam.GetParamKind(kind);
			// The kind goes through GetParamKind before it is stored, and a repeated kind
			// overwrites the earlier value.
			dic[kind] =(double)val;
		}
		// レイド設定の取り込み
		Rebirth1.GM.cMissionData   msnData = Rebirth1.GM.cMissionData.instance;
		import( dic, msnData.raidBossParameters  );
		import( dic, msnData.raidEnemyParameters );

		// 内部に格納。
		m_Size    = dic.Count;
		m_Data    = new cChaseStageParam[m_Size];
		int count = 0;
		foreach(KeyValuePair<cChaseStageParam.eStageParamKind, double> pair in dic)
		{
			m_Data[count++] = new cChaseStageParam( pair.Key, pair.Value );
		}
	}

	private void import( Dictionary<cChaseStageParam.eStageParamKind, double> dic, Dictionary<string,object> add )
	{
		// A null raid table adds nothing.
		if( add == null )
		{
	       return;
		}

		// 取り込み
		foreach(KeyValuePair<string, object> pair in add)
		{
	        // 列挙子に変換
	        cChaseStageParam.eStageParamKind kind = Rebirth1.GM.cGM.enumParse( pair.Key, cChaseStageParam.eStageParamKind.NONE );
			if(kind == cChaseStageParam.eStageParamKind.NONE)
			{
				Logger.warning("illegal key:" + pair.Key);
			}
	        // Values are converted through their string form; text that does not parse becomes
	        // 0.0. Unlike the chase entries, raid keys do not go through GetParamKind, and an
	        // unknown key is stored under NONE.
	        string kindStr  = pair.Value.ToString();
	

			dic[kind] = Rebirth1.Sys.cMisc.doubleParse( kindStr, 0.0 );
		}
	   return;
	}

}
//------------------
[System.Serializable]
public class cChaseStageParamBinary
{

	/// <summary>
	/// Kind name as text; import turns it into an enum value with enumParse.
	/// </summary>
	public string	m_Kind;
	public float	m_Value;
}
//------------------
[System.Serializable]
public class cChaseStageParamsBinary
{
	/// <summary>
	/// Import reads this many entries from m_Data.
	/// </summary>
	public int m_Size;
	public cChaseStageParamBinary[]	m_Data;
}
