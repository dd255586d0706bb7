/*
 * Destroys a particle effect object once its particles have played out, calling AfterEvent just
 * before.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectDisposable : MonoBehaviour
{
    [SerializeField]
    private bool IsFront = true;

    public ParticleSystem particle;

    public System.Action AfterEvent { get; set; }
    // Start is called before the first frame update
    void Start()
    {
        if (IsFront)
        {
            // Keeps x and y but sets z to -1.
            transform.position = new Vector3(transform.position.x, transform.position.y, -1);
        }
        if(particle == null)
        {
            particle = GetComponentInChildren<ParticleSystem>();
        }

        StartCoroutine(DestroyEffect());
    }

    IEnumerator DestroyEffect()
    {
        // Duration plus start lifetime lets the last particles expire, e.g. 2 + 1.5 gives 3.5
        // seconds.
        yield return new WaitForSeconds(particle.duration + particle.startLifetime);
        // AfterEvent is read only after the wait, so one assigned after Start still runs.
        GRUtil.SafeCall(AfterEvent);

        Destroy(this.gameObject);
    }
}
