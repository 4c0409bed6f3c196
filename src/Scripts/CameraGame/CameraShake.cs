using UnityEngine;

public class CameraShake : MonoBehaviour
{

	/// <summary>
	/// Камера.
	/// </summary>
	public Camera actualCamera;
	/// <summary>
	/// Интенсивность эффекта.
	/// </summary>
	private float _intensity;
	/// <summary>
	/// Transform для доступа к позиции камеры.
	/// </summary>
	private Transform _cameraTransform;
	/// <summary>
	/// Начальная позиция.
	/// </summary>
	private Vector3 _startPosition;

	void Start ()
	{
		_intensity = 0;
		_cameraTransform = actualCamera.transform;
		_startPosition = _cameraTransform.localPosition;
	}

	void Update ()
	{
		if (_intensity > 0)
		{
			_cameraTransform.localPosition = _startPosition + Random.insideUnitSphere * _intensity;
			// Intensity drops by 1 per frame, not per second. Shake(5) shakes for five frames with
			// radius 5, 4, 3, 2, 1.
			_intensity--;
		}
		else
		{
			// Runs on every idle frame, which keeps the camera pinned to its start position.
			Stop();
		}
	}

	/// <summary>
	/// Метод тряски камеры с заданной интенсивностью.
	/// </summary>
	public void Shake(float intensity)
	{
		// Resets the position before the new shake starts.
		Stop();
		_intensity = intensity;
	}

	public void AddShake(float intensity)
	{
		// Can only raise the current intensity, never lower it.
		if (_intensity < intensity)
		{
			_intensity = intensity;
		}
	}

	public void Stop()
	{
		_intensity = 0;
		_cameraTransform.localPosition = _startPosition;
	}
}
