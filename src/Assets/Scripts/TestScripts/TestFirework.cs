using UnityEngine;

/// <summary>
/// Launches a test rocket with the space key and bounces it off Environment and Ground surfaces.
/// Start makes the body kinematic and gives it a random yaw. StartFirework releases it, and while
/// isEnabled is set, LateUpdate pushes it along its forward axis. Each qualifying collision
/// reflects its heading and adds to a counter, and Update destroys the object once that counter
/// exceeds 10.
/// </summary>
public class TestFirework : MonoBehaviour
{
    Coroutine cor;
    Rigidbody rb;
    float changeCourcePeriod = 2.5f;
    int environmentLayer;
    int groundLayer;
    float timer;
    Vector3 defPos;
    Quaternion defRot;
    Vector3 moveDirection;
    bool isEnabled;

    int colisionCount;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        rb.isKinematic = true;

        environmentLayer = LayerMask.NameToLayer("Environment");
        groundLayer = LayerMask.NameToLayer("Ground");


        // The integer overload returns a yaw from -360 to 359 degrees, applied on top of the
        // current rotation.
        rb.rotation = rb.rotation * Quaternion.Euler(new Vector3(0, Random.Range(-360, 360), 0));

        defPos = transform.position;
        defRot = transform.rotation;
    }

    void Update()
    {
        // This checks the component's own enabled flag, not isEnabled, so a disabled script
        // ignores the key.
        if (!enabled) return;
        timer += Time.deltaTime;
        if (Input.GetKeyDown(KeyCode.Space))
        {
            StartFirework();
        }

        // The eleventh bounce is the first that passes this check.
        if (colisionCount > 10)
        {
            DestroyRocket();
        }
    }

    void DestroyRocket()
    {
        Debug.Log("DestroyRocket");
        rb.isKinematic = true;
        Destroy(this.gameObject);
    }

    private void LateUpdate()
    {
        // The force is applied along the rigidbody's forward axis every frame, so after
        // ChangeRotation turns the body, the push follows the new heading.
        if (isEnabled) rb.AddForce(rb.transform.forward * 7f, ForceMode.Force);
    }

    private void OnCollisionEnter(Collision col)
    {
        if (col.collider.gameObject.layer == environmentLayer || col.collider.gameObject.layer == groundLayer)
        {
            ChangeRotation(col);
            colisionCount++;
            Debug.Log("colisionCount " + colisionCount);
        }
    }

    /// <summary>
    /// The heading is mirrored about the first contact's normal. Moving forward along (0,0,1) into
    /// a wall with normal (0,0,-1) gives (0,0,-1), and the body is turned to face that way, keeping
    /// world up.
    /// </summary>
    void ChangeRotation(Collision col)
    {
        timer = 0f;


        Vector3 hitNormal = col.contacts[0].normal;

        Debug.LogError("rb.transform.forward" + rb.transform.forward);
                moveDirection = Vector3.Reflect(rb.transform.forward, hitNormal).normalized;
                rb.rotation = Quaternion.LookRotation(moveDirection, Vector3.up);
    }

    void StartFirework()
    {
        timer = 0f;
        isEnabled = true;
        rb.isKinematic = false;
    }
}
