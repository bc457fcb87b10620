/*
 * Turnable junction for Runner objects. It remembers the runner inside its trigger. Once that
 * runner comes within 0.1 of its centre, it snaps the runner there and points it along the
 * junction's rotation, turned a further 90 degrees clockwise.
 */
using Util;
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class Redirecter : MonoBehaviour
{
    /// <summary>
    /// Only one runner is tracked at a time. A second one entering replaces the first.
    /// </summary>
    private Runner _runner;
    private float _timer;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.TryGetComponent(out Runner runner))
        {
            _runner = runner;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.TryGetComponent(out Runner runner))
        {
            _runner = null;
        }
    }

    public void Turn()
    {
        // Each tap turns the junction 90 degrees clockwise about z.
        transform.Rotate(0, 0, -90);
    }

    private void Update()
    {
        if (_runner)
        {
            var distance = transform.Distance2D(_runner.transform);
            // The 0.1-second timer stops the runner from being snapped and turned again on the
            // following frames while it is still near the centre.
            if (distance < 0.1f && _timer > 0.1f)
            {
                _runner.transform.position = new Vector3(
                    transform.position.x,
                    transform.position.y,
                    _runner.transform.position.z);
                // The runner's new heading is the redirecter's rotation plus a further quarter
                // turn clockwise.
                _runner.transform.rotation = transform.rotation * Quaternion.Euler(0, 0, -90);
                _timer = 0;
            }

            _timer += Time.deltaTime;
        }
    }
}
