using UnityEngine;


//This script simply makes a game object look at the camera, making it a camera facing object.
public class LookAtScript : MonoBehaviour
{
    public Camera myCamera;

    // Use this for initialization
    void Start()
    {
        //If no camera is set, use the main camera
        if (myCamera == null)
        {
            myCamera = Camera.main;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Looks along the camera's back vector, not at the camera's position, so every billboard
        // stays parallel to the screen.
        transform.LookAt(transform.position + myCamera.transform.rotation * Vector3.back,
        myCamera.transform.rotation * Vector3.up);
    }
}
