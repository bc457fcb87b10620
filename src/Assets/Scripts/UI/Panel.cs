/*
 * Hides this panel when the main key is pressed at a screen point outside the panel's rectangle,
 * so a click elsewhere dismisses it.
 */
using InputControllers;
using UnityEngine;

namespace UI
{
    public class Panel : MonoBehaviour
    {
        // Update is called once per frame
        private void Update()
        {
            if (InputController.GetMainKeyDown() &&
                !RectTransformUtility.RectangleContainsScreenPoint(GetComponent<RectTransform>(), InputController.GetPosition(), Camera.main))
            {
                gameObject.SetActive(false);
            }
        }
    }
}
