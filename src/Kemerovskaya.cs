using UnityEngine;
using UnityEngine.UI;

public class Kemerovskaya : MonoBehaviour
{
    public Text NameOfObject;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Needs a collider on this object. Writes the region name into the shared label.
    /// </summary>
    private void OnMouseDown()
    {
        NameOfObject.text = "科麦罗沃州";
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
