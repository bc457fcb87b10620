/*
 * Defines one wave as a list of components, each naming an enemy prefab, how many to spawn and the
 * delay between spawns. Spawn is a coroutine that works through the components in order and
 * refreshes the top bar after each spawn.
 */
using System;
using System.Collections;
using UnityEngine;

namespace NPC
{
    public class Wave : MonoBehaviour
    {
        public IEnumerator Spawn()
        {
            foreach (var wc in waveComps)
            {
                while (wc.SpawnCount < wc.Size)
                {
                    Instantiate(wc.EnemyType, transform.position, Quaternion.identity);
                    // The delay follows each spawn, so the wave's coroutine only ends one UnitCD
                    // after its last enemy.
                    yield return new WaitForSeconds(wc.UnitCD);
                    wc.SpawnCount++;
                    // Remaining starts at 0 and goes negative as enemies spawn. WavesManager adds
                    // it to Size to get the count still to come.
                    wc.Remaining--;
                    Player.PlayerController.Controller.UpdateTopBar();
                }
            }
        }

        [Serializable]
        public class WaveComponent
        {
            public float UnitCD;
            public Enemy EnemyType;
            public int Size;
            [NonSerialized] public int Remaining;
            /// <summary>
            /// This counter is not serialized, so it starts at 0 and replaying Spawn on the same
            /// instance skips finished components.
            /// </summary>
            [NonSerialized] public int SpawnCount;
        }

        public WaveComponent[] waveComps;
    }
}
