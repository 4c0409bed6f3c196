/*
 * Logs the name of any link clicked in the TextPic on this object. The listener is added in
 * OnEnable and removed in OnDisable, so each enable cycle registers it only once.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;

public class testHref : MonoBehaviour
{
    public TextPic textPic;

    void Awake()
    {
        textPic = GetComponent<TextPic>();
    }

    void OnEnable()
    {
        textPic.onHrefClick.AddListener(OnHrefClick);
    }
    void OnDisable()
    {
        textPic.onHrefClick.RemoveListener(OnHrefClick);
    }

    void OnHrefClick(string hrefName)
    {
        Debug.Log("Click on the " + hrefName);
    }
}
