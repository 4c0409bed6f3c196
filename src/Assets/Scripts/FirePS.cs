/*
 * Fire particle effect sized to one mesh and driven from outside. Init must run first; it shapes
 * the emitter to the renderer's collider and starts with zero emission. SetForce then scales the
 * emission rate. Release detaches the effect and destroys it once all of its particle systems are
 * empty.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class FirePS : MonoBehaviour {

    private ParticleSystem _ps;
    private float _maxEmission;
    private bool _released;
    private List<ParticleSystem> _particleSystemsInvolved;

    public void Init(MeshRenderer renderer) {
        _ps = GetComponentInChildren<ParticleSystem>();

        var shape = _ps.shape;
        shape.shapeType = ParticleSystemShapeType.Box;
        // Without a collider the emitter box falls back to one unit per side.
        var col = renderer.gameObject.GetComponent<Collider>();
        if (col != null) {
            var size = col.bounds.size;
            shape.box = new Vector3(size.x, size.y, size.x);
        } else {
            shape.box = Vector3.one;
        }

        var rendererBounds = renderer.GetComponent<MeshFilter>().mesh.bounds;
        // Particle cap and peak rate both come from the product of the mesh's half-extents, times
        // 12 and times 5, clamped to 30–300. Extents (2,2,2) give 96 particles and a rate of 40,
        // while (1,1,1) hits the floor of 30 for both.
        _ps.maxParticles = Mathf.RoundToInt(Mathf.Clamp(
            rendererBounds.extents.x*rendererBounds.extents.y*rendererBounds.extents.z*12, 30, 300));
        _maxEmission = Mathf.RoundToInt(Mathf.Clamp(
            rendererBounds.extents.x*rendererBounds.extents.y*rendererBounds.extents.z*5, 30, 300));

        var emission = _ps.emission;
        // Emission starts at zero and any bursts are removed, so nothing appears until SetForce.
        emission.rateOverTimeMultiplier = 0;
        emission.SetBursts(new ParticleSystem.Burst[] {});

        _particleSystemsInvolved = GetComponentsInChildren<ParticleSystem>().ToList();
    }

    public void SetForce(float newForce) {
        var emission = _ps.emission;
        emission.rateOverTimeMultiplier = newForce*_maxEmission;
    }

    public void DelayDestroy() {
        // Checks every 1.25 s. Until Release has run, it only keeps rescheduling itself.
        if (_released && _particleSystemsInvolved.All(ps => ps.particleCount == 0)) {
            Destroy(gameObject);
        } else {
            Invoke("DelayDestroy", 1.25f);
        }
    }

    public void Release() {
        transform.parent = null;
        _released = true;
        DelayDestroy();
    }
}
