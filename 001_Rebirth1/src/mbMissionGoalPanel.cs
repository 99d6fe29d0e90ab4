/*
 * Holds inspector-assigned text, number and row object arrays and has no behaviour of its own.
 */
using UnityEngine;
using Rebirth1.Duel;

public class mbMissionGoalPanel : MonoBehaviour
{
    public GameObject[] m_text;
    public GameObject[] m_nums;
    public GameObject[] m_row;
}
