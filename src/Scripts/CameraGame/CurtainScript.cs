using UnityEngine;

public class CurtainScript : MonoBehaviour
{

    public Vector3 CurtainNewScale;
    // Use this for initialization
    void Start()
    {

    }

}
