/*
 * Collects the particle systems on this object and its children at Start, then destroys the object
 * on the first Update where none of them is alive.
 */
using System.Collections.Generic;
using UnityEngine;

public class FXControl : MonoBehaviour
{
    public bool IsAlive = false;

    private List<ParticleSystem> _particles = new List<ParticleSystem>();
    void Start()
    {
        
        var particle = GetComponent<ParticleSystem>();
        if (particle != null)
        {
            _particles.Add(particle);
        }

        // With an empty list, the first Update finds nothing alive and destroys the object.
        _particles.AddRange(GetComponentsInChildren<ParticleSystem>());

        IsAlive = true;
    }

    void Update()
    {
        foreach (var p in _particles)
        {
            if (p.IsAlive())
            {
                IsAlive = true;
                return;
            }
        }

        IsAlive = false;

        GameObject.Destroy(this.gameObject);
    }

    public void StopAll()
    {
        foreach (var p in _particles)
        {
            p.Stop();
        }
    }
}
