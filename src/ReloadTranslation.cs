/*
 * Component with empty Start and Update, so it does nothing at runtime.
 */
using UnityEngine;

public class ReloadTranslation : MonoBehaviour
{

    void Start()
    {
        
    }

    void Update()
    {
        
    }


}
