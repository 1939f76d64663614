/*
 * Deactivates its object one second after each activation, returning a pooled fire effect to
 * reuse.
 */
using UnityEngine;

public class fireDeathSequence : MonoBehaviour {

    void OnEnable()
    {
        Invoke("terminate", 1f);
    }

    void terminate()
    {
        gameObject.SetActive(false);
    }
}
