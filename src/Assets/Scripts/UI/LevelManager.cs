/*
 * Tracks the current and previous scene names in static fields, so the names survive scene loads.
 * Every scene change goes through them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UI
{
    public class LevelManager : MonoBehaviour
    {
        public static string lastScene;
        public static string currentScene;
        public static LevelManager Manager;
        private static readonly string GAME_OVER_SCENE = "game_over_menu";
        private static readonly string MAIN_MENU_SCENE = "main_menu";

        /// <summary>
        /// Swaps current and last before loading, so repeated calls alternate between two scenes.
        /// For example, after main then game_over_menu, this reloads main and leaves game_over_menu
        /// as last.
        /// </summary>
        public void LoadLastScene()
        {
            // Throws while no previous scene name is recorded.
            if (string.IsNullOrEmpty(lastScene))
            {
                throw new System.Exception("No lastScene!");
            }
            var temp = lastScene;
            lastScene = currentScene;
            currentScene = temp;
            SceneManager.LoadScene(currentScene);
        }

        public void ChangeScene(string name)
        {
            lastScene = currentScene;
            currentScene = name;
            SceneManager.LoadScene(currentScene);
        }

        public void GameOver()
        {
            ChangeScene(GAME_OVER_SCENE);
        }

        public void MainMenu()
        {
            ChangeScene(MAIN_MENU_SCENE);
        }

        public void ExitGame()
        {
            Application.Quit();
        }

        private void Awake()
        {
            // Other scripts reach the most recently awakened LevelManager through this field.
            Manager = this;
        }
    }
}
