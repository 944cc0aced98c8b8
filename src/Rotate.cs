using UnityEngine;


//This class makes an object rotate. It does this by exposing a field which can be edited by the inspector.
//This script is placed on an object and the axis of rotation can be freely chosen by using the inspector.
public class Rotate : MonoBehaviour
{
    //The enum is used for the drop down menu.
    public enum Axis { Pitch, Yaw, Roll };


    //This holds the axis of choice. 
    public Axis rotationAxis;
    //The rotation speed in degrees per second.
    public float degreesPerSecond = 60.0f;
    //This holds the direction
    private Vector3 direction;

    //The name says it.
    void Start()
    {
        //Check which axis was chosen and give it the appropriate value.
        //Vector3.right -> (1,0,0)
        //Vector3.up -> (0,1,0)
        //Vector3.forward -> (0,0,1)
        switch (rotationAxis)
        {
            case Axis.Pitch:
                direction = Vector3.right;
                break;

            case Axis.Yaw:
                direction = Vector3.up;
                break;

            case Axis.Roll:
                direction = Vector3.forward;
                break;
        }
    }

    //The name says it.
    void Update()
    {
        //Rotate object along one axis over time with a multiplier.
        transform.Rotate(direction, degreesPerSecond * Time.deltaTime);
    }
}
