/*
 * Places the camera at the centre of the map's bounds when the scene starts.
 */
using InputControllers;
using Tiles;
using UnityEngine;
using Util;

public class CameraController : MonoBehaviour
{
    public Camera MainCamera;
    public float MaxZoom = 50.0f;
    public float MinZoom = 1.0f;
    public float MovementSpeed = 1.0f;
    public Map Map;
    private Vector3 _inputPreviousPoint;

    public float ZoomSpeed = 100.0f;

    private void Start()
    {
        // The camera is moved to the midpoint of the map's left/right and lower/upper bounds. Its
        // current z is kept so the camera stays at the same depth.
        MainCamera.transform.position = new Vector3(
            (Map.LeftBound + Map.RightBound) / 2,
            (Map.LowerBound + Map.UpperBound) / 2,
            MainCamera.transform.position.z);
    }
}
