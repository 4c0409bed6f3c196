/*
 * Allows a jump off surfaces tagged "Environment". Collision callbacks keep CanWallJump and the
 * latest collision while such a surface is touched. ProcessWallJump acts when jump input is
 * pressed in the air: it turns the character along the first contact normal, zeroes its velocity
 * and applies an impulse away from and up the wall.
 */
using UnityEngine;

public class PlayerCharacterWallJump : PlayerCharacterBase {

    public bool CanWallJump;

    private Rigidbody _rb;

    Collision currentCollision;

    public override void Init()
    {
        _rb = GetComponent<Rigidbody>();
        CanWallJump = false;
    }

    public override void Launch()
    {
    }

    public void ProcessWallJump(bool grounded,float verticalForce,float horizontalForce)
    {
        if (!CanWallJump)
        {
            return;
        }

        if (input.IsJump() && !grounded && CanWallJump)
        {
            Vector3 contactNormal = currentCollision.contacts[0].normal;
            // LookRotation of the contact normal faces away from the wall, and only yaw is kept.
            // Example: normal (-1,0,0) gives an impulse of horizontalForce along -x plus
            // verticalForce upward.
            Quaternion playerPos = Quaternion.LookRotation(contactNormal);
            playerPos.eulerAngles = new Vector3(0, playerPos.eulerAngles.y, 0);
            transform.rotation = playerPos;
            _rb.velocity = Vector3.zero;
            _rb.AddForce(transform.forward * horizontalForce + Vector3.up * verticalForce, ForceMode.Impulse);
            // OnCollisionStay sets the flag again on a later physics step while the wall is still
            // touched.
            CanWallJump = false;
        }
    }

    void OnCollisionEnter(Collision other) {

        if(other.gameObject.tag == "Environment") {
            CanWallJump = true;
            currentCollision = other;
        }
    }

    void OnCollisionStay(Collision collisionInfo) {

        if (collisionInfo.gameObject.tag == "Environment") {
            CanWallJump = true;
            currentCollision = collisionInfo;
        }
    }
    void OnCollisionExit(Collision other) {

        if (other.gameObject.tag == "Environment") {
            // Leaving any Environment object clears the state, even while another one is still
            // touched.
            CanWallJump = false;
            currentCollision = null;
        }
    }
}
