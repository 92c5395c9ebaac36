/*
 * Destroys its own GameObject when the assigned quit button is clicked.
 */
using UnityEngine;

public class NoChoosePet : MonoBehaviour
{
    public UIEventListener BtnQuit;

    // Use this for initialization
    void Start()
    {

        BtnQuit.onClick = Quit;
    }
    void Quit(GameObject go)
    {
        Destroy(this.gameObject);
    }
}
