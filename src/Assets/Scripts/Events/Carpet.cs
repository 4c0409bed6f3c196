/*
 * Moves the object from one of two queue points to the other, choosing the start side at random,
 * and drops one random item along the way. Awake reads the points and the drop section from the
 * episode's carpet queue and places the object. Start picks a drop point inside the box spanned by
 * the first two section transforms. Update moves toward the end point, plays the drop animation
 * once within 1 unit of the drop point, and destroys itself and ends the carpet event within 5
 * units of the end. DefaultAnim resets the animator and spawns the item.
 */
using System.Collections.Generic;
using UnityEngine;

public class Carpet : MonoBehaviour
{
    /// <summary>
    /// Units per second, because it is multiplied by Time.deltaTime in MoveTowards.
    /// </summary>
    int _moveSpeed = 10;

    float _waitFirstDrop = 5;
    float _waitDrop = 1;

    public Transform spawnPos;
    public Transform raycastPos;

    public List<GameObject> spawnItems;

    Animator _animator;
    bool _right;
    float _wait;

    bool _getRndPoint;
    bool _drop;

    LayerMask _layerMask;

    Vector3 _endPoint;

    Transform _point1, _point2;

    Vector3 _rndPoint;

    List<Transform> _rndSection;


    void Awake()
    {
        _animator = GetComponent<Animator>();

        _point1 = EpisodeController.instance.events.carpetQueue.point1;
        _point2 = EpisodeController.instance.events.carpetQueue.point2;

        _rndSection = EpisodeController.instance.events.carpetQueue.randomSection;

        RandomSpawn();
    }

    void Start()
    {
        RndDrop();
    }

    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, _endPoint, Time.deltaTime * _moveSpeed);

        // Destroy takes effect at the end of the frame, so the drop check below still runs this
        // frame.
        if (Vector3.Distance(transform.position, _endPoint) < 5)
        {
            Destruct();
        }

        // If the path never passes within 1 unit of the drop point, no drop animation plays. _drop
        // makes it fire once.
        if (Vector3.Distance(transform.position, _rndPoint) < 1 && !_drop)
        {
            _drop = true;
            DropAnim();
        }
    }

    void RandomSpawn()
    {
        // The integer Random.Range excludes its max, so side is 0 or 1 with equal odds.
        int side = Random.Range(0, 2);

        if (side == 0)
        {
            _endPoint = _point2.position;
            transform.position = _point1.position;
            // Starting at point1, the sprite is mirrored so it faces toward point2.
            Flip();
        }
        else
        {
            _endPoint = _point1.position;
            transform.position = _point2.position;
        }
    }

    void RndDrop()
    {
        // Ensures the drop point is chosen only once per object.
        if (_getRndPoint)
        {
            return;
        }
        _getRndPoint = true;

        GetRndPoint();
    }

    void GetRndPoint()
    {
        // Each axis is drawn independently between section 0 and section 1. For example, x between
        // 2 and 8 might give 5.3. randomSection needs at least two entries.
        _rndPoint = new Vector3(Random.Range(_rndSection[0].position.x, _rndSection[1].position.x),
            Random.Range(_rndSection[0].position.y, _rndSection[1].position.y),
            Random.Range(_rndSection[0].position.z, _rndSection[1].position.z));
    }

    void DropAnim()
    {
        _animator.SetInteger("State", 1);
    }

    void DefaultAnim()
    {
        _animator.SetInteger("State", 0);

        SpawnProces();
    }

    void Flip()
    {
        Vector3 scale = transform.localScale;
        // Negating x mirrors horizontally, for example a scale of 1 becomes -1.
        scale.x = scale.x * -1;
        transform.localScale = scale;
    }

    void SpawnProces()
    {
        // Gives a valid index from 0 to Count-1. With an empty list it gives 0, and the index then
        // throws.
        int spawnItem = Random.Range(0, spawnItems.Count);

        GameObject obj = Instantiate(spawnItems[spawnItem], spawnPos.position, Quaternion.identity);

        // The spawned prefab must carry an Item component. Its InteractableObject is registered
        // with the episode.
        EpisodeController.instance.interactables.RegisterInteractabe(obj.GetComponent<Interactables.Items.Base.Item>().GetComponent<Interactables.Base.InteractableObject>());
    }

    void Destruct()
    {
        Destroy(gameObject);

        // The carpet event is ended only if the episode has one assigned.
        if (EpisodeController.instance.events.carpetEvent)
        {
            EpisodeController.instance.events.carpetEvent.EndEvent();
        }
    }
}
