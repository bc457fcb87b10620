/*
 * Wires the main menu buttons on Start. The start button loads the "main" scene through
 * LevelManager, which records the menu as the previous scene. The exit button quits the
 * application through LevelManager.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class MainMenuManager : MonoBehaviour
    {
        public Button StartButton;
        public Button OptionsButton;
        public Button ExitButton;

        private void OnStartButtonClick()
        {
            LevelManager.Manager.ChangeScene("main");
        }

        private void OnExitButtonClick()
        {
            LevelManager.Manager.ExitGame();
        }

        private void OnOptionsButtonClick()
        {
        }

        // Use this for initialization
        private void Start()
        {
            StartButton.onClick.AddListener(OnStartButtonClick);
            OptionsButton.onClick.AddListener(OnOptionsButtonClick);
            ExitButton.onClick.AddListener(OnExitButtonClick);
        }
    }
}
