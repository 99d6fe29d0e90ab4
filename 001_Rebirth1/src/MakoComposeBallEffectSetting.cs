/*
 * Shows a ring of ball effects sized by the compose rank, spacing the shown children evenly around
 * the Y axis, and zeroes their trail times while they are placed. SetMakoComposeRank sets up the
 * balls, saves each trail time and starts a five-frame count; Update counts it down and writes the
 * saved times back when it reaches zero.
 */
using UnityEngine;

public class MakoComposeBallEffectSetting : MonoBehaviour {
    /// <summary>
    /// Saved trail times, indexed by the digit at the end of each ball's name.
    /// </summary>
    private float[]    m_memoryTrailTime;
    private int        m_trailEnableFrame; //トレイルの時間を戻すまでの時間

    private void setBallEffectParameter(int composeRank)
    {
        int childNum = gameObject.transform.childCount;
        // Number of balls to show: with 5 children and rank 3, frag is 3, so balls 0 to 2 show and
        // 3 and 4 hide.
        int frag = composeRank + childNum - 5;
        m_memoryTrailTime = new float[ childNum ];
        foreach(Transform ball_trans in gameObject.transform)
        {
            // Only children with 15-character names ending in a digit count as balls; that digit
            // is the ball's index.
            if(ball_trans == null || ball_trans.name.Length != 15)
                continue;
            char c = ball_trans.name[14];
            if(c < '0' || c > '9')
                continue;
            int now_num = c - 48;
            if(now_num >= frag)
            {
                ball_trans.gameObject.SetActive( false );
                continue;
            }
            ball_trans.gameObject.SetActive( true );
            // Integer division: with frag 3 the step is 120, giving 0, 120 and 240, and 240
            // becomes -120 to stay below 180.
            float init_angle = ( 360 / frag ) * now_num;
            if(init_angle >= 180.0f)
                init_angle -= 360.0f;
            ball_trans.localEulerAngles = new Vector3( 0.0f, init_angle, 0.0f );
            TrailRenderer temp_checkTrail = ball_trans.gameObject.GetComponentInChildren<TrailRenderer>();
            if(temp_checkTrail != null)
            {
                m_memoryTrailTime[ now_num ] = temp_checkTrail.time;
                temp_checkTrail.time = 0.0f;
            }
        }
    }

    public void SetMakoComposeRank(int rank)
    {
        setBallEffectParameter( rank );
        // Update restores the trails on its fifth call after this.
        m_trailEnableFrame = 5;
    }

	// Update is called once per frame
	void Update () {
        if(m_trailEnableFrame <= 0)
            return;
        --m_trailEnableFrame;
        if(m_trailEnableFrame <= 0)
        {
            // Restores every numbered ball, hidden ones included; those were skipped during setup,
            // so they get 0 from the new array.
            foreach(Transform ball_trans in gameObject.transform)
            {
                if(ball_trans == null || ball_trans.name.Length != 15)
                    continue;
                char c = ball_trans.name[14];
                if(c < '0' || c > '9')
                    continue;
                int now_num = c - 48;
                TrailRenderer temp_checkTrail = ball_trans.gameObject.GetComponentInChildren<TrailRenderer>();
                if(temp_checkTrail != null)
                {
                    temp_checkTrail.time = m_memoryTrailTime[ now_num ];
                }
            }
        }
	}
}
