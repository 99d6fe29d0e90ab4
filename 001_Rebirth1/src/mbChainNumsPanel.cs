/*
 * Shows a chain count as digit sprites for two seconds. setNum clamps the count to 0–999, rewrites
 * one atlas mesh per digit, hides unused digit slots and shows the chain label. Update counts down
 * m_dispTime and hides everything once it drops below zero.
 */
using UnityEngine;
using Rebirth1.Common;
using Rebirth1.Sys;

public class mbChainNumsPanel : MonoBehaviour
{
	public GameObject[]		m_nums;
	public GameObject		m_chain;

	private cChaseDuelAtlas		m_atlas;
	private float				m_dispTime	= 0.0f;		// 表示時間 0.0f で消えているときは非表示

	private cAtlasMeshSpec		m_spec;
	
	void Awake()
	{
		m_atlas = cChaseDuelAtlas.instance;
		m_spec = new cAtlasMeshSpec( "chain_0", eOriginIs.CENTER, 0.0f, 0.0f, false );
		m_dispTime = 0.0f;
		erase();
	}

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		if( m_dispTime > 0.0f )
		{
			m_dispTime -= Time.deltaTime;
			if( m_dispTime < 0.0f ) erase();
		}
	}
	
	public void setNum( int num )
	{
		num = Mathf.Clamp( num, 0, 999 );
		string str = num.ToString();
		int len = str.Length;
		int i = 0;
		for(;i < len;i ++){
			GameObject obj= m_nums[i];
			Mesh mesh =cMisc.GetMesh( obj );
			if(mesh!=null)
			{
				// Digits fill from the ones place: 47 puts "chain_7" in m_nums[0] and "chain_4" in
				// m_nums[1], and m_nums[2] is hidden. m_nums needs three slots to hold 999.
				m_spec.name =  "chain_" + str[len-1-i];
				m_atlas.ModifyMesh( mesh, m_spec );
				// 表示
				obj.SetActive( true );
				
			}
		}
		for(;i < m_nums.Length;i ++){
			m_nums[i].SetActive(false);
		}
		m_chain.SetActive(true);
		// ２秒間表示
		m_dispTime = 2.0f;
	}

	/// <summary>
	/// 非表示
	/// </summary>
	private void erase()
	{
		m_chain.SetActive( false );
		for( int i = 0; i < m_nums.Length; i ++ )
		{
			m_nums[i].SetActive( false );
		}
	}
}
