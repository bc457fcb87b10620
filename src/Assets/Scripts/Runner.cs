/*
 * Moves forward along its local up axis at Speed. It turns around when half a tile past any of the
 * map's bounds.
 */
using Tiles;
using UnityEngine;

public class Runner : MonoBehaviour
{
    private void Update()
    {
        transform.position += transform.up * Time.deltaTime * Speed;
        CheckBounds();
    }

    private void CheckBounds()
    {
        var pos = transform.position;
        var tileManager = Map.Instance;
        var tileWidthHalf = tileManager.TileSize.x / 2;
        var tileHeightHalf = tileManager.TileSize.y / 2;
        // Bounds are padded by half a tile on each side. For example, with a left bound of 0 and
        // tile width 1, the runner reverses once x drops below 0.5.
        if (pos.x - tileWidthHalf < tileManager.LeftBound ||
            pos.x + tileWidthHalf > tileManager.RightBound ||
            pos.y - tileHeightHalf < tileManager.LowerBound ||
            pos.y + tileHeightHalf > tileManager.UpperBound)
        {
            transform.rotation *= Quaternion.Euler(0, 0, 180);
        }
    }

    public float Speed = 1.0f;
}
