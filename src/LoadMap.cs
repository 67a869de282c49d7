/*
 * Menu button handlers: toggling a submenu and the first menu together, loading a scene by name,
 * and quitting the application.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class LoadMap : MonoBehaviour
{
    public GameObject currentmenu;
    public GameObject firstmenu;

    public void SetMenu(GameObject currentmenu)
    {
        currentmenu.SetActive(!currentmenu.activeSelf);
        firstmenu.SetActive(!firstmenu.activeSelf);
    }


    public void LoadMapScene(string destinationMap)
    {
        SceneManager.LoadScene(destinationMap);
    }

    public void ExitMap()
    {
        Application.Quit();
    }
}
