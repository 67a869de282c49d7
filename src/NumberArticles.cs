/*
 * At start, collects every object tagged Articles and logs how many the scene holds.
 */
using UnityEngine;

public class NumberArticles : MonoBehaviour
{

    public GameObject[] MassOfArticles;
    void Start()
    {
        MassOfArticles = GameObject.FindGameObjectsWithTag("Articles");
        Debug.Log("This Map contains "+MassOfArticles.Length+" Articles");
    }

    void Update()
    {
        
    }
}
