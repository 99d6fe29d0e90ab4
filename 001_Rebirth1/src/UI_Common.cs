/*
 * UI root component that returns the first camera on itself or its children and switches its own
 * AudioListener on or off.
 */
using UnityEngine;

public class UI_Common : UniqueComponent<UI_Common>
{
    // Methods

	void Start()
	{	
		
	}

    public Camera getCamera()
    {
        return GetComponentInChildren<Camera>();
    }

    /// <summary>
    /// AudioListenerの有効/無効を切り替え
    /// </summary>
    public void enableAudioListener(bool enable)
    {
        AudioListener listener = GetComponent<AudioListener>();
        
        // Without an AudioListener on this object, the call does nothing.
        if(listener != null){
            listener.enabled = enable;
        }
    }
}
