// Replacement for the missing EZCameraShake package's CameraShaker: shakes the camera it sits on,
// fading in and out, and brings it back to rest.
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;

        private Vector3 restPosition;
        private Quaternion restRotation;
        private float magnitude;
        private float roughness;
        private float fadeInTime;
        private float fadeOutTime;
        private float elapsed;
        private float seed;
        private CameraShakeState state = CameraShakeState.Inactive;

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>One shake: its strength rises over fadeInTime, then falls to nothing over fadeOutTime.</summary>
        public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            if (state == CameraShakeState.Inactive)
            {
                restPosition = transform.localPosition;
                restRotation = transform.localRotation;
            }
            this.magnitude = magnitude;
            this.roughness = roughness;
            this.fadeInTime = fadeInTime;
            this.fadeOutTime = fadeOutTime;
            elapsed = 0;
            seed = Random.Range(0f, 100f);
            state = CameraShakeState.FadingIn;
        }

        private void Update()
        {
            if (state == CameraShakeState.Inactive) return;
            elapsed += Time.deltaTime;
            float strength;
            if (elapsed < fadeInTime)
            {
                strength = elapsed / fadeInTime;
            }
            else
            {
                state = CameraShakeState.FadingOut;
                strength = 1 - (elapsed - fadeInTime) / fadeOutTime;
            }
            if (strength <= 0)
            {
                state = CameraShakeState.Inactive;
                transform.localPosition = restPosition;
                transform.localRotation = restRotation;
                return;
            }
            // Rougher shakes swing faster; the offset stays within magnitude / 10 on each axis.
            float t = seed + elapsed * roughness * 10;
            Vector3 wave = new Vector3(Mathf.Sin(t * 1.3f), Mathf.Sin(t * 1.7f + 1), Mathf.Sin(t * 2.1f + 2));
            transform.localPosition = restPosition + wave * (magnitude / 10 * strength);
            transform.localRotation = restRotation * Quaternion.Euler(wave * (magnitude * strength));
        }
    }
}
