/*
 * Static facade over one input source, here touch. It also records where a press started and ended
 * so callers can tell a drag from a tap.
 */
using UnityEngine;

namespace InputControllers
{
    public static class InputController
    {
        /// <summary>
        /// This is the single backend for all static calls. Using MouseController instead would
        /// only mean constructing that type here.
        /// </summary>
        private static readonly IInputController _inputController = new TouchScreenController();
        /// <summary>
        /// This is measured in screen pixels, since positions come from touch or mouse screen
        /// coordinates.
        /// </summary>
        private static readonly float _dragTreshold = 2f;
        private static Vector3 _initialPosition;
        private static Vector3 _endPosition;

        public static bool WasDragging()
        {
            // This is only meaningful after GetMainKeyDown and GetMainKeyUp have both returned
            // true. For example, a press at (100,100) released at (101,101) is about 1.41 apart,
            // which counts as a tap.
            return Vector3.Distance(_initialPosition, _endPosition) > _dragTreshold;
        }

        public static bool GetMainKey()
        {
            return _inputController.GetMainKey();
        }

        public static bool GetMainKeyDown()
        {
            if (!_inputController.GetMainKeyDown())
            {
                return false;
            }

            // Both ends are reset on press, so a press that is not yet released reports no drag.
            _initialPosition = _endPosition = _inputController.GetPosition();
            return true;
        }

        public static bool GetMainKeyUp()
        {
            if (!_inputController.GetMainKeyUp())
            {
                return false;
            }

            _endPosition = _inputController.GetPosition();
            return true;
        }

        public static Vector3 GetPosition()
        {
            return _inputController.GetPosition();
        }

        public static float GetZoom()
        {
            return _inputController.GetZoom();
        }
    }
}
