using UnityEngine;

/// <summary>
/// Holds no logic.
/// </summary>
public class LavaScipt : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
        //Read LavaHandler.cs
	}
}
