/*
 * Measures frames per second over fixed real-time intervals and reports a running average of the
 * last eight interval samples. Update must be called once per frame.
 */
using UnityEngine;

namespace Rebirth1.Sys {
    public class cMeasureFps {
	    
	       private const int RATE_SIZE = 8;
	       private float m_measureInterval;
	       private float[] m_rate;
	       private int m_rateIndex;
	       private float m_rateAmount;
	       private float m_oldTime;
	       private int m_frameCount;
	       private float m_FPS;
	       private int m_rateSize;
	
	        public cMeasureFps (float measureInterval) {
		    m_measureInterval = measureInterval;
		    m_rate = new float [RATE_SIZE];
		    for(int i = 0; i < RATE_SIZE; i++) {
			    m_rate[i] = 0;
		    }
		    m_rateIndex = 0;
		    m_rateAmount = 0;
		    m_frameCount = 0;
		    m_oldTime =  Time.realtimeSinceStartup;
			// When the target frame rate is negative, FPS reports 100 until real samples are
			// averaged.
			int targetFrameRate = Application.targetFrameRate;
			if(targetFrameRate < 0){
				targetFrameRate = 100;
			}
			 m_FPS = targetFrameRate;
		    m_rateSize = 0;
	    }
	    public void Update () {
		 m_frameCount++;
		float currentTime = Time.realtimeSinceStartup;
		float diffTime = currentTime - m_oldTime;
		// Each interval's sample is written to the next ring slot, and m_rateAmount is kept as the
		// slot sum by subtracting the overwritten value. FPS stays at its initial value for the
		// first eight intervals. From the ninth interval on, it becomes the mean of the last eight
		// samples.
		if (diffTime >= m_measureInterval) {
			float fps = m_frameCount / diffTime;
			int index = m_rateIndex;
			index = (index + 1) % RATE_SIZE;
			m_rateAmount += -m_rate[index] + fps;
			m_rate[index] = fps;
			if(m_rateSize >= RATE_SIZE){
				m_FPS = m_rateAmount / RATE_SIZE;
			}else{
				m_rateSize++;
			}
			m_oldTime = currentTime;
			m_frameCount = 0;
			m_rateIndex = index;
		}
	}
	    public float FPS {
		    get {return m_FPS ;}
	    }
    }
}
