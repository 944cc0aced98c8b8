/*
 * Stores the latest velocity from Move and applies it each FixedUpdate with MovePosition, turning
 * the body to face the direction of travel.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class PlayerMotor : MonoBehaviour {

    private Rigidbody rigidbody;
    
    private Vector3 velocity = Vector3.zero;
    private Quaternion defaultRotation;

    // Use this for initialization
    void Start() {
        rigidbody = GetComponent<Rigidbody>();
        defaultRotation = rigidbody.rotation;
    }

    public void Move(Vector3 velocity) {
        this.velocity = velocity; 
    }
	
	void FixedUpdate()
	{ 
		PerformMovment();
			
    }
	
	void PerformMovment()
	{
       if (velocity != Vector3.zero) {
			// Each physics step moves by velocity × fixedDeltaTime; for example, (5,0,0) at 0.02 s
			// moves 0.1 units. The zero check leaves an idle player facing its last direction.
			rigidbody.MovePosition(rigidbody.position+velocity*Time.fixedDeltaTime);
            rigidbody.rotation = Quaternion.LookRotation(velocity, Vector3.up);
        }
	}
}
