/*
 * Holds the current and next station ids that TestPath pushes in, plus a station list set in the
 * inspector. Every frame it switches its Image off, whether or not the two ids match.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestSubwayPathVis : MonoBehaviour
{
    
    public int[] stations;
    int currentStation;
    int nextStation;

    public int NextStation
    {
        get { return nextStation; }
        set
        {
            nextStation = value;
        }
    }

    public int CurrentStation
    {
        get { return currentStation; }
        set
        {
            currentStation = value;
        }
    }

    Image image;

    void Awake()
    {
        image = GetComponent<Image>();
    }

    void Update()
    {
        image.enabled = false;

        if (currentStation == nextStation)
        {
            image.enabled = false;
        }
    }
}
