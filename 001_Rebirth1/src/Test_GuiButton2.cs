/*
 * Test panel that plays entry or exit animations on five home-screen parts at once. Each OnGUI
 * button sets the same trigger on all five Animators, so every part needs an Animator whose
 * controller defines button_in_trigger and button_out_trigger.
 */
using UnityEngine;

public class Test_GuiButton2 : MonoBehaviour
{
    public GameObject button_menu_set_transform;
    public GameObject button_bunner_set_transform;
    public GameObject chara_icon_transform;
    public GameObject header_line_transform;
    public GameObject statas_transform;

    /// <summary>
    /// Overwrites any inspector assignment with the scene object of the same name. If no object has
    /// that name, the field becomes null.
    /// </summary>
    void Start()
    {
        button_menu_set_transform = GameObject.Find("button_menu_set_transform");
        button_bunner_set_transform = GameObject.Find("button_bunner_set_transform");
        chara_icon_transform = GameObject.Find("chara_icon_transform");
        header_line_transform = GameObject.Find("header_line_transform");
        statas_transform = GameObject.Find("statas_transform");
    }

    void OnGUI()
    {
        // Anchored 220 px from the right edge, so the 200 px wide buttons keep a 20 px margin at
        // any screen width.
        if (GUI.Button(new Rect( ((Screen.width)-220), 40, 200, 70), "Scene_Home_in"))
        {
            button_menu_set_transform.GetComponent<Animator>().SetTrigger("button_in_trigger");
            button_bunner_set_transform.GetComponent<Animator>().SetTrigger("button_in_trigger");
            chara_icon_transform.GetComponent<Animator>().SetTrigger("button_in_trigger");
            header_line_transform.GetComponent<Animator>().SetTrigger("button_in_trigger");
            statas_transform.GetComponent<Animator>().SetTrigger("button_in_trigger");
        }

        if (GUI.Button(new Rect(((Screen.width) - 220), 120, 200, 70), "Scene_Home_out"))
        {
            button_menu_set_transform.GetComponent<Animator>().SetTrigger("button_out_trigger");
            button_bunner_set_transform.GetComponent<Animator>().SetTrigger("button_out_trigger");
            chara_icon_transform.GetComponent<Animator>().SetTrigger("button_out_trigger");
            header_line_transform.GetComponent<Animator>().SetTrigger("button_out_trigger");
            statas_transform.GetComponent<Animator>().SetTrigger("button_out_trigger");
        }
    }
}
