/*
 * Builds and removes one mako compose sequence: a UI object cloned from m_uiOrg and a direction
 * object picked by bike or weapon and by element. Create first destroys any previous pair, so only
 * one sequence is held at a time, then gives the direction its model id and ranks. SkipDirection
 * and SkippedDirection pass through to the direction's MakoComposeDirectionSetting, and
 * startedSkip makes a skip request act once per sequence.
 */
using UnityEngine;

using Rebirth1.Model;
using Rebirth1.GM;
using Rebirth1.Duel;
using Rebirth1.Map;
using Rebirth1.Sys;

class MakoComposeDirectionCreater : MonoBehaviour
{
    [SerializeField]
    private GameObject[]  m_bikeDirections;

    [SerializeField]
    private GameObject[]  m_weaponDirections;
    [SerializeField]
    private GameObject m_uiOrg;
    private GameObject    m_directionObj;
    private MakoComposeDirectionSetting m_directionNode;
    private GameObject        m_uiObj;
    private bool              startedSkip;

    /// <summary>
    /// The element's integer value indexes the prefab array, so each array needs an entry for every
    /// element value passed in.
    /// </summary>
    public GameObject Create(bool isBike, GameEnum.Element element, string idStr, int composeRank, Item supportItem, GameEnum.MakoCompositionRank resultRank)
    {
        Destroy();
        startedSkip = false;
        m_directionNode = null;
        createUI( composeRank, element, supportItem );
        if(isBike)
        {
            m_directionObj = MakoComposeDirectionSetting.Create( m_bikeDirections[ (int)element ], idStr, composeRank, resultRank );
        }
        else
        {
            m_directionObj = MakoComposeDirectionSetting.Create( m_weaponDirections[ (int)element ], idStr, composeRank, resultRank );
        }
        m_directionNode = m_directionObj.GetComponent<MakoComposeDirectionSetting>();
        return m_directionObj;
    }
    /// <summary>
    /// Reports skipped when no direction exists, or when its blink has started and its follow-up
    /// wait has run out.
    /// </summary>
    public bool SkippedDirection()
    {
        if( m_directionNode != null && m_directionNode.SkippedDirection() == false)
            return false;
        return true;
    }

    /// <summary>
    /// Ignored while the direction refuses skips, without using up the request. Otherwise the
    /// request is marked used; if the blink has not begun, the direction skips over 1.625 seconds,
    /// and if it has, nothing more happens.
    /// </summary>
    public void SkipDirection()
    {
        if(m_directionNode.CheckSkipEnable() == false)
            return;
        if(startedSkip == true)
            return;
        startedSkip = true;
        if( m_directionNode.StartedBlink() != false )
        {
            return;
        }
        float skipTime = 1.625f;
        if( m_directionObj != null )
            m_directionNode.SkipDirection( skipTime );
    }

    public void Destroy()
    {
        if( m_directionObj == null && m_uiObj == null)
            return;
        if(m_directionObj != null)
        {
            // Stops the direction's sound before the object is destroyed.
            m_directionObj.GetComponent< MakoComposeDirectionSetting >().StopAudio();
            m_directionObj.SetActive( false );
            Destroy( m_directionObj );
            m_directionObj = null;
        }
        if(m_uiObj != null)
        {
            m_uiObj.SetActive( false );
            Destroy( m_uiObj );
            m_uiObj = null;
        }
    }

    private void createUI(int composeRank, GameEnum.Element element, Item supportItem)
    {
        // The UI component may sit on a child; a prefab without one is still kept in m_uiObj and
        // destroyed later.
        m_uiObj = Instantiate( m_uiOrg ) as GameObject;
        UI_MakoComposeDirection uiComp = m_uiObj.GetComponentInChildren<UI_MakoComposeDirection>();
        if(uiComp == null)
            return;
        uiComp.SetParameter(composeRank, element, supportItem);
    }
}
