/*
 * Makes this object and its children blink for m_BlinkTime seconds each time m_Trigger is raised.
 * Update starts a coroutine that shows or hides every child renderer by the sign of a sine of the
 * remaining time. The Trigger setter is ignored while a blink runs. OnDisable stops the blink and
 * re-enables all renderers.
 */
using UnityEngine;
using System.Collections;

public class mbChaseBlink : MonoBehaviour
{
	const float BLINK_SPEED = 60.475f;
	
	public float	m_BlinkTime;
	public bool 	m_Trigger;
	bool m_Running;

	public bool Trigger { get {return (m_Trigger);}
						  set {if(!m_Running){ m_Trigger = value; }} }

	// Use this for initialization
	void Start ()
	{
	}
	
	IEnumerator ActionBlink()
	{
		m_Running = true;
		float time = m_BlinkTime;
		bool disp = true;
		while(time>0){
			time-=Time.deltaTime;
			bool dispChk = true;
			// Once time reaches zero dispChk stays true, so the last frame leaves the renderers
			// shown.
			if(time>0){
				// The sign flips every π/60.475 ≈ 0.052 s of remaining time, giving about 10
				// on/off cycles per second.
				float s = Mathf.Sin(time * BLINK_SPEED);
				dispChk = (s>=0.0f);
			}
			// Renderers are touched only when visibility changes, not on every frame.
			if(disp != dispChk){
				Renderer[] renderers = GetComponentsInChildren<Renderer>();
				foreach(Renderer r in renderers){
					r.enabled = dispChk;
				}
				disp = dispChk;
			}
			yield return 0;
		}
		
		m_Running = false;
		yield return 0;
	}
	
	void OnDisable ()
	{
		if(!m_Running){	return;	}
		StopAllCoroutines();
		// The true argument also reaches inactive children, so nothing stays hidden after the
		// interruption.
		Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
		foreach(Renderer r in renderers){
			r.enabled = true;
		}
		m_Running = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(m_Running){	return;	}
		
		if(m_Trigger){
			m_Trigger = false;
			StartCoroutine( ActionBlink() );
		}
	}
}
