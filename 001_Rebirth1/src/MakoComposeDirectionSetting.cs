/*
 * Runs one mako compose direction. Create clones the prefab, loads the bike or weapon model under
 * createModelParent and calls SetParameter, which sets the ball count, shows the logo effects for
 * the result rank, keeps its sound child and starts a six-second count to the Blink trigger.
 * Update counts that timer and two others down each frame: a half-second window when skipping is
 * refused, and a wait that must reach zero after the blink before SkippedDirection reports true.
 * SkipDirection jumps animators, particles and sound to the blink point through a coroutine.
 */
using UnityEngine;
using System.Collections;

using Rebirth1.GM;
using Rebirth1.Duel;
using Rebirth1.Map;
using Rebirth1.Sys;
using Rebirth1_Debug;

public class MakoComposeDirectionSetting : MonoBehaviour {
    [SerializeField]
    private GameObject m_effMaterial;
    [SerializeField]
    private GameObject createModelParent;
    public  bool isBike;
    [SerializeField]
    private Cubemap m_cubeMap;

    private mbSePlayerByAnimation m_seScript;
    /// <summary>
    /// Large until SetParameter sets it to 6; Update fires Blink when it crosses zero. The skip
    /// sets it to -1, so StartedBlink turns true and Update does not fire Blink again.
    /// </summary>
    private float m_blinkTimer = 100.0f;
    /// <summary>
    /// Without a skip this runs out at 6.5 seconds, half a second after the blink; the skip
    /// coroutine sets it to 0.5 at its end.
    /// </summary>
    private float m_skipWaitTime_s = 6.5f;
    private float m_skipDisableTime_s = 0.5f;

    /// <summary>
    /// m_seScript comes from setRankOnlySe, from the sound child that matches the result rank.
    /// </summary>
    public void StopAudio()
    {
        m_seScript.end();
    }

    public bool SkippedDirection()
    {
        if(StartedBlink() && m_skipWaitTime_s <= 0.0f)
            return true;
        return false;
    }
    public bool StartedBlink()
    {
        return (m_blinkTimer < 0.0f) ? true: false;
    }

    private Transform getPosTrans()
    {
        // Returns the first direct child named pos, or null when there is none.
        foreach(Transform child in transform)
        {
            if(child.name == "pos")
                return child;
        }
        return null;
    }
    public bool CheckSkipEnable()
    {
        return ( m_skipDisableTime_s > 0.0f ) ? false : true;
    }

    private void enableParticleSystem(Transform trans, bool enable)
    {
        ParticleSystem[] psList = trans.gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach(var ps in psList)
        {
            ps.Stop();
            ps.Clear();
            if(enable == true)
            {
                ps.startDelay = 0.0f;
                ps.Play();
            }
        }
    }

    private void setParticlesInAll(Transform trans)
    {
        foreach(Transform children in trans)
        {
            // Children starting with p are stopped and cleared; those starting with t or e are
            // restarted with no start delay.
            if(children.name[ 0 ] == 'p')
            {
                enableParticleSystem(children, false);
            }
            if(children.name[ 0 ] == 't' || children.name[ 0 ] == 'e')
            {
                enableParticleSystem(children, true);
            }
        }
    }

    /// <summary>
    /// With skipTime 1.625 it waits about 0.71 seconds, hides the material, speeds every animator
    /// to 100 except the touch white-out, which freezes, jumps particles and sound to the blink
    /// point, fires Blink, then restores the speeds and waits about 0.81 seconds more.
    /// </summary>
    private IEnumerator delaySkipDirection(float skipTime)
    {
        Animator[] anims = GetComponentsInChildren<Animator>();
        float[] animSpeeds = new float[ anims.Length ];
        for(int i = 0; i < anims.Length; ++i)
        {
            animSpeeds[ i ] = anims[ i ].speed;
            if(anims[ i ].gameObject.name == "white_out_touch")
            {
                // The touch white-out object is doubled in scale as the skip starts.
                anims[ i ].gameObject.transform.localScale *= 2.0f;
            }
        }
        float waitTime = skipTime;
        waitTime /= 2.0f;
        waitTime -= 0.1f;
        while(waitTime > 0.0f)
        {
            waitTime -= Time.deltaTime;
            yield return 0;
        }
        m_effMaterial.SetActive( false );
        for(int i = 0; i < anims.Length; ++i)
        {
            Animator anim = anims[ i ];
            animSpeeds[ i ] = anims[ i ].speed;
            if(anim.gameObject.name == "white_out_00")
            {
                anims[ i ].gameObject.SetActive( false );
            }
            if(anim.gameObject.name == "white_out_touch")
            {
                anim.speed = 0.0f;
            }
            else
            {
                anim.speed = 100.0f;
            }
        }
        Transform posTrans = getPosTrans();
        foreach(Transform t in posTrans)
        {
            if(! t.gameObject.activeSelf)
                continue;
            // Active children of pos starting with C are restarted; the one named ALL has its
            // particles sorted by name prefix.
            if(t.name[ 0 ] == 'C')
            {
                enableParticleSystem(t, true);
            }
            else if(t.name == "ALL")
            {
                setParticlesInAll(t);
            }
        }
        m_seScript.StopIAnimeAudioPlayerByIndex(0);
        // Legacy animation states on the sound object jump to 6 seconds, the same time
        // SetParameter gives the blink timer.
        foreach(AnimationState state in m_seScript.gameObject.animation)
        {
            state.time = 6.0f;
        }
        enableBlink();
        m_blinkTimer = -1.0f;
        // The raised speeds hold for two frames before the speeds saved just before them return.
        int waitFrame = 2;
        while(waitFrame > 0)
        {
            --waitFrame;
            yield return 0;
        }
        for(int i = 0; i < anims.Length; ++i)
        {
            anims[ i ].speed = animSpeeds[ i ];
        }

        waitTime = skipTime * 0.5f;
        while(waitTime > 0.0f)
        {
            waitTime -= Time.deltaTime;
            yield return 0;
        }
        m_skipWaitTime_s = 0.5f;
    }
    public void SkipDirection(float skipTime)
    {
        // Sets white_out_Trigger on every animator at once; the coroutine does the rest over time.
        Animator[] anims = GetComponentsInChildren<Animator>();
        foreach(var anim in anims)
        {
            anim.SetBool( "white_out_Trigger", true );
        }
        StartCoroutine( delaySkipDirection( skipTime ) );
    }

    public static GameObject Create(GameObject direction, string idStr, int composeRank, GameEnum.MakoCompositionRank resultRank)
    {
        // The prefab must carry this component. The model loads in a coroutine, so the returned
        // object may not hold it yet.
        GameObject createObj = Instantiate( direction ) as GameObject;
        MakoComposeDirectionSetting dsetting = createObj.GetComponent<MakoComposeDirectionSetting>();
        dsetting.loadModel( idStr );
        dsetting.SetParameter( composeRank, resultRank );
        return createObj;
    }

    private void enableBlink()
    {
        Animator[] anims = GetComponentsInChildren<Animator>();
        foreach(var anim in anims)
        {
            anim.SetTrigger("Blink");
        }
    }

	// Update is called once per frame
	void Update () 
    {
        if(m_blinkTimer > 0.0f)
        {
            m_blinkTimer -= Time.deltaTime;
            if(m_blinkTimer <= 0.0f)
            {
                enableBlink();
            }
        }
        if(m_skipWaitTime_s > 0.0f)
            m_skipWaitTime_s -= Time.deltaTime;
        if(m_skipDisableTime_s > 0.0f)
            m_skipDisableTime_s -= Time.deltaTime;
	}

    private void loadModel(string idStr)
    {
        // For bikes, children with 15-character names starting with bi are removed first; the
        // parent's first child is destroyed in both cases.
        if(isBike)
        {
            destroyBike(createModelParent );
        }
        Destroy(createModelParent.transform.GetChild( 0 ).gameObject);
        if(isBike)
            StartCoroutine( loadBike( createModelParent, idStr ) );
        else
            StartCoroutine(loadWeapon(createModelParent, idStr));
    }

    private IEnumerator loadBike(GameObject target, string id)
    {
        eBike bikeId = cGM.intParse( id, eBike.b001001 );
        string prefabPath = cGM.getModelPrefabPath( bikeId );

        // アセットがAssetBundleで管理されている場合
        if( cDebugSetting.assetBundleFrom != Rebirth1_Debug.eAssetBundleFrom.INCLUSION )
        {
            // AssetBundleのロードが完了するまで待つ
            string assetName = cGM.getAssetBundleName( bikeId );
            cResources.RegistAssetBundleLoad( assetName );
            // Polls once per frame until the bundle is registered; when assets are built in, the
            // model loads at once.
            do
            {
                yield return 0;
            } while( cResources.IsRegistAssetBundle( assetName ) == false );
        }
        loadModel(target, prefabPath);
        yield return 0;
        // One frame after the bike model is made, any direct child of this object named shadow is
        // removed.
        foreach( Transform child in gameObject.transform )
        {
            if( child.name == "shadow" )
            {
                Destroy( child.gameObject );
            }
        }
    }

    private IEnumerator loadWeapon(GameObject target, string id)
    {
        eWeapon weaponId = cGM.intParse(id, eWeapon.w001001);
        string prefabPath = cGM.getModelPrefabPath(weaponId);

        // アセットがAssetBundleで管理されている場合
        if (cDebugSetting.assetBundleFrom != Rebirth1_Debug.eAssetBundleFrom.INCLUSION)
        {
            // AssetBundleのロードが完了するまで待つ
            string assetName = cGM.getAssetBundleName(weaponId);
            cResources.RegistAssetBundleLoad(assetName);
            do
            {
                yield return 0;
            } while (cResources.IsRegistAssetBundle(assetName) == false);
        }

        loadModel(target, prefabPath);
    }
    private void destroyBike(GameObject target)
    {
        foreach(Transform child in target.transform)
        {
            if(child.name.Length != 15)
                continue;
            if(child.name[ 0 ] == 'b' && child.name[ 1 ] == 'i')
            {
                Destroy( child.gameObject );
            }
        }
    }
    private void loadModel(GameObject target, string prefabPath)
    {
        GameObject obj = cResources.Load(prefabPath) as GameObject;
        GameObject model = Instantiate(obj) as GameObject;
        model.transform.parent = target.transform;
        // Resets local position, rotation and scale after parenting so the model sits on the
        // parent's origin.
        model.transform.localPosition = Vector3.zero;
        model.transform.localRotation = Quaternion.identity;
        model.transform.localScale = Vector3.one;
        if(isBike)
        {
            cMap.SetReflection( model, m_cubeMap );
        }
        cMisc.SetLayerRecursively( model, eLayer.mdl_enemy );
    }

    public void SetParameter(int composeRank, GameEnum.MakoCompositionRank resultRank)
    {
        m_effMaterial.GetComponent< MakoComposeBallEffectSetting >().SetMakoComposeRank( composeRank );
        setResultRankParameter( resultRank );
        // Starts the six-second count to Blink used when no skip happens.
        m_blinkTimer = 6.0f;
    }

    //熟練度に関わらず、最大段階のエフェクト発生時に動かしたいMakoロゴ
    private bool setRankOnlyEffect(Transform trans, GameEnum.MakoCompositionRank resultRank)
    { 
        // For 11-character names starting with C, the digit at index 5 is a rank and only an exact
        // match stays active: digit 2 shows for result rank 2 and hides for rank 3.
        if(trans.name.Length != 11)
            return false;
        if(trans.name[ 0 ] != 'C')
            return false;
        int num = trans.name[ 5 ] - 48;
        if((int)resultRank == num)
        {
            trans.gameObject.SetActive( true );
        }
        else
        {
            trans.gameObject.SetActive( false );
        }
        return true;
    }
    //熟練度数値最大以上なら動かしたいMakoロゴ
    private bool setRankOrMoreEffect(Transform trans, GameEnum.MakoCompositionRank resultRank)
    {
        // Same scheme for 14-character names, but shown for any result rank at or above the digit,
        // e.g. digit 2 shows for rank 3.
        if(trans.name.Length != 14)
            return false;
        if(trans.name[ 0 ] != 'C')
            return false;
        int num = trans.name[ 5 ] - 48;
        if((int)resultRank >= num)
        {
            trans.gameObject.SetActive( true );
        }
        else
        {
            trans.gameObject.SetActive( false );
        }
        return true;
    }
    private bool setRankOnlySe(Transform trans, GameEnum.MakoCompositionRank resultRank)
    {
        // Children starting with se hold sounds: the one whose digit at index 8 equals the rank
        // stays and supplies m_seScript, and the rest are destroyed.
        if(trans.name[ 0 ] != 's' || trans.name[ 1 ] != 'e')
            return false;
        int num = trans.name[ 8 ] - 48;
        if(num == (int)resultRank)
        {
            trans.gameObject.SetActive( true );

            m_seScript = trans.gameObject.GetComponent< mbSePlayerByAnimation >();
        }
        else
        {
            Destroy( trans.gameObject );
        }
        return true;
    }

    private void setResultRankParameter(GameEnum.MakoCompositionRank resultRank)
    {
        // Includes inactive children, so effects hidden in the prefab can be switched on; each
        // child is handled by the first check that claims it, in the order exact rank, rank or
        // more, sound.
        Transform[] transList = GetComponentsInChildren< Transform >( true );
        foreach(var child in transList)
        {
            if(setRankOnlyEffect( child, resultRank ))
                continue;
            if(setRankOrMoreEffect( child, resultRank ))
                continue;
            if(setRankOnlySe( child, resultRank ))
                continue;
        }
    }
    /// <summary>
    /// Returns the first digit in the string as a number, or 1000 when the string has no digit.
    /// </summary>
    private int getNumberInStr(string str)
    {
        for(int i = 0; i < str.Length; ++i)
        {
            if(str[ i ] >= '0' && str[ i ] <= '9')
                return str[ i ] - 48;
        }
        return 1000;
    }
}
