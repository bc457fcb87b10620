/*
 * Mouse version of IInputController: the left button is the main key, the cursor is the position
 * and the scroll wheel gives zoom.
 */
using UnityEngine;

namespace InputControllers
{
    public class MouseController : IInputController
    {
        /// <summary>
        /// Unity numbers mouse buttons from 0, and 0 is the left button.
        /// </summary>
        private const int ButtonLeft = 0;

        public bool GetMainKey()
        {
            return Input.GetMouseButton(ButtonLeft);
        }

        public bool GetMainKeyDown()
        {
            return Input.GetMouseButtonDown(ButtonLeft);
        }

        public bool GetMainKeyUp()
        {
            return Input.GetMouseButtonUp(ButtonLeft);
        }

        public Vector3 GetPosition()
        {
            return Input.mousePosition;
        }

        public float GetZoom()
        {
            // This is positive when scrolling up and negative when scrolling down.
            return Input.GetAxis("Mouse ScrollWheel");
        }
    }
}
