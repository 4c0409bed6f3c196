/*
 * Projectile that flies a gravity arc to a randomly scattered point around its target. Launch
 * solves the launch angle for the fixed speed, and FixedUpdate integrates velocity and position by
 * hand. The flight ends on reaching the point or on any collision; the visuals and collider are
 * then switched off and a damage dealer is created at the landing spot.
 */
using System;
using UnityEngine;

public class BallisticProjectile : ProjectileBase {

    public float speed;

    public float dispersionRadius;

    private float gravity = 9.8f;

    private Vector3 vel;

    public GameObject damagePromt;

    public bool useMinAngle = true;

    private DamagePromt promt;

    private bool processing = true;

    private GameObject visuals;

    private Vector3 actualTargetPoisition;

    public void Awake() {

        visuals = transform.FindChild("Visuals").gameObject;
    }

    public override void Launch() {

        processing = true;
        actualTargetPoisition = targetPosition;
        // Adds a horizontal offset with a random heading and a random length up to
        // dispersionRadius.
        actualTargetPoisition += Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0)*(Vector3.forward*UnityEngine.Random.Range(0, dispersionRadius));
        var projDist = Vector3.Distance(actualTargetPoisition, transform.position);
        var projYDist = actualTargetPoisition.y - transform.position.y;

        // The two roots are the low and high angles from tan θ = (v² ∓ √(v⁴ − g(g·d² +
        // 2·h·v²)))/(g·d). When the point is out of reach the radicand is clamped to zero, which
        // makes both roots equal. Example: v 10, g 9.8, d 5, h 0 gives about 14.7° and 75.3°.
        var root1 = Mathf.Atan((speed*speed - Mathf.Sqrt(Mathf.Max(0f, speed*speed*speed*speed - 
                gravity*(gravity*projDist*projDist + 2*projYDist*speed*speed))))/
                (projDist*gravity));

        var root2 = Mathf.Atan((speed*speed + Mathf.Sqrt(Mathf.Max(0f, speed*speed*speed*speed - 
                gravity*(gravity*projDist*projDist + 2*projYDist*speed*speed))))/
                (projDist*gravity));
        var tmpAngle = useMinAngle ? Mathf.Min(root1, root2)*Mathf.Rad2Deg : 
                Mathf.Max(root1, root2)*Mathf.Rad2Deg;

        var projDir = transform.position;
        projDir.y = 0;
        var targetDir = actualTargetPoisition;
        targetDir.y = 0;
        // Only the horizontal direction is kept, so the chosen angle alone sets how steeply the
        // projectile climbs.
        var groundDir = (targetDir - projDir).normalized;

        var normalVel = groundDir*Mathf.Cos(tmpAngle*Mathf.Deg2Rad);
        var upVel = Vector3.up*Mathf.Sin(tmpAngle*Mathf.Deg2Rad);
        vel = (normalVel + upVel)*speed;

    }

    public void FixedUpdate() {
        if (processing) {
            vel += Vector3.down*gravity*Time.deltaTime;
            transform.position += vel*Time.deltaTime;
            // Arrival means the remaining distance fits within one step, so a fast projectile
            // stops at the point instead of passing it.
            if (Vector3.Distance(transform.position, actualTargetPoisition) <= 
                    vel.magnitude*Time.deltaTime) {
                FinalizeMovement();
            }
        }
    }

    private void OnCollisionEnter(Collision collision) {
        if (processing) {
            FinalizeMovement();
        }
    }

    private void FinalizeMovement() {
        // processing is cleared first so neither FixedUpdate nor a later collision can finalize
        // the flight twice.
        processing=false;
        visuals.SetActive(false);
        ((Collider)GetComponent(typeof(Collider))).enabled = false;
        if (promt != null)
            Destroy(promt.gameObject);
        CreateDamageDealer(transform.position);
    }
}
