/*
 * Spawns copies of a prefab at random points in a box around this object. Each burst waits
 * WaitTime, then makes Repeat spawns spaced IntervalTime apart. Start launches the first burst,
 * unless m_WaitTrigger is set; in that case it arms m_RunTrigger, and Update launches the burst
 * once m_WaitTrigger becomes false. With Loop set and no trigger pending, Update launches another
 * burst each time its frame timer passes IntervalTime + WaitTime.
 */
using UnityEngine;
using System.Collections;

public class Eff_BOXAreaRandomInstance_Repeat : MonoBehaviour
{
    public GameObject prefab;
    public GameObject Instantiate_appoint;

    public float AreaX= 1;
    public float AreaY= 1;
    public float AreaZ= 1;
    public float WaitTime;
    public float IntervalTime= 1;

    public bool m_local_rot;
    public bool m_local_scale;

    public bool Loop = false;
    public bool m_Kill = false;


    public int Repeat = 1;

    public bool m_WaitTrigger;
    /// <summary>
    /// Set by Start only when m_WaitTrigger is on; while it is true it also holds off the Loop
    /// timer.
    /// </summary>
    private bool m_RunTrigger = false;

    private float time;


    void Start()
    {
        if (m_WaitTrigger == false)
        {
         StartCoroutine("generatePrefab");
        }
        if (m_WaitTrigger == true)
        {
            m_RunTrigger = true;
        }
    }


    void Update()
    {
        if (Loop == true&& m_WaitTrigger == false&& m_RunTrigger == false)
        {
            // Example: WaitTime 0.5 and IntervalTime 1 start a new burst after about 1.5 s of
            // accumulated frame time, even if an earlier burst with several repeats is still
            // spawning.
            float i = IntervalTime + WaitTime;

            if (time <= i)
            {
               time = time + Time.deltaTime;
            }

            else if (time > i)
            {
                StartCoroutine("generatePrefab");

                time = 0;
            }
        }
        // Checked every frame, so setting m_Kill at any time destroys this object, its coroutines
        // and any copies parented to it.
        if (m_Kill == true)
        {
            Destroy(gameObject);
        }

        // Fires once after m_WaitTrigger has become false; clearing m_RunTrigger keeps it from
        // firing again.
        if (m_RunTrigger == true && m_WaitTrigger == false)
        {
            StartCoroutine("generatePrefab");
            m_RunTrigger = false;
        }
    }
    //指定した時間が過ぎてから範囲内でのオブジェクトを生成します
    IEnumerator generatePrefab()
    {
        yield return new WaitForSeconds(WaitTime);
        
        for (int i = 0; i < Repeat; i++)
        {
            // Float Random.Range includes both ends, so with AreaX 1 and the object at x 3, x
            // falls in [2, 4]; the box is centred on the world position and ignores this object's
            // rotation and scale.
            float x = Random.Range(-AreaX, AreaX) + transform.position.x;
            float y = Random.Range(-AreaY, AreaY) + transform.position.y;
            float z = Random.Range(-AreaZ, AreaZ) + transform.position.z;
            {
                // 指定の子に生成
                if (Instantiate_appoint == null)
                {
                    if (!m_local_rot)
                    {
                         
                            // The parent is assigned after spawning, so the copy keeps this world
                            // position; m_local_rot chooses between identity and this object's
                            // rotation.
                            GameObject obj = (GameObject)Instantiate(prefab, new Vector3(x, y, z), Quaternion.identity);
                            obj.transform.parent = this.transform;

                            if (m_local_scale)
                            {
                                obj.transform.localScale = this.transform.localScale;
                            }
                        
                    }
                    else
                    {
                        GameObject obj = (GameObject)Instantiate(prefab, new Vector3(x, y, z), this.transform.rotation);
                        obj.transform.parent = this.transform;

                        if (m_local_scale)
                        {
                            obj.transform.localScale = this.transform.localScale;
                        }
                    }
                 }
                // With Instantiate_appoint set, the copy goes under that object instead, but the
                // scale copied is still this object's local scale.
                if (Instantiate_appoint != null)
                {
                    if (!m_local_rot)
                    {

                        GameObject obj = (GameObject)Instantiate(prefab, new Vector3(x, y, z), Quaternion.identity);
                        obj.transform.parent = Instantiate_appoint.transform;

                        if (m_local_scale)
                        {
                            obj.transform.localScale = this.transform.localScale;
                        }

                    }
                    else
                    {
                        GameObject obj = (GameObject)Instantiate(prefab, new Vector3(x, y, z), this.transform.rotation);
                        obj.transform.parent = Instantiate_appoint.transform;

                        if (m_local_scale)
                        {
                            obj.transform.localScale = this.transform.localScale;
                        }
                    }

                }
            }
            // The wait follows every spawn, including the last, so one burst lasts about WaitTime
            // plus Repeat times IntervalTime.
            yield return new WaitForSeconds(IntervalTime);

        }
    }

 }
