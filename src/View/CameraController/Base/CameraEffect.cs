/*
 * Base for camera effects that several players can switch on. SetEnabled records each player's
 * latest request by ID, and the effect counts as enabled while any recorded request is true. State
 * changes call OnEffectEnable or OnEffectDisable, which by default toggle the component itself.
 * Update forwards to OnUpdate only after Init has supplied the GameCamera.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class CameraEffect : MonoBehaviour
{
    protected bool isInitialized = false;
    public bool isEnabled = false;
    protected GameCamera gameCamera;

    /// <summary>
    /// Holds the latest request for each player ID. Entries are added or overwritten but never
    /// removed.
    /// </summary>
    private Dictionary<int, bool> playerStateDic = new Dictionary<int, bool>();

    public virtual void Init(GameCamera gameCamera)
    {
        this.gameCamera = gameCamera;
        isInitialized = true;
    }

    #region PlayerState
    private void AddNewState(int ID, bool state)
    {
        if (!playerStateDic.ContainsKey(ID))
            playerStateDic.Add(ID, state);
    }

    private void ChangeState(int ID, bool state)
    {
        playerStateDic[ID] = state;
    }

    private bool IsConstrainKey(int ID)
    {

        return playerStateDic.ContainsKey(ID);
    }

    private bool NewStateAllPlayer()
    {
        foreach (var item in playerStateDic)
            if (item.Value == true)
                return true;

        return false;
    }
    #endregion

    public void SetEnabled(int playerID, bool newValue)
    {
        if (!IsConstrainKey(playerID))
            AddNewState(playerID, newValue);
        else
            ChangeState(playerID, newValue);

        // Combines the requests of all players. Example: player 1 true and player 2 false gives
        // true. If player 1 then sends false, the result is false and OnEffectDisable runs.
        newValue = NewStateAllPlayer();

        if (newValue == true && isEnabled == false)
            OnEffectEnable();
        if (newValue == false && isEnabled == true)
            OnEffectDisable();
        // Assigned after the hooks run, so the hooks still see the previous value.
        isEnabled = newValue;
    }

    public void Update()
    {
        // Skips updates until Init has supplied the camera.
        if (!isInitialized) return;

        OnUpdate();
    }

    protected virtual void OnUpdate() { }

    protected virtual void OnEffectEnable()
    {
        enabled = true;
    }

    protected virtual void OnEffectDisable()
    {
        enabled = false;
    }
}
