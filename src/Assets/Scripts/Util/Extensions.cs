using System.Collections.Generic;
using UnityEngine;

namespace Util
{
    public static class Extensions
    {
        /// <summary>
        /// Get a component from the gameObject and check if not null
        /// </summary>
        public static bool HasComponent<T>(this GameObject gameObj)
        {
            // T is unconstrained, so this compares the reference, and UnityEngine.Object's ==
            // overload takes no part.
            return gameObj.GetComponent<T>() != null;
        }

        public static bool TryGetComponent<T>(this GameObject gameObj, out T component)
        {
            component = gameObj.GetComponent<T>();
            return component != null;
        }

        /// <summary>
        /// Get a value from key, if not exist return null
        /// </summary>
        public static T TryGetOrNull<U, T>(this Dictionary<U, T> dict, U key)
        {
            // default(T) is null only for reference types; for a value type, a missing key gives
            // its zero.
            return dict.ContainsKey(key) ? dict[key] : default(T);
        }

        /// <summary>
        /// Calculates the distance between two positions squared
        /// </summary>
        public static float DistanceSqr(this Transform a, Transform b)
        {
            return (a.position - b.position).sqrMagnitude;
        }

        public static float Distance2D(this Transform a, Transform b)
        {
            var x = a.position.x - b.position.x;
            var y = a.position.y - b.position.y;
            return Mathf.Sqrt(x * x + y * y);
        }

        public static void LookAt2D(this Transform transform, Vector3 target)
        {
            const int angleOffset = -90;//since the enemy sprite has to be rotated w.r.t 2dPlane
            var direction = target - transform.position;
            // Atan2 measures from +x, and the -90 turns the transform's up toward the target: a
            // target straight to the right gives -90° about z.
            var angle = Mathf.Atan2(direction.y, direction.x)*Mathf.Rad2Deg + angleOffset;
            transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward); //For 3rd axis use forward Vector3
        }
    }
}
