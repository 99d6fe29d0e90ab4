/*
 * Debug button panel. Two buttons swap which of two home button set prefabs is shown, and three
 * load test scenes: the 30 FPS touch effect, the 60 FPS touch effect and a home scene.
 */
using UnityEngine;


public class Test_GuiButton : MonoBehaviour
{
	
    public GameObject Home_Button_Set1;
    public GameObject Home_Button_Set2;

    void OnGUI ()
    {
        // Make a background box
        if (GUI.Button(new Rect(400, 40, 200, 70), "Home_Button_Set1"))
        {
            
            // Instances are found by the "(Clone)" suffix Unity adds to instantiated objects.
            // Removing both sets first means either button replaces the current set rather than
            // stacking another one on it.
            if (GameObject.Find("Home_Button_Set1(Clone)"))
            {
                Destroy (GameObject.Find("Home_Button_Set1(Clone)"));
            }

            if (GameObject.Find("Home_Button_Set2(Clone)"))
            {
                Destroy (GameObject.Find("Home_Button_Set2(Clone)"));
            }
            
            // The new set is placed at z -50 with this object's rotation.
            Instantiate (Home_Button_Set1, new Vector3(0, 0, -50), transform.rotation);
        }


        // Make the second button.
        if (GUI.Button(new Rect(400, 120, 200, 70), "Home_Button_Set2"))
        {
            
            if (GameObject.Find("Home_Button_Set1(Clone)"))
            {
                Destroy (GameObject.Find("Home_Button_Set1(Clone)"));
            }

            if (GameObject.Find("Home_Button_Set2(Clone)"))
            {
                Destroy (GameObject.Find("Home_Button_Set2(Clone)"));
            }
            
            Instantiate (Home_Button_Set2, new Vector3(0, 0, -50), transform.rotation);
        }
        
        // These three buttons leave this scene entirely by loading another level by name.
        if (GUI.Button(new Rect(400, 200, 200, 70), "FPS_Mode30"))
        {
            Application.LoadLevel ("Test_TouchEffect_30FPS");
        }
        
        if (GUI.Button(new Rect(400, 280, 200, 70), "FPS_Mode60"))
        {
            Application.LoadLevel ("Test_TouchEffect_60FPS");
        }
        
        if (GUI.Button(new Rect(400, 360, 200, 70), "New Home SCene"))
        {
            Application.LoadLevel ("Test_Home_Scene");
        }
    }
    
}
