/*
 * Exposes a static instance, set in Awake, through which other scripts swap the active layer,
 * share whether an info window is open, and reload scene 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GUI : MonoBehaviour
{
    public GameObject currentlayer;
    public GameObject targetlayer;

    public bool ifInfoOpened;
    
    public static GUI InstanceGUI { get; set; }
    private void Awake()
    {
        InstanceGUI = this;
    }

    public void SwithLayer(GameObject targetlayer)
    {
        currentlayer.SetActive(false);
        targetlayer.SetActive(true);
        // Remembering the new layer lets the next switch hide it.
        currentlayer = targetlayer;
    }

    void Start()
    {
        ifInfoOpened = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    public void Fanhui()
    {
        SceneManager.LoadScene(0);
    }
    
    
}
