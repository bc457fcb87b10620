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
                yield return new WaitForSeconds(WaveCD);

                if (CurrentWave < Waves.Length)
                {
                    yield return (StartCoroutine(Waves[CurrentWave].Spawn()));
                    CurrentWave++;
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
