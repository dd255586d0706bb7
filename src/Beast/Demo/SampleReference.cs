/*
 * Holds a prefab reference set in the Inspector; Start does nothing.
 */
using UnityEngine;

namespace Beast.Demo
{
    public class SampleReference : MonoBehaviour
    {
        [SerializeField]
        private GameObject Prefab;

        void Start()
        {
            
        }
    }
}
