/*
 * Lets a user browse the localization dictionaries and preview each entry in a dialog. Start
 * launches a coroutine that loads the early localization CSV and keeps the resulting dictionary.
 * The coroutine then runs the main localization setup, waits for it to finish and keeps that
 * dictionary too; OnGUI does nothing until this is done. The screen then moves through three
 * states: pick a dictionary, pick a key from a paged grid, and show the chosen key's text with
 * previous and next stepping. Leaving restores the main dictionary and loads the entry scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Rebirth1;
using Rebirth1.Sys;
using Rebirth1.Common;

public class mbLocalizeCheck : MonoBehaviour
{
	//--------------------------------------
	// 定数宣言
	//--------------------------------------
    private const int COLUMN_SIZE = 3;              // ボタンの列数
    private const int ROW_SIZE = 10;                // ボタンの行数
    
	//--------------------------------------
	// クラス内クラス宣言
	//--------------------------------------
	private enum eStat
	{
		SELECT_DIC = 0,     // 辞書の選択
		SELECT_KEY = 1,     // キーの選択
        SHOW_TEXT,          // 文字表示
	}
    
	//--------------------------------------
	// メンバ変数
	//--------------------------------------
    // 初期ローカライズ用辞書
    private Dictionary<string, string[]> m_earlyDic;
    // メインローカライズ用辞書
    private Dictionary<string, string[]> m_mainDic;
    
    private Dictionary<string, string[]> m_dic;
    private string[]                m_keys;
    private cCommonDialog           m_dialog;
    private GameObject              m_dialogObj;
        
    private eStat                   m_stat;
    
    /// <summary>
    /// Set only at the end of StartSeq, after both dictionaries and the dialog exist. OnGUI draws
    /// nothing while it is false.
    /// </summary>
    private bool                    m_isReady;
    
    // ボタンの配置
    private GUILayoutOption[] m_hei = new GUILayoutOption[]{
        GUILayout.Width(100), GUILayout.Height(100)};
    
    /// <summary>
    /// Number of keys in the selected dictionary. m_columnMax is this divided by ROW_SIZE, so 45
    /// keys give 4.
    /// </summary>
    private int m_max;
    /// <summary>
    /// A float because the horizontal slider drives it; readers truncate it to an int.
    /// </summary>
    private float m_columnTop;      // 描画開始の列数
    private int m_columnMax;        // 最大の列数
    /// <summary>
    /// Index into m_keys of the key being shown.
    /// </summary>
    private int m_num;              // ボタン番号
    
	//--------------------------------------
	// mbLocalizeCheck特有の関数
	//--------------------------------------
	void Start()
	{
        m_isReady = false;
        StartCoroutine(StartSeq());
        m_stat = eStat.SELECT_DIC;
 	}
    
	IEnumerator StartSeq()
	{
		TextAsset ta  = Resources.Load("Text/EarlyLocalization") as TextAsset;
        Localization.LoadCSV(ta);
        // 初期localize辞書を取得しておく
        m_earlyDic = Localization.dictionary;
        cLocalization.Setup();
        // Polls once per frame until cLocalization reports completion, then captures whatever
        // Localization.dictionary refers to at that point as the main dictionary.
        do
        {
            yield return 0;
        }while(!cLocalization.IsDone());
        
        // メインlocalize辞書を取得しておく
        m_mainDic = Localization.dictionary;
        
        // ダイアログの作成
        cTextObjParam param = new cTextObjParam();
        m_dialog = new cCommonDialog(param);
        m_isReady = true;
	}
    
	//==============================================
	// 処理順
	//==============================================
	void Update()
	{
	}
    
	//--------------------------------------
	// OnGUI処理
	//--------------------------------------
	void OnGUI()
	{
        if (!m_isReady)
        {
            return;
        }
        
        switch(m_stat)
        {
        case eStat.SELECT_DIC:
            OnGUI_SelectDic();
            break;
        case eStat.SELECT_KEY:
            OnGUI_SelectKey();
            break;
        case eStat.SHOW_TEXT:
            OnGUI_ShowText();
            break;
        }
    }
    
    // 辞書の選択
    private void OnGUI_SelectDic()
    {
	    cLayout.GUILayoutCenter();
	    GUILayout.BeginHorizontal();
	    GUILayout.BeginVertical();
            if (GUILayout.Button("EXIT", m_hei))
            {
                exit();
            }
        GUILayout.EndVertical();
	    GUILayout.BeginVertical();
            if (GUILayout.Button("MainDic", m_hei))
            {
                selectDic(m_mainDic);
            }
            if (GUILayout.Button("EarlyDic", m_hei))
            {
                selectDic(m_earlyDic);
            }
        GUILayout.EndVertical();
    	GUILayout.EndHorizontal();
        
    }
    
    // キーの選択
    private void OnGUI_SelectKey()
    {
	    cLayout.GUILayoutCenter();
	    GUILayout.BeginHorizontal();
	    GUILayout.BeginVertical();
            if (GUILayout.Button("EXIT", m_hei))
            {
                exit();
            }
            if (GUILayout.Button("RETURN", m_hei))
            {
                m_stat = eStat.SELECT_DIC;
            }
            
        GUILayout.EndVertical();
        
        GUILayoutOption lo = GUILayout.Height(53);
        
	    GUILayout.BeginVertical();
        
        // 列の切り替えボタン
        int col = (int)m_columnTop;
        // Each slider position advances by one column of ten keys, so position 2 starts at key
        // index 20.
        int index = col * ROW_SIZE;
		GUILayout.BeginHorizontal();
        // 列の描画
        for(int j=0; j<COLUMN_SIZE; j++)
        {
    	    GUILayout.BeginVertical();
                // 縦の描画
            for(int i=0; i<ROW_SIZE; i++)
            {
                // Stops the current column at the last key. Any later columns in the grid are then
                // begun and ended empty.
                if (index >= m_max)
                    break;
                string key = adjustLength(m_keys[index], 40);
                if (GUILayout.Button(key, lo))
                {
                    selectKey(index);
                }
                index++;
            }
            // 列の終わり
        	GUILayout.EndVertical();
        }
       	GUILayout.EndHorizontal();
         
        // スライドバーの描画
       	GUILayout.BeginHorizontal();
        GUILayout.Label(col + ":", new GUILayoutOption[]{GUILayout.Width(42)});
        GUILayoutOption[] hsl = new GUILayoutOption[]{GUILayout.Width(500), lo};
        // The slider runs from 0 to m_columnMax, so its last position starts the grid at the
        // final, partly filled column. With 45 keys, position 4 shows keys 40 to 44.
        m_columnTop = GUILayout.HorizontalSlider(m_columnTop, 0.0f, m_columnMax, hsl);
    	GUILayout.EndHorizontal();
       
    	GUILayout.EndVertical();
    }
    
    // 文字表示
    private void OnGUI_ShowText()
    {
	    cLayout.GUILayoutCenter();
	    GUILayout.BeginHorizontal();
	    GUILayout.BeginVertical();
            if (GUILayout.Button("EXIT", m_hei))
            {
                exit();
            }
            if (GUILayout.Button("RETURN", m_hei))
            {
                // Integer division scrolls the key grid back to the column holding the shown key;
                // for example, key 37 returns to position 3.
                m_columnTop = m_num/ROW_SIZE;
                deleteDialogObj();
                m_stat = eStat.SELECT_KEY;
            }
        GUILayout.EndVertical();
        
	    GUILayout.BeginVertical();
            
            // ボタンの表示
            GUILayout.BeginHorizontal();
            // The button call comes first in the condition, so the button is laid out on every
            // pass. The bound check then keeps m_num within 0 to m_max - 1.
            if (GUILayout.Button("PREV", m_hei) && m_num > 0)
            {
                m_num --;
                showText();
            }
            GUILayout.Label("["+m_num+"]", m_hei);
            if (GUILayout.Button("NEXT", m_hei) && m_num < m_max-1)
            {
                m_num ++;
                showText();
            }
            GUILayout.Label(m_keys[m_num]);
            GUILayout.EndHorizontal();
        GUILayout.EndVertical();
    }
    
	//--------------------------------------
	// private関数
	//--------------------------------------

    // 文字表示
    private void showText()
    {
        string key = m_keys[m_num];
        string[] text = m_dic[key];
        
        // Removes the previous dialog first, so only one preview object exists at a time.
        deleteDialogObj();
        // Only the first string of the entry's value array is displayed.
        m_dialogObj = m_dialog.generateObj(text[0], 0, 0, eOriginIs.CENTER_TOP, eWindowType._01);
        float x = 213.0f*2.0f+20;// 左下にずらして余白を作る
        float y = 100.0f;
        cLayout.SetPosition(m_dialogObj.transform, eLayout.CENTER, x, y, -100f);
        cLayout.SetScale(m_dialogObj.transform);
    }

    // ダイアログの削除
    private void deleteDialogObj()
    {
        if (m_dialogObj != null)
        {
           GameObject.Destroy(m_dialogObj);
           m_dialogObj = null;
        }
    }
    
    // キー選択
    private void selectKey(int num)
    {
        m_num = num;
        showText();
        m_stat = eStat.SHOW_TEXT;
    }
    
    // 辞書選択
    private void selectDic(Dictionary<string, string[]> dic)
    {
        m_dic = dic;
        // Keys are copied in the dictionary's enumeration order, which fixes the indices used by
        // the grid and by PREV and NEXT.
        m_keys = new string[dic.Keys.Count];
        dic.Keys.CopyTo(m_keys, 0);
        
        m_max = m_keys.Length;
        m_columnMax = m_max / ROW_SIZE;
        // Clamping keeps a slider position left over from another dictionary within the new range.
        // An empty dictionary gives 0 keys, a range of 0 and no key buttons.
        m_columnTop = Mathf.Clamp(m_columnTop, 0, m_columnMax);
        
        m_stat = eStat.SELECT_KEY;
    }
    
    // exit
    private void exit()
    {
        // Puts the main dictionary captured at start back into Localization.dictionary before the
        // scene change.
        Localization.dictionary = m_mainDic;
        cSceneManager.ChangeScene("00Entry", false, false);
        
    }
    
    // 文字数を調える
    private string adjustLength(string org, int len)
    {
        int n = org.Length;
        string ret = org;
        // Strings longer than len are cut to their first len characters, so a 50 character key
        // with len 40 keeps 40 characters. Shorter strings are returned as they are.
        if (n > len)
        {
            ret = org.Substring(0,len);
        }
        return ret;
    }
}
