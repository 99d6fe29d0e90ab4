/*
 * Hidden from Start until show stores a target and a message name. The close button sends that
 * message to the target and leaves hiding to hide().
 */
using UnityEngine;

public class WebViewMenu : UniqueComponent<WebViewMenu> {

    private GameObject Target { get; set; }
    private string Message { get; set; }

    void Start()
    {
        deactivate();
    }

    public void show(GameObject target, string message)
    {
        activate(true);
        Target = target;
        Message = message;
    }

    public void hide()
    {
        deactivate();
    }

    public void onClick_Close()
    {
        if (Target != null)
        {
            Target.SendMessage(Message);
        }
    }
}
