// Stand-in for DOTween (DG.Tweening): DORotate turns a transform to its end value, evenly, a step each frame.
using System.Collections;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// The tween shortcut the scripts call.
    /// </summary>
    public static class TransformTweens
    {
        public static void DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Engine.Run(Rotate(target, endValue, duration), null);
        }

        private static IEnumerator Rotate(Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.eulerAngles;
            for (float time = 0; time < duration; time += Time.deltaTime)
            {
                float k = time / duration;
                target.eulerAngles = new Vector3(from.x + (endValue.x - from.x) * k, from.y + (endValue.y - from.y) * k, from.z + (endValue.z - from.z) * k);
                yield return null;
            }
            target.eulerAngles = endValue;
        }
    }
}
