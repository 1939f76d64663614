using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.Effects
{
    public class ExplosivePhysics : MonoBehaviour
    {
		// the force of the explosion (which may be modified by distance)
		public float explosionForce = 20f;

        private IEnumerator Start()
        {
            // wait one frame because some explosions instantiate debris which should then
            // be pushed by physics force
            yield return null;
			// Needs a ParticleSystemMult on the same object. Radius and force scale with it, so
			// multiplier 2 gives r = 20 and force 40.
			float multiplier = GetComponent<ParticleSystemMult>().multiplier;
            float r = 10*multiplier;

			var cols = Physics.OverlapSphere(transform.position, r);
			var rigidbodies = new List<Rigidbody>();
			foreach (var col in cols)
			{
				// A body with several colliders is collected once, so it gets one impulse.
				if(col.attachedRigidbody != null && !rigidbodies.Contains(col.attachedRigidbody))
					rigidbodies.Add(col.attachedRigidbody);
            }
			foreach (var rb in rigidbodies)
			{
				rb.AddExplosionForce(explosionForce*multiplier, transform.position, r, 0.1f*multiplier, ForceMode.Impulse);
			}
        }
    }
}
