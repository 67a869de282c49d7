/*
 * Lets the user drag the object with the mouse: the click records the world-space offset between
 * object and cursor, and each drag frame moves the object to cursor plus offset, clamped to plus
 * or minus maxCameraX and maxCameraY.
 */
using UnityEngine;


public class MoveMap : MonoBehaviour
{
    float zed = 10f;
    [SerializeField]
    public float maxCameraX = 21f;

    [SerializeField]
    public float maxCameraY = 8f;
    
    
    public bool mozhno;
    private Vector3 startPosition;
    private Vector3 mousePosition;
    private Vector3 offset;
    private Vector3 mouseStart;

    private void OnMouseDown()
    {
        mousePosition = Input.mousePosition;

        // ScreenToWorldPoint needs a distance from the camera, and zed puts the point 10 units in
        // front of it.
        mousePosition.z = zed;

        mousePosition = Camera.main.ScreenToWorldPoint(mousePosition);
		
        startPosition = transform.position;

        offset = startPosition - mousePosition;
    }
    private void OnMouseDrag ()
    {
        Vector3 MouseLoc = Input.mousePosition;

        MouseLoc.z = zed;

        MouseLoc = Camera.main.ScreenToWorldPoint(MouseLoc);
        
        startPosition = MouseLoc + offset;
        
        // Example: with maxCameraX 21, an x of 25 becomes 21 and an x of -30 becomes -21.
        startPosition.x = (startPosition.x > maxCameraX) ? maxCameraX : startPosition.x;

        startPosition.x = (startPosition.x < -maxCameraX) ? -maxCameraX : startPosition.x;

        startPosition.y = (startPosition.y > maxCameraY) ? maxCameraY : startPosition.y;

        startPosition.y = (startPosition.y < -maxCameraY) ? -maxCameraY : startPosition.y;



        transform.position = startPosition;
        
        

    }

    private void Start()
    {
        
    }

    private void Update()
    {
        
    }
}
