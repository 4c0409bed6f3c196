using Ui;
using UnityEngine;

// An object of the credits scene, shown in the order of its id: the credits text with the same index follows it.
public class CreditsSceneId : MonoBehaviour
{
    public int id;

    public void Init()
    {
        GameObject canvas = GameObject.Find("Canvas");
        CreditsUiFollowWorldTransform[] texts = canvas == null ? new CreditsUiFollowWorldTransform[0] : canvas.GetComponentsInChildren<CreditsUiFollowWorldTransform>();
        if (id >= 0 && id < texts.Length)
        {
            texts[id].toFollow = transform;
        }
        else
        {
            Debug.LogWarning("CreditsSceneId " + id + ": no credits text");
        }
    }
}
