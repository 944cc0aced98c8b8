/*
 * Turns the mudguard with the steering: each frame its local rotation is the Start rotation
 * followed by a yaw of CurrentSteerAngle degrees.
 */
using UnityEngine;
namespace UnityStandardAssets.Vehicles.Car
{ 
	public class Mudguard : MonoBehaviour 
	{
        public CarController carController;
		
		
	    private Quaternion m_OriginalRotation;
	
	
	    private void Start()
	    {
	        m_OriginalRotation = transform.localRotation;
	    }
	
	
	    private void Update()
	    {
	        transform.localRotation = m_OriginalRotation*Quaternion.Euler(0, carController.CurrentSteerAngle, 0);
	    }
    }
}
