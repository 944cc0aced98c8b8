using System;
using UnityEngine;
using Random = UnityEngine.Random;


namespace UnityStandardAssets.Vehicles.Car
{
    public class Suspension : MonoBehaviour
    {
        public GameObject wheel;           // movement of a wheel is copied to its attached mesh
        private Vector3 m_TargetOriginalPosition; // copied from target inside wheel, works out the moving position in the update event

        private Vector3 m_Origin;


        /// <summary>
        /// Both rest positions are taken once, so they must be right when the scene starts.
        /// </summary>
        private void Start()
        {
            m_TargetOriginalPosition = wheel.transform.localPosition;
            m_Origin = transform.localPosition;
        }

        private void Update()
        {
            // This part moves by the wheel's offset from its own start. If the wheel drops 0.1 on
            // y, this moves down 0.1 too.
            transform.localPosition = m_Origin + (wheel.transform.localPosition - m_TargetOriginalPosition);
        }

    }
}
