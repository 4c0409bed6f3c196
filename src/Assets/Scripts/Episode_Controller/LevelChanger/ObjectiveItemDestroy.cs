/*
 * Polls every two seconds whether a Flamable or Explodable component on this object or a parent
 * has reached zero health. Once one has, it shows the assigned image and the loop ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectiveItemDestroy : MonoBehaviour
{
    public GameObject image;

    private Flamable flam;
    private Explodable expl;

    private bool isDestroyed;

    void Awake()
    {
        flam = GetComponentInParent<Flamable>();
        expl = GetComponentInParent<Explodable>();

        StartCoroutine(CheckDestroyItem());
    }

    IEnumerator<WaitForSeconds> CheckDestroyItem()
    {
        while (!isDestroyed)
        {
            yield return new WaitForSeconds(2);

            // Either component alone is enough. A component that is missing is skipped rather than
            // counted as destroyed.
            if ((flam != null && flam.health <= 0) || (expl != null && expl.health <= 0))
            {
                isDestroyed = true;
                image.SetActive(true);
            }
        }
    }
}
