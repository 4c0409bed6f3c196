/*
 * Moves a projectile in a straight line toward the aim point given to Init, sweeping a sphere of
 * radius size ahead of it each frame. On the first hit it snaps to the hit point, hides its
 * Visuals child and spawns the damage dealer there. It also stops once it is farther than maxRange
 * from where it started.
 */
using UnityEngine;

public class StrightProjectile : ProjectileBase
{
	public float speed;
    private GameObject visuals;

    public float maxRange;
    private Vector3 _startingPosition;
	private Vector3 _currentPosition;
	private Vector3 _fireDirection;
	private int _vertexCount;
	public LayerMask layerMask;
	private bool _processFurther;
	public float size = 1f;
    public bool stopsOnImpact = true;

    public void Awake()
    {
        visuals = transform.FindChild("Visuals").gameObject;
    }

    public void Update()
	{
        if (_processFurther)
        {
            _vertexCount++;
            Vector3 nextPos = _currentPosition + _fireDirection * (speed * Time.deltaTime);

            RaycastHit hit;
			Ray r = new Ray(_currentPosition, _fireDirection);
			// The sweep covers exactly this frame's travel: at speed 20 and 0.02 seconds per frame
			// it checks 0.4 units ahead. With stopsOnImpact off no cast runs, and the projectile
			// flies on until it passes maxRange.
			if (stopsOnImpact && Physics.SphereCast(r, size, out hit, speed * Time.deltaTime, (int)layerMask))
			{
				_currentPosition = hit.point;
				transform.position = _currentPosition;
				_processFurther = false;
				ShowParticle(hit.collider.gameObject, _currentPosition);
                DealDamageIfPossible(hit.collider.gameObject);

			}
			else
            {
                _currentPosition = nextPos;
            }

			if(Vector3.Distance(_currentPosition, _startingPosition) > maxRange)
			{
				_processFurther = false;
            }
        }

        transform.position = _currentPosition;
    }

    public override void Launch()
    {
        _vertexCount = 1;
        // If the aim point equals the start position, normalizing gives a zero vector and the
        // projectile stays where it is.
        _fireDirection = (targetPosition - transform.position).normalized;
        transform.LookAt(transform.position + _fireDirection);
        _startingPosition = transform.position;
        _currentPosition = transform.position;

        _processFurther = true;
    }

    public void ShowParticle(GameObject other, Vector3 hitPoint)
	{
	}

	private void DealDamageIfPossible(GameObject gameObject)
	{
        visuals.SetActive(false);
		CreateDamageDealer(transform.position);
    }

    public void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, size);
    }
}
