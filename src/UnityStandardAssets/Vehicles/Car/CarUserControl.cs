using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
namespace UnityStandardAssets.Vehicles.Car
{
    [RequireComponent(typeof (CarController))]
    public class CarUserControl : MonoBehaviour
    {
        private CarController m_Car; // the car controller we want to use
        private void Awake()
        {
            // get the car controller
            m_Car = GetComponent<CarController>();
        }
        /// <summary>
        /// Input is read in FixedUpdate so each value lines up with the physics step that uses it.
        /// </summary>
        private void FixedUpdate()
        {
            // pass the input to the car!
            float h = CrossPlatformInputManager.GetAxis("Horizontal");
            float v = CrossPlatformInputManager.GetAxis("Vertical");
            float jump = CrossPlatformInputManager.GetAxis("Jump");
            // The vertical axis is passed twice, as throttle and as foot brake, and the jump axis
            // goes in as the fourth argument.
            m_Car.Move(h, v, v, jump);
        }
    }
}
