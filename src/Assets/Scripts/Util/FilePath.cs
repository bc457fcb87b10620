/*
 * Builds Resources paths for prefabs by adding the Prefabs folder prefix.
 */
namespace Util
{
    public sealed class FilePath
    {
        private static readonly string _prefabFolderPath = "Prefabs/";

        public static string GetPrefabPath(string filename)
        {
            return _prefabFolderPath + filename;
        }
    }
}
