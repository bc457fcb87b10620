/*
 * Scene-wide player state and input handler. It holds lives and resources and writes them, along
 * with wave counts from WavesManager, into UIManager text fields. On each press it finds the
 * collider under the pointer. It then starts a drag, opens a builder panel or turns a redirecter,
 * depending on which components the object has. On release it ends any drag in progress.
 */
using System;
using InputControllers;
using Other;
using Tiles;
using UI;
using UnityEngine;
using Util;

namespace Player
{
    public class PlayerController : MonoBehaviour
    {
        private int _creepsRemaining;

        private int _creepsTotal;
        /// <summary>
        /// This is set in Start. Enemies and waves reach the player through it, so it is null until
        /// this component has started.
        /// </summary>
        public static PlayerController Controller { get; private set; }

        private static GameObject GetClickedGameObject()
        {
            var position = Camera.main.ScreenToWorldPoint(InputController.GetPosition());
            // A raycast with a zero direction acts as a point test at the pointer's world
            // position.
            var hit = Physics2D.Raycast(position, Vector2.zero);

            if (!hit.collider)
            {
                // This throws when the press lands where there is no collider, which ends the rest
                // of this frame's Update.
                throw new Exception("No collider detected");
            }

            return hit.collider.gameObject;
        }

        public GameObject BulletPanel;

        public int Lives = 10;
        /// <summary>
        /// This holds the object being dragged between press and release. It is null when nothing
        /// is held.
        /// </summary>
        private Draggable _draggable;
        private int _resources = 30;
        private int _wavesRemaining;
        private int _wavesTotal;

        public void LoseLife(int l = 1)
        {
            Lives -= l;
            // The text is refreshed before the game-over check, so the final count shows as well.
            UpdateLivesText();
            if (Lives <= 0)
            {
                LevelManager.Manager.GameOver();
            }
        }
        
        public void AddResources(int money)
        {
            _resources += money;
            UpdateResourcesText();
        }
        
        public void UpdateLivesText()
        {
            UIManager.Manager.LivesText.text = Lives.ToString();
        }
        
        public void UpdateResourcesText()
        {
            UIManager.Manager.ResourcesText.text = _resources.ToString();
        }
        
        public void UpdateCreepsRemainingText()
        {
            // This is computed by WavesManager and is 0 before any wave has started.
            UIManager.Manager.CreepsRemainingText.text = NPC.WavesManager.Manager.RemainingEnemiesInWave().ToString();
        }

        public void UpdateCreepsTotalText()
        {
            UIManager.Manager.CreepsTotalText.text = NPC.WavesManager.Manager.TotalEnemiesInWave().ToString();
        }

        public void UpdateWavesRemainingText()
        {
            UIManager.Manager.WavesRemainingText.text = NPC.WavesManager.Manager.RemainingWaves().ToString();
        }

        public void UpdateWavesTotalText()
        {
            UIManager.Manager.WavesTotalText.text = NPC.WavesManager.Manager.TotalWaves().ToString();
        }

        /// <summary>
        /// Wave and WaveSpawner call this after each spawn and each wave change, so every counter
        /// stays current.
        /// </summary>
        public void UpdateTopBar()
        {
            UpdateLivesText();
            UpdateResourcesText();
            UpdateWavesTotalText();
            UpdateWavesRemainingText();
            UpdateCreepsTotalText();
            UpdateCreepsRemainingText();
        }


        private void Start()
        {
            Controller = this;
            UpdateLivesText();
            UpdateResourcesText();
        }

        private void Update()
        {
            if (InputController.GetMainKeyDown())
            {
                var clickedGameObject = GetClickedGameObject();

                // TryGetComponent writes into the field, so pressing a non-draggable object leaves
                // _draggable null.
                if (clickedGameObject.TryGetComponent(out _draggable))
                {
                    _draggable.FollowInputPointer = true;
                }

                // These checks are independent, so one object can be dragged, open a panel and
                // turn all in the same press.
                if (clickedGameObject.TryGetComponent(out Builder builder))
                {
                    builder.OpenBuilderPanel();
                }

                if (clickedGameObject.TryGetComponent(out Redirecter redirecter))
                {
                    redirecter.Turn();
                }
            }

            if (InputController.GetMainKeyUp())
            {
                // This returns when nothing was grabbed on press, so a release alone does nothing.
                if (_draggable == null)
                {
                    return;
                }

                _draggable.FollowInputPointer = false;
                _draggable = null;
            }
        }
    }
}
