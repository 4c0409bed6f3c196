/*
 * Slides two elevator doors open while at least one transport is present and closes them
 * otherwise. TransportActorsSpawnedMessage counts as an arrival and TransportLeftMessage as a
 * departure. Update moves the doors each frame toward their targets according to the opened flag.
 */
using Interactables.Base;
using Interactables.Base.Interactions;
using UnityEngine;

public class ElevatorObject : MonoBehaviour
{
    private int transports;
    public Transform leftDoor;
    public Transform rightDoor;
    public bool opened;
    Vector3 startLeft;
    Vector3 startRight;
    float time;

    void Start()
    {
        startLeft = leftDoor.position;
        startRight = rightDoor.position;
        Messenger.episode.Subscribe<TransportActorsSpawnedMessage>(IntState);
        Messenger.episode.Subscribe<TransportLeftMessage>(Left);
    }

    void IntState(TransportActorsSpawnedMessage m)
    {
        Open();
    }

    void Left(TransportLeftMessage m)
    {
        Close();
    }

    public void Open()
    {
        transports++;
        if (!opened)
        {
            opened = true;
        }
    }

    public void Close()
    {
        // The count never goes below zero, so extra departures are ignored. For example, two
        // arrivals followed by one departure leave it at 1, and the doors stay open.
        if (transports > 0)
            transports--;

        if (opened && transports == 0)
        {

            opened = false;
        }
    }

    void CloseDoor()
    {
        // time grows by 0.1 per second and is shared by opening and closing. Lerping from the
        // current position with a rising t eases the doors in, and time resets once a door is
        // within 0.2 units of its target.
        time += 0.1f*Time.deltaTime;
        if (Vector3.Distance(leftDoor.position, startLeft) > 0.2f)
        {
            leftDoor.position = Vector3.Lerp(leftDoor.position, startLeft, time);
            rightDoor.position = Vector3.Lerp(rightDoor.position, startRight, time);
        }
        else
        {
            time = 0;
        }
    }

    void OpenDoor()
    {
        time += 0.1f * Time.deltaTime;
        Vector3 l = new Vector3(-2, 0, 0);
        Vector3 r = new Vector3(2, 0, 0);
        if (Vector3.Distance(leftDoor.position, startLeft+l) > 0.2f)
        {
            leftDoor.position = Vector3.Lerp(leftDoor.position, startLeft + l, time);
            rightDoor.position = Vector3.Lerp(rightDoor.position, startRight + r, time);
        }
        else
        {
            time = 0;
        }
    }


    // Update is called once per frame
    void Update()
    {
        if (opened)
        {
            OpenDoor();
        }
        else
        {
           CloseDoor();
        }
    }
}
