/*
 * Shows and hides a room's contents depending on whether an object tagged "PlayerCharacter" is
 * inside this trigger. Trigger enter and exit set a shared flag and switch the two object lists on
 * or off, while Update fades the two renderer lists' colours every frame according to that flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerRoomHider : MonoBehaviour
{
  [Header("Inside")]
  public List<Renderer> insideRoomSceneery;
  public List<GameObject> insideRoomObjects;

  [Header("Outside")]
  public List<Renderer> outsideRoomScenery;
  public List<GameObject> outsideRoomObjects;

  /// <summary>
  /// Starts true, so the inside scenery fades in until the first exit.
  /// </summary>
  bool playerInside = true;

  public void Update()
  {
    if (playerInside)
    {
      foreach (Renderer r in insideRoomSceneery)
      {
        // Each frame closes half the remaining gap, so an alpha of 0 goes 0.5, 0.75, 0.875; the
        // fade speed therefore depends on frame rate.
        r.material.color = Color.Lerp(r.material.color, new Color(1f, 1f, 1f, 1f), 0.5f);
      }

      foreach (Renderer r in outsideRoomScenery)
      {
        r.material.color = Color.Lerp(r.material.color, new Color(0f, 0f, 0f, 0f), 0.5f);
      }
    }
    else
    {
      foreach (Renderer r in insideRoomSceneery)
      {
        r.material.color = Color.Lerp(r.material.color, new Color(0f, 0f, 0f, 0f), 0.5f);
      }

      foreach (Renderer r in outsideRoomScenery)
      {
        r.material.color = Color.Lerp(r.material.color, new Color(1f, 1f, 1f, 1f), 0.5f);
      }
    }
  }

  void OnTriggerEnter(Collider other)
  {
    if (other.tag != "PlayerCharacter")
      return;

    playerInside = true;

    foreach(GameObject g in insideRoomObjects)
    {
      // Skips unassigned or destroyed entries so the rest are still toggled.
      if (g == null)
        continue;

      g.SetActive(true);
    }

    foreach(GameObject g in outsideRoomObjects)
    {
      if (g == null)
        continue;

      g.SetActive(false);
    }
  }

  /// <summary>
  /// Mirrors OnTriggerEnter, swapping which list is shown.
  /// </summary>
  void OnTriggerExit(Collider other)
  {
    if (other.tag != "PlayerCharacter")
      return;

    playerInside = false;

    foreach (GameObject g in insideRoomObjects)
    {
      if (g == null)
        continue;

      g.SetActive(false);
    }

    foreach (GameObject g in outsideRoomObjects)
    {
      if (g == null)
        continue;

      g.SetActive(true);
    }
  }
}
