/*
 * Tower keeps a reference to this component, turns its transform toward targets and spawns bullets
 * from it.
 */
using UnityEngine;

namespace Buildings
{
    public class Cannon : MonoBehaviour
    {
    }
}
