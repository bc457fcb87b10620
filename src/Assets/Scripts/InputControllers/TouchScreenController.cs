/*
 * Touch version of IInputController. It tracks only the first finger for press, release and
 * position, and it turns a two-finger pinch into a zoom value.
 */
using UnityEngine;

namespace InputControllers
{
    public class TouchScreenController : IInputController
    {
        /// <summary>
        /// This remembers the held state across frames with no touches, so GetMainKey keeps its
        /// last answer until an Ended phase arrives.
        /// </summary>
        private bool _isTouching;
        private readonly float _zoomCorrectionFactor = 0.01f;

        public bool GetMainKey()
        {
            if (Input.touchCount == 0)
            {
                return _isTouching;
            }

            var touch = Input.GetTouch(0);

            if (touch.phase == TouchPhase.Began)
            {
                _isTouching = true;
            }

            if (touch.phase == TouchPhase.Ended)
            {
                _isTouching = false;
            }

            return _isTouching;
        }

        public bool GetMainKeyDown()
        {
            // The touchCount check comes first, so GetTouch(0) is never called with no fingers
            // down.
            return Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began;
        }

        public bool GetMainKeyUp()
        {
            return Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended;
        }

        public Vector3 GetPosition()
        {
            // There is no touchCount guard here, so callers must ensure at least one touch exists.
            var touch = Input.GetTouch(0);
            return new Vector3(touch.position.x, touch.position.y, 0);
        }

        public float GetZoom()
        {
            if (Input.touchCount == 2)
            {
                var touch1 = Input.GetTouch(0);
                var touch2 = Input.GetTouch(1);

                // Each finger's position is rebuilt from the previous frame by subtracting this
                // frame's movement.
                var previousPositionTouch1 = touch1.position - touch1.deltaPosition;
                var previousPositionTouch2 = touch2.position - touch2.deltaPosition;

                var currentMagnitude = (touch1.position - touch2.position).magnitude;
                var previousMagnitude = (previousPositionTouch1 - previousPositionTouch2).magnitude;

                // Pinching in gives a positive value and spreading gives a negative one. For
                // example, if the fingers go from 300 to 200 pixels apart, (300 - 200) * 0.01 = 1.
                return (previousMagnitude - currentMagnitude) * _zoomCorrectionFactor;
            }

            // The result is zero unless exactly two fingers are down.
            return 0;
        }
    }
}
