/*
 * Defines a message argument that can create a named empty GameObject, and a checkbox whose
 * isChecked flips on every click.
 */
using UnityEngine;

public class MessageArg {
    
    public GameObject gameObject;

    public MessageArg() { }

    public MessageArg(string objName) {

        gameObject = new GameObject();

        gameObject.name = objName;
    }
}

public class Raven_CheckBox : MonoBehaviour {

    public bool isChecked = false;
    public int index;

    void OnClick()
    {
        isChecked = !isChecked;
    }
}
