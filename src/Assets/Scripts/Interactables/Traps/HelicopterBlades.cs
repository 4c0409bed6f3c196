/*
 * Spins a blade object about one chosen local axis at Speed degrees per second, keeping the other
 * two angles at the values they had at Start.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class HelicopterBlades : MonoBehaviour
{
    private float _speed;
    public Axis RotateAxis;
    private float _rotateDegree;
    private Vector3 _originalPosition;


    public float Speed
    {
        get { return _speed; }
        // Clamped to 0–1000, so repeated decrements while falling stop at 0.
        set {_speed = Mathf.Clamp(value, 0, 1000); }
    }
    public enum Axis
    {
        X, Y, Z
    }

    void Start()
    {
        _originalPosition = transform.localEulerAngles;
    }

    void Update()
    {
        _rotateDegree += _speed*Time.deltaTime;
        // Wrapped into 0–360 so the accumulated angle stays bounded.
        _rotateDegree %= 360;

        switch (RotateAxis)
        {
            case Axis.X:
            {
                transform.localRotation = Quaternion.Euler(_rotateDegree, _originalPosition.y, _originalPosition.z);               
                break;
            }
            case Axis.Y:
            {
                transform.localRotation = Quaternion.Euler(_originalPosition.x, _rotateDegree, _originalPosition.z);
                break;
            }
            case Axis.Z:
            {           
                transform.localRotation = Quaternion.Euler(_originalPosition.x, _originalPosition.y, _rotateDegree);
                break;
            }
        }    
    }
}
