/*
 * Lets a character pick up, carry and put down another object through a state machine driven by
 * calls and animation events. Lift moves from IDLE to preparation and OnLiftStarted moves to
 * start. OnPickupStarted, sent by the animation relay, claims the object, and UpdateState then
 * finishes the pickup and keeps the object at the carrier. Drop leads to PICKING_UP_FINISH, and
 * only OnLiftEnded or ForceDrop return to IDLE. A POLICE-tagged carrier that lifts the player
 * shows a restart label in single-player games.
 */
using Ui.Ingame;
using UnityEngine;
using Assets.Scripts.Audio;
using static Assets.Scripts.Audio.AudioBank;

public class CharacterCarrier : CharacterBase
{
    public enum State
    {
        IDLE,
        PICKING_UP_PREPARATION,
        PICKING_UP_START,
        PICKING_UP_END,
        PICKING_UP_FINISH,
        CARRYING
    }

    /// <summary>
    /// _potentialLiftable holds the target from Lift until OnPickupStarted moves it into
    /// _currentLiftable. Both are cleared on any drop.
    /// </summary>
    private Liftable _currentLiftable;
    private Liftable _potentialLiftable;
    private State _state;
    private int frames;
    private bool positionUp;
    private Vector3 prevCarrierPosition = Vector3.zero;
    private bool carryingPlayer;

    public Liftable CurrentLiftable
    {
        get { return _currentLiftable; }
    }

    /// <summary>
    /// Refuses unless the carrier is idle and the target is liftable and not already lifted. On
    /// success it only records the target.
    /// </summary>
    public bool Lift(Liftable liftable)
    {
        if (_state != State.IDLE)
        {
            return false;
        }

        if (!liftable.liftable || liftable.lifted)
        {
            return false;
        }

        _state = State.PICKING_UP_PREPARATION;
        _potentialLiftable = liftable;
        return true;
    }

    public void OnLiftStarted()
    {
        if (_state != State.PICKING_UP_PREPARATION)
        {
            return;
        }

        if (_potentialLiftable == null)
        {
            return;
        }

        _state = State.PICKING_UP_START;
        _potentialLiftable.ShowLifted();
    }

    /// <summary>
    /// Marks the target lifted and records this carrier as its owner, so a second carrier's Lift
    /// now fails.
    /// </summary>
    public void OnPickupStarted()
    {
        if (_potentialLiftable == null)
        {
            return;
        }

        if (_state != State.PICKING_UP_START)
        {
            return;
        }

        _state = State.PICKING_UP_END;
        _potentialLiftable.ownerCarrier = this;
        _currentLiftable = _potentialLiftable;
        _currentLiftable.lifted = true;
        _potentialLiftable = null;

        AppController.instance.audio.PlayOneShot(AudioSample.Body_PickUp, gameObject);  
    }

    /// <summary>
    /// Does nothing until an object is claimed. If the carried object stops being liftable, it is
    /// released at once and the state becomes PICKING_UP_FINISH.
    /// </summary>
    public void UpdateState()
    {
        if (_currentLiftable == null)
        {
            return;
        }

        if (!_currentLiftable.liftable)
        {
            DropInternal();
        }

        // The carrier counts as moving when it has travelled more than 0.01 units since the
        // previous call.
        var velocity = Vector3.Distance(prevCarrierPosition, transform.position) > 0.01;
        var localpos = transform.position + new Vector3(0f, 0f, 00.1f);

        switch (_state)
        {
            case State.PICKING_UP_START:
                _potentialLiftable.transform.position = Vector3.Lerp(
                    _potentialLiftable.transform.position, localpos,
                    6 * Time.deltaTime);
                break;
            // Snaps the object to the carry point and runs the end-game check once, on the first
            // update after the claim.
            case State.PICKING_UP_END:
                _currentLiftable.transform.position = localpos;
                _state = State.CARRYING;
                TryEndGame();
                break;
            // positionUp flips each time frames passes 20, and then counting restarts. While
            // positionUp is set and the carrier is moving, the object sits 0.1 higher and 0.2
            // further along Z, which gives a bob.
            case State.CARRYING:
                _currentLiftable.transform.position = localpos;
                if (positionUp)
                {
                    if (velocity)
                    {
                        _currentLiftable.transform.position = transform.position + new Vector3(0f,0.1f,0.2f);
                    }
                }
                if (frames > 20)
                {
                    positionUp = !positionUp;
                    frames = 0;
                }
                frames++;
                break;
        }
        prevCarrierPosition = transform.position;
    }

    /// <summary>
    /// Only a carrying state can be dropped this way. The put-down sound plays before the release.
    /// </summary>
    public void Drop()
    {
        if (_state != State.CARRYING)
        {
            return;
        }

        AppController.instance.audio.PlayOneShot(AudioSample.Body_PutDown, gameObject);

        DropInternal();
    }

    /// <summary>
    /// Unlike Drop, this works from any state, releases both the claimed and the pending object,
    /// and returns straight to IDLE.
    /// </summary>
    public void ForceDrop()
    {
        TryCancelEndGame();

        if (_currentLiftable != null)
        {
            _currentLiftable.lifted = false;
            StartCoroutine(ShowMeshInInventar(_currentLiftable));
            _currentLiftable.ShowLayDown();
            _currentLiftable.ownerCarrier = null;
            _currentLiftable = null;
        }
        if (_potentialLiftable != null)
        {
            _potentialLiftable.lifted = false;
            StartCoroutine(ShowMeshInInventar(_potentialLiftable));
            _potentialLiftable.ShowLayDown();
            _potentialLiftable.ownerCarrier = null;
            _potentialLiftable = null;
        }

        _state = State.IDLE;
        _potentialLiftable = null;
    }

    /// <summary>
    /// Waits 1.5 seconds, then asks the dropped object's inventory, if the object still exists and
    /// has one, to show its mesh item.
    /// </summary>
    public System.Collections.IEnumerator ShowMeshInInventar(Liftable liftable)
    {
        yield return new WaitForSeconds(1.5f);
        if (liftable != null)
        {
            CharacterInventory inventory = liftable.GetComponent<CharacterInventory>();
            if (inventory != null)
            {
                inventory.ShowMeshItem();
            }
        }
    }

    /// <summary>
    /// Sets PICKING_UP_FINISH, so IsCarrying turns false but Lift still refuses until OnLiftEnded
    /// sets IDLE.
    /// </summary>
    private void DropInternal()
    {
        TryCancelEndGame();

        if (_currentLiftable != null)
        {
            _currentLiftable.lifted = false;
            StartCoroutine(ShowMeshInInventar(_currentLiftable));
            _currentLiftable.ShowLayDown();
            _currentLiftable.ownerCarrier = null;
            _currentLiftable = null;
        }

        _state = State.PICKING_UP_FINISH;
        _potentialLiftable = null;
    }

    public bool IsCarrying()
    {
        return _state != State.IDLE
               && _state != State.PICKING_UP_FINISH;
    }

    public void OnLiftEnded()
    {
        _state = State.IDLE;
    }

    /// <summary>
    /// Only a POLICE-tagged carrier checks this. Carrying a PlayerCharacter sets carryingPlayer, so
    /// the label is hidden again on release.
    /// </summary>
    private void TryEndGame()
    {
        if (!PigeonCoopToolkit.AllTheTags.Internal.AllTheTags.HasTag(gameObject, "POLICE"))
        {
            return;
        }

        if (_currentLiftable.CompareTag("PlayerCharacter"))
        {
            carryingPlayer = true;
            if (AppController.instance.context.CurrentGameType == AppControllerContext.GameTypeE.Single)
            {
                IngameUi.instance.restartLabel.Show(_currentLiftable.GetComponent<PlayerCharacter>());
            }
        }
    }

    private void TryCancelEndGame()
    {
        if (!PigeonCoopToolkit.AllTheTags.Internal.AllTheTags.HasTag(gameObject, "POLICE"))
        {
            return;
        }

        if (carryingPlayer)
        {
            IngameUi.instance.restartLabel.Hide();
        }
        carryingPlayer = false;
    }
}
