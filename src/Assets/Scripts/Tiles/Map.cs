/*
 * Builds the tile grid from a MapInfo. Awake loads the map and divides the main camera's
 * orthographic view by the grid dimensions, so the whole grid fills the view. Start publishes the
 * static Instance, then creates one tile prefab per cell, row by row with y growing upward. Each
 * tile is scaled to the tile size, gets its building prefabs placed on it, and is stored under its
 * row-major index. Once every cell is drawn, each tile is linked to its four neighbours. Instance
 * is set before drawing because Scaler reads the tile size through it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Util;

namespace Tiles
{
    public class Map : MonoBehaviour
    {
        /// <summary>
        /// Set in Start and read by Portal and Scaler, so they work only after this map's Start has
        /// run.
        /// </summary>
        public static Map Instance;
        /// <summary>
        /// Keyed by the row-major index y * GridWidth + x. Only instantiated tiles that have a Tile
        /// component are stored.
        /// </summary>
        private readonly Dictionary<int, Tile> _tiles = new Dictionary<int, Tile>();

        private float _cameraHeight;
        private float _cameraWidth;
        private MapInfo _mapInfo;
        private float _tileHeight;
        private float _tileWidth;
        public Vector2 GridSize { get { return new Vector2(_mapInfo.GridWidth, _mapInfo.GridHeight); } }
        public Vector2 TileSize { get { return new Vector2(_tileWidth, _tileHeight); } }
        public Dictionary<int, Tile> Tiles { get { return _tiles; } }
        public Dictionary<int, int> PortalLink { get { return _mapInfo.PortalLinks; } }
        /// <summary>
        /// The bounds treat each tile position as the tile's centre, so the grid's edges lie half a
        /// tile beyond the first and last positions.
        /// </summary>
        public float LeftBound { get { return -0.5f * _tileWidth; } }
        /// <summary>
        /// For example, with 10 columns 2 units wide, LeftBound is -1 and RightBound is 20 - 1 =
        /// 19, the right edge of the tile centred at 18.
        /// </summary>
        public float RightBound { get { return _mapInfo.GridWidth * _tileWidth - Math.Abs(LeftBound); } }
        public float UpperBound { get { return _mapInfo.GridHeight * _tileHeight - Math.Abs(LowerBound); } }
        public float LowerBound { get { return -0.5f * _tileHeight; } }

        private void DrawGrid()
        {
            var tileIndex = 0;
            for (var y = 0; y < _mapInfo.GridHeight; y++)
            {
                for (var x = 0; x < _mapInfo.GridWidth; x++)
                {
                    //instantiate tiles
                    var prefab =
                        Resources.Load(FilePath.GetPrefabPath(_mapInfo.TilePrefabNames[_mapInfo.Tiles[tileIndex].Id]));
                    var position = new Vector3(x*_tileWidth, y*_tileHeight, 0);
                    var instantiatedTile = Instantiate(prefab, position, Quaternion.identity) as GameObject;
                    // The `as` cast yields null when the loaded asset is not a GameObject. In that
                    // case the exception names the prefab.
                    if (instantiatedTile == null)
                        throw new Exception("Error while instanstiating prefab:" + prefab.name);

                    //save game objects to a dictionary indexed by id
                    Tile tile;
                    // A tile without a Tile component is not registered, so its neighbours see a
                    // null link in that direction.
                    if (instantiatedTile.TryGetComponent(out tile))
                    {
                        tile.Id = tileIndex;
                        _tiles.Add(tile.Id, tile);
                    }

                    //scale
                    SpriteRenderer spriteRenderer;
                    if (instantiatedTile.TryGetComponent(out spriteRenderer))
                    {
                        var spriteSize = spriteRenderer.sprite.bounds.size;
                        var scale = instantiatedTile.transform.localScale;
                        instantiatedTile.transform.localScale = Scaler.ScaleToTileSize(spriteSize, scale);
                    }

                    //draw buildings
                    DrawBuildings(_mapInfo.Tiles[tileIndex].Buildings, position, tileIndex);

                    tileIndex++;
                }
            }

            //link game objects
            LinkTiles();
        }

        /// <summary>
        /// Places one prefab per building type at the tile's position, offset by -1 in z. Sprites
        /// are scaled with the fixed-ratio scaler, which keeps their aspect ratio and fits them
        /// inside the tile.
        /// </summary>
        private void DrawBuildings(IEnumerable<int> buildings, Vector3 position, int tileIndex)
        {
            foreach (var buildingType in buildings)
            {
                var prefab =
                    Resources.Load(FilePath.GetPrefabPath(_mapInfo.BuildingPrefabNames[buildingType]));
                var buildingPositionOffset = new Vector3(0, 0, -1);
                var instantiatedBuilding = Instantiate(prefab, position + buildingPositionOffset, Quaternion.identity) as GameObject;
                // Unlike a tile, a building that does not instantiate as a GameObject is skipped
                // without error.
                if (instantiatedBuilding == null)
                    continue;

                if (instantiatedBuilding.HasComponent<SpriteRenderer>())
                {
                    var spriteRenderer = instantiatedBuilding.GetComponent<SpriteRenderer>();
                    var spriteSize = spriteRenderer.sprite.bounds.size;
                    var scale = instantiatedBuilding.transform.localScale;
                    instantiatedBuilding.transform.localScale = Scaler.ScaleToTileSizeFixedRatio(spriteSize, scale);
                }
            }
        }

        /// <summary>
        /// Ids are row-major, so horizontal neighbours are id ± 1 and vertical ones are id ±
        /// GridWidth. With GridWidth 5, tile 4 ends a row because (4+1) % 5 == 0, so its Right is
        /// null rather than tile 5. Tile 5 starts a row, so its Left is null. Down of tile 2 looks
        /// up -3, which is absent and gives null.
        /// </summary>
        private void LinkTiles()
        {
            foreach (var tile in Tiles.Values)
            {
                tile.Right = (tile.Id + 1) % _mapInfo.GridWidth == 0 ? null : Tiles.TryGetOrNull(tile.Id + 1);
                tile.Down = Tiles.TryGetOrNull(tile.Id - _mapInfo.GridWidth);
                tile.Left = tile.Id % _mapInfo.GridWidth == 0 ? null : Tiles.TryGetOrNull(tile.Id - 1);
                tile.Up = Tiles.TryGetOrNull(tile.Id + _mapInfo.GridWidth);
            }
        }

        /// <summary>
        /// The view height is twice orthographicSize, and the width is the height times the aspect.
        /// For example, size 5 and aspect 1.6 give a 16 x 10 view, so a 16 x 10 grid gets 1 x 1
        /// tiles.
        /// </summary>
        private void Awake()
        {
            _mapInfo = new MapInfo("map1");
            _cameraHeight = Camera.main.orthographicSize*2;
            _cameraWidth = _cameraHeight*Camera.main.aspect;
            _tileWidth = _cameraWidth/_mapInfo.GridWidth;
            _tileHeight = _cameraHeight/_mapInfo.GridHeight;
        }

        // Use this for initialization
        private void Start()
        {
            Instance = this;
            DrawGrid();
        }
    }
}
