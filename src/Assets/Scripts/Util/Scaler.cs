using UnityEngine;

namespace Util
{
    public static class Scaler
    {
        /// <summary>
        /// Read once at type initialization, so Map.Instance must exist by then; later TileSize
        /// changes are ignored.
        /// </summary>
        private static Vector2 _tileSize = Tiles.Map.Instance.TileSize;
        
        /// <summary>
        /// Use this if the tile is not preserving the width/height ratio. 
        /// </summary>
        public static Vector3 ScaleToTileSize(Vector2 spriteSize, Vector3 scale)
        {
            scale.x *= _tileSize.x/spriteSize.x;
            scale.y *= _tileSize.y/spriteSize.y;
            return scale;
        }

        /// <summary>
        /// Use this if the tile is preserving the width/height ratio
        /// </summary>
        public static Vector3 ScaleToTileSizeFixedRatio(Vector2 spriteSize, Vector3 scale)
        {
            // Fits the relatively wider dimension. A 2×1 sprite in a 1×1 tile scales by 0.5,
            // giving 1×0.5.
            if (spriteSize.x/spriteSize.y >= _tileSize.x/_tileSize.y)
            {
                scale *= _tileSize.x/spriteSize.x;
            }
            else
            {
                scale *= _tileSize.y/spriteSize.y;
            }
            return scale;
        }
    }
}
