using UnityEngine;

namespace Brilemex {
    /// <summary>Allows conveniently controlling the directional light's orientation and intensity, among other methods.</summary>
    [RequireComponent(typeof(Light))]
    public sealed class DirectionalLightController : MonoBehaviour {
        Light _lightComponent;
        Quaternion _flatRotation;
        float _baseIntensity;

        /// <summary>Gets the light's current intensity.</summary>
        public float GetIntensity() => _lightComponent.intensity;

        /// <summary>Gets the current light's elevation (x axis) in degrees, mapped to be within 0-180.</summary>
        public float GetElevation() {
            var x = _lightComponent.transform.eulerAngles.x;
            // Euler x comes back in [0, 360). Values from 270 up map to 0-90 and 0-90 maps to
            // 90-180, e.g. x=300 gives 30, x=45 gives 135.
            var altitude = x >= 270f ? Remap(x, 270f, 360f, 0f, 90f) : Remap(x, 0f, 90f, 90f, 180f);
            return altitude;
        }

        /// <summary>Gets the current light's azimuth (y axis) in degrees, mapped to be within 0-360.</summary>
        public float GetAzimuth() => _lightComponent.transform.eulerAngles.y;

        /// <summary>Sets the light's rotation from a point in the unit square.</summary>
        /// <param name="delta">The y maps [0, 1] to an elevation of [-90, 90] degrees, the x maps [0, 1] to an azimuth of [0, 360] degrees.</param>
        public void SetDirectionFromPoint(Vector2 delta) {
            // Elevation spans -90 to 90 while azimuth is a plain scale, e.g. delta (0.25, 0.75)
            // gives euler (45, 90, 0).
            var altitude = Remap(delta.y, 0f, 1f, -90f, 90f);
            var azimuth = delta.x * 360;
            var euler = new Vector3(altitude, azimuth, 0);
            _lightComponent.transform.rotation = Quaternion.Euler(euler);
        }

        /// <summary>Sets the light's intensity.</summary>
        /// <param name="intensity">The value.</param>
        public void SetIntensity(float intensity) => _lightComponent.intensity = intensity;

        /// <summary>Sets the light's elevation, keeping its azimuth.</summary>
        /// <param name="altitude">The value, mapped from [0, 180] to [-90, 90] degrees.</param>
        public void SetElevation(float altitude) {
            // Skips the change while the light's object is inactive, leaving the rotation as it
            // was.
            if (!_lightComponent.gameObject.activeSelf) { return; }
            // Inverse of the mapping in GetElevation, e.g. altitude 135 gives 45 degrees.
            var r = Remap(altitude, 0f, 180f, -90f, 90f);
            // Roll is forced to 0; only elevation and current azimuth are kept.
            var euler = new Vector3(r, _lightComponent.transform.eulerAngles.y, 0);
            _lightComponent.transform.rotation = Quaternion.Euler(euler);
        }

        /// <summary>Sets the light's azimuth.</summary>
        /// <param name="azimuth">The value, mapped between 0-360.</param>
        public void SetAzimuth(float azimuth) {
            if (!_lightComponent.gameObject.activeSelf) { return; }

            // Keeps the raw Euler x, which lies in [0, 360), rather than the remapped elevation.
            var newEuler = new Vector3(_lightComponent.transform.eulerAngles.x, azimuth, 0);
            _lightComponent.transform.rotation = Quaternion.Euler(newEuler);
        }

        /// <summary>Reverts the light's rotation and intensity to their initial values.</summary>
        public void ResetToInitial() {
            // Restores the rotation and intensity captured in Awake.
            _lightComponent.transform.rotation = _flatRotation;
            _lightComponent.intensity = _baseIntensity;
        }

        void Awake() {
            _lightComponent = GetComponent<Light>();
            // Captured before anything can change the light, so ResetToInitial returns to the
            // scene's authored state.
            _flatRotation = _lightComponent.transform.rotation;
            _baseIntensity = _lightComponent.intensity;
        }

        /// <summary>
        /// Linear map with no clamping; fromMin equal to fromMax divides by zero.
        /// </summary>
        float Remap(float value, float fromMin, float fromMax, float toMin, float toMax) => toMin + (value - fromMin) * (toMax - toMin) / (fromMax - fromMin);
    }
}
