/*
 * Empty virtual hooks; _Maestro calls PlayAudio with loop, beat and measure numbers.
 */
using UnityEngine;

public class _SectionLead : MonoBehaviour {

	public virtual void PlayAudio(float loop, float beat, float measure){

	}

	public virtual void Spawn(int i){

	}

	public virtual void Strobe(int i){

	}
}
