/*
 * Singleton that tracks the wave in progress and answers the count queries shown in the top bar,
 * using WaveSpawner's data. Each count returns 0 until the first wave is registered.
 */
using System.Linq;
using UnityEngine;

namespace NPC
{
    [RequireComponent(typeof(WaveSpawner))]
    public class WavesManager : MonoBehaviour
    {
        public static WavesManager Manager { get; private set; }
        public WaveSpawner Spawner;
        [System.NonSerialized] public Wave CurrentWave;

        public void ChangeCurrentWave(Wave wave)
        {
            // Switching waves destroys the previous wave's GameObject.
            var toDelete = CurrentWave;
            CurrentWave = wave;
            if (toDelete)
            {
                Destroy(toDelete.gameObject);
            }
        }

        public bool HasWaveInstance()
        {
            return CurrentWave != null;
        }

        public int TotalWaves()
        {
            if (HasWaveInstance())
            {
                return Spawner.Waves.Length;
            }

            return 0;
        }
        
        public int RemainingWaves()
        {
            if (HasWaveInstance())
            {
                // For example, with 3 waves while the first is spawning, CurrentWave is 0 and 3 is
                // returned. After it finishes, 2 is returned.
                return TotalWaves() - Spawner.CurrentWave;
            }

            return 0;
        }
        
        public int TotalEnemiesInWave()
        {
            if (HasWaveInstance())
            {
                return CurrentWave.waveComps.Sum(x => x.Size);
            }
            return 0;
        }
        
        public int RemainingEnemiesInWave()
        {
            if (HasWaveInstance())
            {
                // Remaining is zero or negative, so this counts enemies not yet spawned. For
                // example, with Size 5 and two spawned, 5 + (-2) = 3.
                return CurrentWave.waveComps.Sum(x => x.Size + x.Remaining);
            }

            return 0;
        }
        
        public void DecreaseEnemiesInWave()
        {
            if (HasWaveInstance())
            {
                // Every component of the current wave loses one, not only the one the enemy came
                // from.
                System.Array.ForEach(CurrentWave.waveComps, x => x.Remaining -= 1);
            }
        }

        private void Start()
        {
            // Manager is only assigned in Start, so calls made before this component starts find
            // it null.
            Manager = this;
        }
    }
}
