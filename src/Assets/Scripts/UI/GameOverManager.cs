/*
 * Wires the game-over buttons. Restart returns through LevelManager to the scene played before
 * this one, and quit loads the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class GameOverManager : MonoBehaviour
    {
        public Button RestartButton;
        public Button QuitButton;

        private void OnRestartButtonClick()
        {
            LevelManager.Manager.LoadLastScene();
        }

        private void OnQuitButtonClick()
        {
            LevelManager.Manager.ChangeScene("main_menu");
        }

        // Use this for initialization
        private void Start()
        {
            RestartButton.onClick.AddListener(OnRestartButtonClick);
            QuitButton.onClick.AddListener(OnQuitButtonClick);
        }
    }
}
