/*
 * Abstracts the main input key's state, the pointer position and the zoom amount.
 */
using UnityEngine;

namespace InputControllers
{
    public interface IInputController
    {
        bool GetMainKey();
        bool GetMainKeyDown();
        bool GetMainKeyUp();
        Vector3 GetPosition();
        float GetZoom();
    }
}
