/*
 * Draws an IMGUI window with a title, a message and a row of buttons, laid out in a fixed 568 by
 * 433 design space that is scaled to the screen height and centred horizontally. Callers set the
 * title, message, buttons and callback target after adding the component. A click sends the
 * button's index, as a string, to the named object's method and then destroys this object.
 */
using System.Collections.Generic;
using UnityEngine;


public class mbAlertView : MonoBehaviour
{
    private const int LAYOUT_WIDTH = 568;
    private const int LAYOUT_HEIGHT = 433;
    private const int WINDOW_WIDTH = 454;

    Matrix4x4 m_guiMatrix;
    GUISkin m_guiSkin;

    Rect m_rect;
    string m_title;
    string m_message;
    string m_objectForButtonCB;
    string m_methodForButtonCB;
    List<string> m_buttons;

    // Use this for initialization
    void Awake()
    {
        m_buttons = new List<string>();

        // x = (568 - 454) / 2 = 57 centres the window in the design width, and the height of 10 is
        // only a starting value because GUILayout.Window sizes itself to its content.
        int x = (LAYOUT_WIDTH - WINDOW_WIDTH) / 2;
        int y = 166;
        m_rect = new Rect(x, y, WINDOW_WIDTH, 10);

        calcGuiMatrix();
    }

    void OnGUI()
    {
        GUI.matrix = m_guiMatrix;

        GUI.depth = -200;
        GUILayoutOption option = GUILayout.ExpandHeight(true);
        GUILayout.Window(0, m_rect, Window, m_title,option);
    }

    void Window(int id)
    {
        GUILayout.BeginVertical();

        GUILayout.Label(m_message);
        GUILayout.BeginHorizontal();

        for (int i = 0; i < m_buttons.Count; ++i)
        {
            if (GUILayout.Button(m_buttons[i]))
            {
                callback(i);
                Destroy(this.gameObject);
            }
        }
        GUILayout.EndHorizontal();

        GUILayout.EndVertical();
    }

    // 外から呼ばれるメソッド
    public void AddButton(string text)
    {
        m_buttons.Add(text);
    }

    public void ClearButton()
    {
        m_buttons.Clear();
    }

    public void SetCallback(string objectName, string methodName)
    {
        m_objectForButtonCB = objectName;
        m_methodForButtonCB = methodName;
    }

    void callback(int idx)
    {
        // If no active object has that name, the click still closes the window without notifying
        // anyone.
        GameObject obj = GameObject.Find(m_objectForButtonCB);
        if (obj != null)
        {
            obj.SendMessage(m_methodForButtonCB, idx.ToString());
        }
    }

    void calcGuiMatrix()
    {
        // For example, a 1920 by 866 screen gives a scale of 2, so the layout is 1136 wide, the
        // margin is 784 and the GUI shifts right by 392. This is computed once in Awake, so later
        // resolution changes are not picked up.
        float scale = Screen.height / (float)LAYOUT_HEIGHT;

        float margin = Screen.width - (LAYOUT_WIDTH * scale);

        Vector3 pos = new Vector3(margin / 2, 0, 0);
        Quaternion q = Quaternion.identity;
        Vector3 s = new Vector3(scale, scale, 1f);

        m_guiMatrix = Matrix4x4.TRS(pos, q, s);
    }

    public string title
    {
        get { return m_title; }
        set { m_title = value; }
    }

    public string message
    {
        get { return m_message; }
        set { m_message = value; }
    }
}
