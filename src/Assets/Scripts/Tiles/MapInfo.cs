/*
 * Parses a level text resource into grid dimensions, each tile's type and buildings, and pairs of
 * portal tiles. It then loads the id-to-prefab-name tables for buildings and tiles. Each grid line
 * holds space-separated hex tokens, one per tile, read row by row. A token whose value is zero
 * ends the grid, and the line after it holds the portal links.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Tiles
{
    public class MapInfo
    {
        /// <summary>
        /// Kept in file order, which is row-major, so Map indexes it by grid id.
        /// </summary>
        private readonly List<TileInfo> _tiles = new List<TileInfo>();
        public int GridHeight;
        public int GridWidth;

        public MapInfo(string level)
        {
            LoadMapInfoFromFile(level);
            BuildingPrefabNames = LoadObjectMappings("tileObjects");
            TilePrefabNames = LoadObjectMappings("tiles");
        }

        public List<TileInfo> Tiles { get { return _tiles; } }
        public Dictionary<int, string> BuildingPrefabNames { get; private set; }
        public Dictionary<int, string> TilePrefabNames { get; private set; }
        public Dictionary<int, int> PortalLinks { get; private set; }

        private void LoadMapInfoFromFile(string level)
        {
            var file = Resources.Load(level) as TextAsset;
            var width = 0;
            var height = 0;

            //Read from text asset
            using (var sr = new StreamReader(new MemoryStream(file.bytes)))
            {
                string line;
                // height counts the lines fully read, while width counts the tokens across all of
                // them.
                while ((line = sr.ReadLine()) != null)
                {
                    var data = line.Split(' '); //example line: 3602
                    foreach (var s in data)
                    {
                        //the portal links
                        if (Convert.ToInt32(s, 16) == 0)
                        {
                            // For example, 3 rows of 4 tokens give width 12 and GridWidth 12 / 3 =
                            // 4. The zero token must start its own line, because height does not
                            // count the line it sits on. If no zero token appears, both sizes stay
                            // 0 and PortalLinks stays null.
                            PortalLinks = ParsePortalData(sr.ReadLine());
                            GridWidth = width/height;
                            GridHeight = height;
                            return;
                        }
                        //the tile data: builidng->tile
                        var binary = Convert.ToInt32(s, 16); //hexadecimal to int
                        // The bits above the low byte give the tile type, and the low byte holds
                        // up to two building nibbles. For example, 0x3602 gives tile type 0x36 =
                        // 54 and buildings [2].
                        var tileType = binary >> 8;
                        var buildings = GetBuildingsFromBinary(binary & 0xff);
                        _tiles.Add(new TileInfo(tileType, buildings));
                        width++;
                    }
                    height++;
                }
            }
        }

        /// <summary>
        /// Each comma-separated hex token packs two tile ids, one above the low byte and one in it,
        /// and the link is stored in both directions. For example, 0x0510 links tiles 5 and 16. A
        /// tile listed in two pairs, or paired with itself, makes Dictionary.Add throw.
        /// </summary>
        private Dictionary<int, int> ParsePortalData(string portalRow)
        {
            var portalLinks = new Dictionary<int, int>();
            var portals = portalRow.Split(',');
            foreach (var portal in portals)
            {
                var link = Convert.ToInt32(portal, 16);
                var firstTileId = link >> 8;
                var secondTileId = link & 0xff;
                portalLinks.Add(firstTileId, secondTileId);
                portalLinks.Add(secondTileId, firstTileId);
            }
            return portalLinks;
        }

        /// <summary>
        /// Each line is a decimal key, a comma, then a prefab name, and text after any second comma
        /// is ignored. A repeated key makes Add throw.
        /// </summary>
        private Dictionary<int, string> LoadObjectMappings(string filePath)
        {
            var dict = new Dictionary<int, string>();
            var file = Resources.Load<TextAsset>(filePath);
            using (var sr = new StreamReader(new MemoryStream(file.bytes)))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    var keyValuePair = line.Split(',');
                    var key = int.Parse(keyValuePair[0]);
                    var value = keyValuePair[1];
                    dict.Add(key, value);
                }
            }
            return dict;
        }

        /// <summary>
        /// Reads all 32 bits in 4-bit groups, lowest group first, keeping the non-zero ones. For
        /// example, 0x31 gives [1, 3], and a zero nibble means an empty slot.
        /// </summary>
        private static IEnumerable<int> GetBuildingsFromBinary(int binary)
        {
            const int fourBits = 0xf;
            const int loopLimit = sizeof (int)*8;
            var listOfBuildings = new List<int>();
            for (var i = 0; i < loopLimit; i += 4)
            {
                var buildingType = (binary >> i) & fourBits;
                if (buildingType > 0)
                    listOfBuildings.Add(buildingType);
            }
            return listOfBuildings;
        }
    }
}
