/*
 * Draws an IMGUI debug panel for the FastBloom effect on a given camera. OnGUISub stores the
 * camera and skin, then guiFastBloom lays out an enable toggle, a reset button, an open toggle
 * and, when open, sliders that write straight into the component, returning the height its rows
 * used. The GUI calls only work inside an OnGUI pass.
 */
using UnityEngine;


public class cChaseDebugGUI
{
    private GUISkin m_GUISkin;
	private GameObject m_TrueCamera;
	private bool m_AntialiasingAsPostEffectOpen;
	private bool m_FastBloomOpen;
	private bool m_DepthOfField34Open;
	private bool m_MotionBlur2Open;
	private bool m_MobileHDROpen;

    public cChaseDebugGUI()
    {
	}

	/// <summary>
	/// Returns 0 when the camera has no FastBloom, 180 when the effect is enabled and the open
	/// section shown, and 50 otherwise.
	/// </summary>
	private int guiFastBloom(int x, int y)
	{
		int xx = x;
		int buffY = 0;
    	FastBloom fc = m_TrueCamera.GetComponent<FastBloom>();
    	if (fc == null)
    	    return 0;
    	fc.enabled = GUI.Toggle(new Rect(x, y, 250, 30), fc.enabled, "FastBloom", m_GUISkin.toggle);
    	buffY += 50;
    	if (fc.enabled) {
			if (GUI.Button(new Rect(x+260, y-5, 100, 30),"reset", m_GUISkin.button)) {
    	    	fc.threshhold = 0.25f;
      			fc.intensity = 0.75f;
      			fc.blurSize = 1.0f;
      			fc.resolution = FastBloom.Resolution.Low;
      			fc.blurIterations = 1;
			}
      		m_FastBloomOpen = GUI.Toggle (new Rect(x+400, y, 250, 30), m_FastBloomOpen, "open", m_GUISkin.toggle);
			if (m_FastBloomOpen) {
      			y += 50;
      			GUI.Label(new Rect(x+10, y, 150, 30), "Threshhold", m_GUISkin.label);
      			fc.threshhold = GUI.HorizontalSlider(new Rect(x, y, 150, 40), fc.threshhold, 0.0f, 1.5f, m_GUISkin.horizontalScrollbar, m_GUISkin.horizontalScrollbarThumb);
      			x += 160;
      			GUI.Label(new Rect(x, y+5, 100, 30), fc.threshhold.ToString());
      			x += 80;

      			GUI.Label(new Rect(x+10, y, 150, 30), "Intensity", m_GUISkin.label);
      			fc.intensity = GUI.HorizontalSlider(new Rect(x, y, 150, 40), fc.intensity, 0.0f, 2.5f, m_GUISkin.horizontalScrollbar, m_GUISkin.horizontalScrollbarThumb);
      			x += 160;
      			GUI.Label(new Rect(x, y+5, 100, 30), fc.intensity.ToString());
      			x += 80;

      			GUI.Label(new Rect(x+10, y, 150, 30), "Blur Size", m_GUISkin.label);
      			fc.blurSize = GUI.HorizontalSlider(new Rect(x, y, 150, 40), fc.blurSize, 0.25f, 5.5f, m_GUISkin.horizontalScrollbar, m_GUISkin.horizontalScrollbarThumb);
      			x += 160;
      			GUI.Label(new Rect(x, y+5, 100, 30), fc.blurSize.ToString());
				// xx restores the left edge so the second slider row starts under the first.
				x = xx;
      			y += 60;

				GUI.Label (new Rect (x+10, y, 150, 30), "Resolution", m_GUISkin.label);
				// avoid true enum sliders bug
				fc.resolution = (FastBloom.Resolution)(int)GUI.HorizontalSlider(new Rect(x, y, 150, 40), (int)fc.resolution, 0.0f, 1.0f, m_GUISkin.horizontalScrollbar, m_GUISkin.horizontalScrollbarThumb);
				x += 160;
				GUI.Label(new Rect(x, y+5, 100, 30), fc.resolution.ToString());
				x += 80;

      			GUI.Label(new Rect(x+10, y, 150, 30), "Blur Iterations", m_GUISkin.label);
				// Truncation again: 3.7 gives 3, so 4 is reached only at the slider's end.
				fc.blurIterations = (int)GUI.HorizontalSlider(new Rect(x, y, 150, 40), fc.blurIterations, 1, 4, m_GUISkin.horizontalScrollbar, m_GUISkin.horizontalScrollbarThumb);
				x += 160;
      			GUI.Label(new Rect(x, y+5, 100, 30), fc.blurIterations.ToString());
				x += 80;

				buffY += 130;
			}
		}
		return buffY;
	}

	public void OnGUISub(GameObject camera, GUISkin skin)
    {
		m_TrueCamera = camera;
		m_GUISkin = skin;
		// The panel starts at (150, 150), and py grows by the height guiFastBloom returns.
		int py = 150;

		py += guiFastBloom(150, py);
    }
}
