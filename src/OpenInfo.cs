/*
 * On mouse release, spawns the info window at InfoPlace under guiLayer unless the shared flag says
 * one is already open.
 */
using UnityEngine;

public class OpenInfo : MonoBehaviour
{
    public GameObject InfoWindow;
    public Transform InfoPlace;
    public Transform guiLayer;
    void OnMouseUp()
    {
        if (!GUI.InstanceGUI.ifInfoOpened) {
            Instantiate(InfoWindow, InfoPlace.position, InfoPlace.rotation, guiLayer);
            GUI.InstanceGUI.ifInfoOpened = true;
        }
    }
}
