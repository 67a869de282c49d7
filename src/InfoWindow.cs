/*
 * Clicking the window clears the shared open flag and destroys the window.
 */
using UnityEngine;

public class InfoWindow : MonoBehaviour
{
    public void OnMouseDown()
    {                     
             GUI.InstanceGUI.ifInfoOpened = false;
             Destroy(this.gameObject);
    }
}
