/*
 * Snaps this object onto another chain segment and switches its LOD groups by camera distance.
 * Setting m_Parent from outside makes Update align the object's joint_start with the parent's
 * joint_end. A coroutine started in Start polls the camera distance against the map's culling
 * length.
 */
using UnityEngine;
using System.Collections;

public class cChaseLink : MonoBehaviour
{
    public GameObject m_Parent;
    public GameObject m_Parent2;
    public int m_Lod;

    /// <summary>
    /// Stays null in the shown code, so Update acts on any frame where m_Parent is non-null.
    /// </summary>
    private GameObject m_LastParent;

    void Start()
    {
        m_Parent = null;
        m_LastParent = null;

        StartCoroutine(CheckLOD());
    }

    IEnumerator CheckLOD()
    {
        yield return 0;

        cMakeMap mm = null;
        while (mm == null)
        {
            GameObject MapRoot = cMakeMap.MapRoot;
            if (MapRoot == null)
            {
                yield return new WaitForSeconds(0.1f);
                continue;
            }

            mm = MapRoot.GetComponent<cMakeMap>();
        }

        // A culling length of zero or less ends the coroutine and leaves the LOD groups as they
        // are.
        if (mm.m_CullingLength <= 0)
        {
            yield break;
        }

        while (true)
        {
            if (Camera.main == null)
            {
                yield return new WaitForSeconds(0.5f);
                continue;
            }

            Vector3 diff = transform.position - Camera.main.transform.position;
            // Squared lengths avoid a square root. With culling length 50 and the camera 60 away,
            // 3600 is not below 2500, so lod becomes 1 and the groups are disabled.
            int lod = (diff.sqrMagnitude < (mm.m_CullingLength * mm.m_CullingLength)) ? 0 : 1;
            if (m_Lod != lod)
            {
                m_Lod = lod;

                LODGroup[] lodgs = gameObject.GetComponentsInChildren<LODGroup>();
                foreach (LODGroup lodg in lodgs)
                {
                    lodg.enabled = (m_Lod == 0) ? true : false;
                }
            }

            yield return new WaitForSeconds(0.5f);
        }
    }

    void Update()
    {
        if (m_Parent == m_LastParent)
        {
            return;
        }

        m_Parent2 = m_Parent;

        Transform joint1Link = null;
        Transform joint2Link = null;

        Transform[] tnfs = gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform tnf in tnfs)
        {
            if (tnf.name.Length >= 5 && tnf.name.Substring(0, 5) == "joint")
            {
                if (tnf.name.Length >= 11 && tnf.name.Substring(0, 11) == "joint_start")
                {
                    joint1Link = tnf;
                    break;
                }
            }
        }

        tnfs = m_Parent.GetComponentsInChildren<Transform>();
        foreach (Transform tnf in tnfs)
        {
            if (tnf.name.Length >= 9 && tnf.name.Substring(0, 9) == "joint_end")
            {
                joint2Link = tnf;
                break;
            }
        }

        // If either joint is not found, m_Parent stays set and the search repeats next frame.
        if (joint1Link != null && joint2Link != null)
        {
            // Placing joint_start under joint_end and this object under joint_start, then zeroing
            // joint_start's local transform, pulls the whole object until both joints meet. Then
            // this object becomes a sibling of m_Parent, and joint_start returns beneath it.
            joint1Link.parent = joint2Link;

            transform.parent = joint1Link;

            joint1Link.localPosition = new Vector3(0, 0, 0);
            joint1Link.localRotation = Quaternion.identity;
            joint1Link.localScale = Vector3.one;

            transform.parent = m_Parent.transform.parent;
            joint1Link.parent = transform;

            m_Parent = null;
            m_LastParent = null;
        }
    }
}
