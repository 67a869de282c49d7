using UnityEngine;
using UnityEngine.UI;

public class AltaiRepublic : MonoBehaviour
{
    public Text NameOfObject;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Runs only if this object has a collider. Overwrites the text of the shared label.
    /// </summary>
    private void OnMouseDown()
    {
        NameOfObject.text = "阿尔泰共和国";
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
