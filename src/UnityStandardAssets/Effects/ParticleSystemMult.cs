/*
 * Scales every particle system on this object and its children: start size and speed by
 * multiplier, and lifetime by the midpoint of multiplier and 1. Each system is then cleared and
 * restarted.
 */
using UnityEngine;

namespace UnityStandardAssets.Effects
{
    public class ParticleSystemMult : MonoBehaviour
    {
        public float multiplier = 1;


        private void Start()
        {
            ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem system in systems)
            {
                system.startSize *= multiplier;
                system.startSpeed *= multiplier;
                // Midpoint of multiplier and 1: 3 gives a lifetime of ×2, and 0.5 gives ×0.75.
                system.startLifetime *= Mathf.Lerp(multiplier, 1, 0.5f);
                system.Clear();
                system.Play();
            }
        }
    }
}
