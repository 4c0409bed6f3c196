/*
 * Actor component exposing Save and Restore; neither method changes any state.
 */
using UnityEngine;

public class ActorSave : ActorBase {

    public void Save()
    {

    }

    public void Restore()
    {

    }
}
