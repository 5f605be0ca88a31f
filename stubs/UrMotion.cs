// Replacement of the UrMotion tweening library, written from its one caller (Example): a motion reads and
// writes one value of an object, and a velocity moves that value each frame.
using System;
using System.Numerics;
using UnityEngine;

namespace UrMotion
{
    public class Motion<T>
    {
        internal GameObject target;
        internal Func<T> get;
        internal Action<T> set;
    }

    public static class MotionPSyntax
    {
        public static Motion<float> MotionX(this GameObject g) => new Motion<float>
        {
            target = g,
            get = () => g.transform.position.x,
            set = x => g.transform.position = new UnityEngine.Vector3(x, g.transform.position.y, g.transform.position.z)
        };
    }

    public static class VelocitySyntax
    {
        /// <summary>From this call on, the value changes by velocity units a second.</summary>
        public static Motion<T> Velocity<T, TVelocity>(this Motion<T> motion, TVelocity velocity)
            where T : INumber<T> where TVelocity : INumber<TVelocity>
        {
            motion.target.AddComponent<MotionRunner>().step =
                () => motion.set(motion.get() + T.CreateChecked(velocity) * T.CreateChecked(Time.deltaTime));
            return motion;
        }
    }

    class MotionRunner : MonoBehaviour
    {
        internal Action step;

        void Update() => step();
    }
}
