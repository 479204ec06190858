/*
 * Destroys its GameObject after delay seconds. A ParticleSystem is first stopped and given half
 * its duration to finish, and Reset restarts the countdown.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{


    public float delay;

    private void Start()
    {
        Invoke("DestroyThis", delay);
    }

    void DestroyThis()
    {
        ParticleSystem particle = GetComponent<ParticleSystem>();
        if (particle)
        {
            particle.Stop();
            // Stopping halts emission, so particles already alive get half the system's duration
            // to play out before the object is destroyed.
            Object.Destroy(gameObject, particle.duration * 0.5f);
        }
        else
        {
            Object.Destroy(gameObject);
        }
    }


    public void Reset()
    {
        // Cancels the pending destroy before scheduling a new one, so only one countdown is ever
        // pending.
        CancelInvoke();
        Invoke("DestroyThis", delay);
    }


}
