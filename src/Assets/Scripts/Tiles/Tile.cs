/*
 * Grid cell holding its row-major id and neighbour links, both filled in by Map. Position caches
 * the start position.
 */
using UnityEngine;

namespace Tiles
{
    public class Tile : MonoBehaviour
    {
        //link references to other tiles
        public Tile Down;
        public int Id;
        public Tile Left;
        public Tile Right;
        public Tile Up;

        public TileType Type { get; set; }
        public Vector3 Position { get; private set; }

        private void Start()
        {
            Position = transform.position;
        }
    }
}
