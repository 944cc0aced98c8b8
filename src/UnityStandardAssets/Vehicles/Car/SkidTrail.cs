using System.Collections;
using UnityEngine;
namespace UnityStandardAssets.Vehicles.Car
{
    public class SkidTrail : MonoBehaviour
    {
        [SerializeField]
        private float m_PersistTime;  // The time the mark will stay on the track.
        private IEnumerator Start()
        {
            while (true)
            {
                yield return null;
                // The mark sits two levels under the car, and once that link is gone it is set to
                // be removed after m_PersistTime.
                if (transform.parent.parent == null)
                {
                    // destroy skidmarks after persist time, once car is destroyed.
                    Destroy(gameObject, m_PersistTime);
                }
            }
        }
    }
}
