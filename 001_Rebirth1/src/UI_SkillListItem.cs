/*
 * Holds four inspector-assigned objects for a skill row. The class declares no methods.
 */
using UnityEngine;

public class UI_SkillListItem : MonoBehaviour
{
    [SerializeField]
    private GameObject skillName;

    [SerializeField]
    private GameObject skilllevel;

    [SerializeField]
    private GameObject needLevel;

    [SerializeField]
    private GameObject skillDescription;
}
