// Replacement for the missing Standard Assets CarController: steers and drives its Rigidbody.
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    [RequireComponent(typeof(Rigidbody))]
    public class CarController : MonoBehaviour
    {
        [SerializeField] private float m_MaximumSteerAngle = 25;
        [SerializeField] private float m_Acceleration = 10;
        [SerializeField] private float m_BrakeDeceleration = 20;
        [SerializeField] private float m_TopSpeed = 50;

        private Rigidbody m_Rigidbody;
        private float m_Speed;

        public float CurrentSteerAngle { get; private set; }

        private void Start()
        {
            m_Rigidbody = GetComponent<Rigidbody>();
        }

        /// <summary>
        /// Each input is clamped: steering -1..1, accel 0..1, footbrake as -1..0 (pulled back: brake,
        /// then reverse), handbrake 0..1 stops the car. Called once per physics step.
        /// </summary>
        public void Move(float steering, float accel, float footbrake, float handbrake)
        {
            steering = Mathf.Clamp(steering, -1, 1);
            accel = Mathf.Clamp(accel, 0, 1);
            footbrake = -Mathf.Clamp(footbrake, -1, 0);
            handbrake = Mathf.Clamp(handbrake, 0, 1);
            float dt = Time.fixedDeltaTime;

            CurrentSteerAngle = steering * m_MaximumSteerAngle;
            m_Speed += accel * m_Acceleration * dt;
            m_Speed -= footbrake * (m_Speed > 0 ? m_BrakeDeceleration : m_Acceleration) * dt;
            m_Speed = Mathf.Clamp(m_Speed, -m_TopSpeed / 2, m_TopSpeed);
            if (handbrake > 0)
            {
                m_Speed = Mathf.Abs(m_Speed) <= m_BrakeDeceleration * handbrake * dt ? 0 : m_Speed - Mathf.Clamp(m_Speed, -1, 1) * m_BrakeDeceleration * handbrake * dt;
            }

            // Turns about y by the steer angle, faster the faster it goes, and backwards in reverse.
            m_Rigidbody.rotation = m_Rigidbody.rotation * Quaternion.Euler(0, CurrentSteerAngle * m_Speed / m_TopSpeed * 4 * dt, 0);
            m_Rigidbody.velocity = m_Rigidbody.transform.forward * m_Speed;
        }
    }
}
