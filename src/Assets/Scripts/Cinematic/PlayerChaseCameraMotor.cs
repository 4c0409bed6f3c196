/*
 * Camera motor that follows the average position of the players, plus a look shift from one
 * player's input and a fixed offset. Init must run first: it records the starting yaw, snaps to
 * the players and enables LateUpdate. Each LateUpdate either snaps to the target while in a train,
 * or moves part of the way there, holding an axis when a player is at a screen edge and the move
 * would push them further out. When a second transform is within secondaryFollowDistance of the
 * players, the target becomes the midpoint of the two.
 */
using UnityEngine;
using Assets.Scripts.Events;

public class PlayerChaseCameraMotor : CameraMotor
{
    public Transform secondTransformToFollow;
    public float secondaryFollowDistance;

    private bool inTrain;
    public bool InTrain
    {
        get { return inTrain; }
        set { inTrain = value; }
    }
    public Vector3 shift;

    private bool blockLookShift;
    public bool BlockLookShift
    {
        get { return blockLookShift; }
        set { blockLookShift = value; }
    }

    private PlayerCharacter playerCharacter;
    private bool initialized;
    private float originalAngle;
    private Vector3 prevPos = new Vector3();
    private Vector3 prevLookShift = new Vector3();

    public float angularIntertionAmount = 2;
    public float angularIntertionMax = 3;
    public float lookShiftAmount = 15;

    /// <summary>
    /// Bit flags for the screen edges near which a player stands; CheckAllPlayerInCamera combines
    /// them with OR.
    /// </summary>
    public enum BorderTypeE
    {
        None = 0,
        MinX = 1 << 0,
        MinY = 1 << 1,
        MaxX = 1 << 2,
        MaxY = 1 << 3,
    }

    public override void Init()
    {
        PlayerCharacter player = EpisodeController.instance.characters.GetPlayerCharacter(0);
        playerCharacter = player;

        originalAngle = transform.rotation.eulerAngles.y;

        //Go to the player        
        UpdatePositionInstant();

        initialized = true;
    }

    private Vector3 GetCharacterPosition()
    {
        Vector3 position = Vector3.zero;
        var players = EpisodeController.instance.characters.GetAllPlayers();
        int playersInGame = 0;
        foreach (var player in players)
        {
            // In multiplayer, lifted players are left out of the average, so the camera follows
            // players who are still free.
            if (player.Value.liftable.lifted && AppController.instance.context.CurrentGameType == AppControllerContext.GameTypeE.Multiplayer)
                continue;

            playersInGame++;
            position += player.Value.cashedTransform.position;
        }
        // Plain average of the counted positions; for example, players at x 0 and x 10 give x 5.
        return new Vector3(position.x / playersInGame, position.y / playersInGame, position.z / playersInGame);
    }

    private BorderTypeE CheckAllPlayerInCamera()
    {
        BorderTypeE allBorders = BorderTypeE.None;
        var players = EpisodeController.instance.characters.GetAllPlayers();

        foreach (var player in players)
        {
            Vector3 screenPoint = Camera.main.WorldToScreenPoint(player.Value.cashedTransform.position);

            // Screen pixel edges, with a 20-pixel margin on each side.
            if (screenPoint.x < 20)
                allBorders |= BorderTypeE.MinX;
            if (screenPoint.x > Screen.width - 20)
                allBorders |= BorderTypeE.MaxX;
            if (screenPoint.y < 20)
                allBorders |= BorderTypeE.MinY;
            if (screenPoint.y > Screen.height - 20)
                allBorders |= BorderTypeE.MaxY;
        }
        return allBorders;
    }

    void LateUpdate()
    {
        if (initialized)
        {
            UpdatePosition();
        }
    }
    void MoveToTarget(Vector3 targetPos)
    {
        Vector3 dirToMove = (targetPos - transform.position);

        var borders = CheckAllPlayerInCamera();

        // The checks use ==, so an axis is held only when that single flag is the whole result; a
        // combination such as MinX | MaxY holds neither axis. Screen y flags gate world z.
        if ((borders == BorderTypeE.MinX && dirToMove.x > 0) || (borders == BorderTypeE.MaxX && dirToMove.x < 0))
            dirToMove.x = 0;

        if ((borders == BorderTypeE.MinY && dirToMove.z > 0) || (borders == BorderTypeE.MaxY && dirToMove.z < 0))
            dirToMove.z = 0;

        // The step is 5 × deltaTime of the remaining offset, so at 50 fps the rig covers about 10%
        // of the gap each frame; it stops once within 0.05 units.
        if (Vector3.Distance(transform.position, targetPos) > 0.05f)
            transform.Translate(dirToMove * Time.deltaTime * 5, Space.World);
    }

    void UpdatePosition()
    {
        // With inertion fixed at 0, the target rotation always keeps the original yaw from Init.
        int angularInertion = 0;

        Quaternion angularDest = Quaternion.Euler(transform.rotation.eulerAngles.x,
                                     originalAngle + angularInertion,
                                     transform.rotation.eulerAngles.z);
        if (secondTransformToFollow == null ||
            Vector3.Distance(secondTransformToFollow.position, GetCharacterPosition()) >
            secondaryFollowDistance)
        {
            if (inTrain)
            {
                transform.position = GetCharacterPosition() + lookShift() + shift;
            }
            else
            {
                var destination = GetCharacterPosition() + lookShift() + shift;
                MoveToTarget(destination);
            }
            // Rotation eases at 20 × deltaTime when following the players alone, and at a fixed
            // 0.1 per frame when sharing focus with the second transform.
            transform.rotation = Quaternion.Lerp(transform.rotation, angularDest, 20 * Time.deltaTime);
        }
        else
        {
            if (inTrain)
            {
                transform.position = GetCharacterPosition() + lookShift() + shift;
            }
            else
            {
                var destination = (GetCharacterPosition() + secondTransformToFollow.position) / 2 + lookShift() + shift;
                MoveToTarget(destination);
            }
            transform.rotation = Quaternion.Lerp(transform.rotation, angularDest, 0.1f);
        }


    }
    void UpdatePositionInstant()
    {
        transform.position = GetCharacterPosition() + lookShift() + shift;
    }

    /// <summary>
    /// Player whose look input currently owns the shift; -1 means none.
    /// </summary>
    int lookShiftPlayerID = -1;
    public Vector3 lookShift()
    {
        Vector3 resultShift = Vector3.zero;
        if (blockLookShift)
        {
            return resultShift;
        }

        // When nobody owns the shift, the last player in iteration order whose input has a squared
        // length of at least 0.01 takes it.
        if (lookShiftPlayerID < 0)
        {
            foreach (var character in EpisodeController.instance.characters.GetAllPlayers())
            {
                if (character.Value.actions.lookShift.sqrMagnitude >= 0.01f)
                {
                    lookShiftPlayerID = character.Key;
                }
            }
        }
        if (lookShiftPlayerID >= 0)
        {
            resultShift = EpisodeController.instance.characters.GetPlayerCharacter(lookShiftPlayerID).actions.lookShift * lookShiftAmount;
            // The owner keeps control until the scaled shift drops below a squared length of 3.
            // With lookShiftAmount 15, input of length 0.1 scales to 1.5, whose square 2.25
            // releases the owner, though this frame still returns it.
            if (resultShift.sqrMagnitude < 3f)
            {
                lookShiftPlayerID = -1;
            }
            return resultShift;
        }

        return Vector3.zero;
    }


}
