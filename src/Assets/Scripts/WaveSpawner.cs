/*
 * Starts the waves one after another. It waits WaveCD before each wave, registers the wave with
 * WavesManager, and runs that wave's Spawn coroutine to the end before moving to the next. It
 * stops after the last wave.
 */
using System;
using System.Collections;
using UnityEngine;

namespace NPC
{
    
    public class WaveSpawner : MonoBehaviour
    {
        public float WaveCD;
        public Wave[] Waves;
        [NonSerialized] public int CurrentWave;

        private IEnumerator SpawnWaves()
        {
            if (Waves == null || Waves.Length < 1)
            {
                yield break;
            }

            while (true)
            {
                // The wait also comes before the first wave, so nothing spawns during the first
                // WaveCD seconds.
                yield return new WaitForSeconds(WaveCD);

                if (CurrentWave < Waves.Length)
                {
                    WavesManager.Manager.ChangeCurrentWave(Waves[CurrentWave]);
                    Player.PlayerController.Controller.UpdateTopBar();
                    // Yielding the started coroutine suspends this loop until every enemy in the
                    // wave has spawned.
                    yield return (StartCoroutine(Waves[CurrentWave].Spawn()));
                    CurrentWave++;
                    Player.PlayerController.Controller.UpdateTopBar();
                }
                else
                {
                    yield break;
                }
            }
        }

        private void Start()
        {
            StartCoroutine(SpawnWaves());
        }
    }
}
