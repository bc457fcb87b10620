/*
 * Static trigger that reverses any Runner entering it by rotating it 180 degrees about z.
 */
using Util;
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class Obstacle : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.TryGetComponent(out Runner runner))
        {
            runner.transform.rotation *= Quaternion.Euler(0, 0, 180);
        }
    }
}
