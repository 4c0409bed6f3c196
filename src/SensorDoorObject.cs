/*
 * Slides a pair of door transforms open while any CharacterHealth is inside the trigger and back
 * to their start positions when the last one leaves. Trigger callbacks only flip opened and reset
 * the shared interpolation timer. Update moves the doors toward the current target every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Rewired;

public class SensorDoorObject : MonoBehaviour
{
    /// <summary>
    /// One entry is added per enter and one removed per exit, so the count tracks overlapping
    /// characters.
    /// </summary>
    private List<CharacterHealth> peopleInTrigger = new List<CharacterHealth>();
    private int transports;

    public Transform leftDoor;
    public Transform rightDoor;
    public bool opened;

    public BoxCollider trigger;

    /// <summary>
    /// Closed positions captured in Start; the open targets are offsets from these.
    /// </summary>
    private Vector3 startLeft;
    private Vector3 startRight;

    /// <summary>
    /// Grows by 0.05 per second and serves as the Lerp fraction from the current position, so
    /// motion starts slow and speeds up; it is reset on each open or close switch and on arrival.
    /// </summary>
    private float time;

    private Collider sens;

	void Start(){
        sens = this.gameObject.GetComponent<Collider>();

        startLeft = leftDoor.position;
        startRight = rightDoor.position;
    }
    
    void OnTriggerEnter(Collider other)
    {
        CharacterHealth c = other.gameObject.GetComponent<CharacterHealth>();
        if(c == null) return;
        peopleInTrigger.Add(c);
        Open();
    }

    void OnTriggerExit(Collider other)
    {
        CharacterHealth c = other.gameObject.GetComponent<CharacterHealth>();
        if(c == null) return;
        peopleInTrigger.Remove(c);

        if(peopleInTrigger.Count == 0) Close(); 
   }

    void Open(){
        if(!opened){opened = true; time = 0;}
    }

    void Close(){
        if(opened){opened = false; time = 0;}
    }

    void CloseDoor(){
        time += 0.05f * Time.deltaTime;

        // Lerp lands exactly on the target once time reaches 1, at most 20 seconds after a switch,
        // and the timer then resets.
        if(Vector3.Distance(leftDoor.position, startLeft) > 0){
            leftDoor.position = Vector3.Lerp(leftDoor.position, startLeft, time);
            rightDoor.position = Vector3.Lerp(rightDoor.position, startRight, time);
        }else{
            time = 0;
        }

       
    }

    void OpenDoor(){
        time += 0.05f * Time.deltaTime;
        // Each leaf moves 2 units along the door's local z, in opposite directions, rotated into
        // world space.
        Vector3 wayLeft = new Vector3 (0,0,-2);
        wayLeft = this.transform.rotation * wayLeft;
        Vector3 wayRight = new Vector3 (0,0,2);
        wayRight = this.transform.rotation * wayRight;
        
        if(Vector3.Distance(leftDoor.position, startLeft + wayLeft) > 0){
            leftDoor.position = Vector3.Lerp(leftDoor.position, startLeft + wayLeft, time);
            rightDoor.position = Vector3.Lerp(rightDoor.position, startRight + wayRight, time);
        }else{
            time = 0;
        }
    }

    void Update(){
        if(opened){
            OpenDoor();
        }else{
            CloseDoor();
        }
    }
}
