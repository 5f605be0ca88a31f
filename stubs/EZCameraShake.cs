// Replacement of the EZCameraShake library, written from its callers in src/: a shaker on the main camera that
// sums its shake instances' offsets onto the camera's rest position each frame.
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;
        public Vector3 RestPosition;
        readonly List<CameraShakeInstance> instances = new List<CameraShakeInstance>();

        public List<CameraShakeInstance> ShakeInstances => instances;

        void Awake()
        {
            Instance = this;
            RestPosition = transform.position;
        }

        void Update()
        {
            var offset = Vector3.zero;
            for (var i = instances.Count - 1; i >= 0; i--)
            {
                var shake = instances[i];
                offset += shake.UpdateShake();
                if (shake.FadedOut && (shake.OneShot || shake.DeleteOnInactive)) instances.RemoveAt(i);
            }
            transform.position = RestPosition + offset;
        }

        /// <summary>Fades in, then at once out again, and is dropped when faded out.</summary>
        public CameraShakeInstance ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            var shake = new CameraShakeInstance(magnitude, roughness) { OneShot = true, fadeOutTime = fadeOutTime };
            shake.StartFadeIn(fadeInTime);
            instances.Add(shake);
            return shake;
        }

        /// <summary>Fades in and holds until faded out.</summary>
        public CameraShakeInstance StartShake(float magnitude, float roughness, float fadeInTime)
        {
            var shake = new CameraShakeInstance(magnitude, roughness);
            shake.StartFadeIn(fadeInTime);
            instances.Add(shake);
            return shake;
        }
    }

    public class CameraShakeInstance
    {
        readonly float magnitude, roughness;
        float fade, fadeInTime, tick;
        internal float fadeOutTime;
        bool sustain;
        internal bool OneShot, FadedOut;
        public float ScaleMagnitude = 1;
        public bool DeleteOnInactive;

        internal CameraShakeInstance(float magnitude, float roughness)
        {
            this.magnitude = magnitude;
            this.roughness = roughness;
        }

        public void StartFadeIn(float time)
        {
            sustain = true;
            FadedOut = false;
            fadeInTime = time;
        }

        /// <summary>A time of 0 silences the shake at once; it counts as faded out only after a fade that took time.</summary>
        public void StartFadeOut(float time)
        {
            sustain = false;
            fadeOutTime = time;
            if (time <= 0) fade = 0;
        }

        internal Vector3 UpdateShake()
        {
            var dt = Time.deltaTime;
            if (sustain)
            {
                fade = fadeInTime > 0 ? Mathf.Clamp01(fade + dt / fadeInTime) : 1;
                if (OneShot && fade >= 1)
                {
                    sustain = false;
                    FadedOut = fadeOutTime <= 0;
                }
            }
            else if (fade > 0)
            {
                fade = fadeOutTime > 0 ? Mathf.Clamp01(fade - dt / fadeOutTime) : 0;
                FadedOut = fade <= 0;
            }
            tick += dt * roughness;
            var amount = magnitude * ScaleMagnitude * fade;
            return new Vector3(Mathf.Sin(tick), Mathf.Sin(tick * 1.3f + 1), Mathf.Sin(tick * 0.7f + 2)) * amount;
        }
    }
}
