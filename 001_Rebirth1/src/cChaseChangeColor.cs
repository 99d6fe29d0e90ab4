/*
 * Fades each material on this object's Renderer from its starting color to m_TargetColor and back
 * again, with its own duration and easing for each half. Start records the original colors. Update
 * waits until nothing is running, then passes the trigger to the other instances below this
 * object, clears it and starts ActionFade. m_Running stops new triggers and a second fade until
 * both halves are done.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.Chase;

public class cChaseChangeColor : MonoBehaviour
{
	public UnityEngine.Color[]			m_Colors;
    public bool							m_Trigger;
    
    /// <summary>
    /// While a fade is running, assignments through this property are dropped. Writing m_Trigger
    /// directly skips this check.
    /// </summary>
    public bool Trigger
    {
        get { return m_Trigger; }
        set
        {
            if(m_Running == false)
            {
                m_Trigger = value;
            }
        }
    }

    bool								m_Running;

    public string						m_ColorProperty				= "_Color";
	public UnityEngine.Color			m_TargetColor				= UnityEngine.Color.white;
	public float						m_FadeTime1					= (0.5f);
	public float						m_FadeTime2					= (0.5f);
	public cChaseInterpolate.EaseType	m_Ease1						= cChaseInterpolate.EaseType.EaseInOutQuad;
	public cChaseInterpolate.EaseType	m_Ease2						= cChaseInterpolate.EaseType.EaseInOutQuad;

	// ---

	void Start()
	{
		Renderer r = GetComponent<Renderer>();
		if(r == null)
		{
			return;
		}

		// On either early return, m_Colors keeps whatever value it already had, and ActionFade
		// stops at once if that value is null.
		if(r.materials.Length == 0)
		{
			return;
		}

		// m_Colors is filled in the same order as r.materials. Materials without the property get
		// white, but the fade skips them anyway.
		m_Colors						= new UnityEngine.Color[r.materials.Length];
		for(int i=0; i<r.materials.Length; i++)
		{
			Material m					= r.materials[i];
			if(m.HasProperty(m_ColorProperty))
			{
				m_Colors[i]				= m.GetColor(m_ColorProperty);
			}
			else
			{
				m_Colors[i]				= UnityEngine.Color.white;
			}
		}
	}

	IEnumerator ActionFade()
	{
		if(m_Colors == null)
		{
			yield break;
		}

        m_Running                       = true;

		//----
		cChaseInterpolate.Function tEase= cChaseInterpolate.Ease(m_Ease1);	
		float tTime1					= m_FadeTime1;
		// A duration of 0 or less skips this half entirely, so the division below never uses zero.
		while(tTime1 > 0.0f)
		{
			tTime1						-= Time.deltaTime;

			// Example: with a 0.5 fade and a 0.1 frame, tTime1 becomes 0.4 and rate is 0.2.
			// Clamp01 keeps the last frame at 1 when tTime1 goes below zero.
			float rate					= Mathf.Clamp01((m_FadeTime1 - tTime1) / m_FadeTime1);
			float tScale				= tEase(0.0f, 1.0f, rate, 1.0f);

			//色彩適用
			Renderer r					= GetComponent<Renderer>();
			for(int i=0; i<r.materials.Length; i++)
			{
				Material m				= r.materials[i];
				if(m.HasProperty(m_ColorProperty) == false)
				{
					continue;
				}
				m.SetColor(m_ColorProperty, Color.Lerp(m_Colors[i], m_TargetColor, tScale));
			}
			yield return 0;
		}

		//----
		tEase							= cChaseInterpolate.Ease(m_Ease2);	

		tTime1							= m_FadeTime2;
		while(tTime1 > 0.0f)
		{
			tTime1						-= Time.deltaTime;

			float rate					= Mathf.Clamp01((m_FadeTime2 - tTime1) / m_FadeTime2);
			float tScale				= tEase(0.0f, 1.0f, rate, 1.0f);

			//色彩適用
			Renderer r					= GetComponent<Renderer>();
			for(int i=0; i<r.materials.Length; i++)
			{
				Material m				= r.materials[i];
				if(m.HasProperty(m_ColorProperty) == false)
				{
					continue;
				}
				// The Lerp arguments are swapped, so the colors go back from the target to the
				// ones recorded in Start.
				m.SetColor(m_ColorProperty, Color.Lerp(m_TargetColor, m_Colors[i], tScale));
			}
			yield return 0;
		}

		//終了
        m_Running                       = false;
		yield return 0;
	}

    void Update()
    {
        if(m_Running)
        {
            return;
        }

        if (m_Trigger)
        {
            // Unity's search also returns this component, so it is skipped below.
            cChaseChangeColor[] colors  = GetComponentsInChildren<cChaseChangeColor>();
            foreach (cChaseChangeColor color in colors)
            {
                if (color == this) { continue; }

                // Goes through the setter, so instances that are already fading ignore the
                // trigger.
                color.Trigger           = true;
            }

            // ---

            m_Trigger					= false;
            StartCoroutine(ActionFade());
        }
    }
}
