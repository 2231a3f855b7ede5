/*
 * On a click event, calls the method named in Method on Target by SendMessage, then logs that
 * name.
 */
using UnityEngine;

public class SidePanelButton : MonoBehaviour {

    public GameObject Target;
    public string Method;

    void OnClick() // event - click
    {
        Target.SendMessage(Method);
        Debug.Log(Method);
    }
}
