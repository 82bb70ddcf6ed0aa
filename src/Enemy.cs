/*
 * Drives one enemy: while aware and no game over or cutscene is running, it turns toward the
 * tracked target and casts a sight ray from a point 30% of the way toward it. If the target is hit
 * first, it shoots once the reload delay has passed, or else walks toward the target. If a wall
 * blocks the ray or nothing is hit, it picks an unvisited waypoint it can see and walks straight
 * to it until within 0.02 units. Awareness comes from PlayerNoise and is forced on once goal B is
 * attained. A waypoint walk already under way continues even when the enemy is not aware.
 */
using System.Collections.Generic;

using UnityEngine;



public class Enemy : MonoBehaviour

{

    public float speed;

    public float reloadDelay;

    public Transform tracking;

    public GameObject BulletPrefab;



    private Animator _animator;

    private Vector2 _sightOrigin;

    private Vector3 _sightDirection;

    private RaycastHit2D _hit;

    private float _lastShot;

    private bool _aware;

    private float _rotOffset = -90f;

    private int _playerAndWallLayerMask = 2304;

    private int _waypointAndWallLayerMask = 3072;

    private bool _foundWaypoint;

    /// <summary>
    /// Entries are only added, so each waypoint is chosen at most once by this enemy.
    /// </summary>
    private List<Waypoint> _visited;

    private Vector3 _waypointLocation;

    private Vector3 _waypointDirection;



    public bool Aware

    {

        get { return _aware; }

        set { _aware = value; }

    }



    // Start is called before the first frame update

    void Start()

    {

        _visited = new List<Waypoint>();

        _animator = GetComponent<Animator>();

        _animator.Play("Idle");

    }



    // Update is called once per frame

    void Update()

    {

        // After goal B, awareness is forced on every frame, and PlayerNoise no longer clears it.
        if (GameManager.I.attainedGoalB && !_aware)

        {

            _aware = true;

        }



        if (_aware && !GameManager.I.GameOver && !GameManager.I.CutsceneRunning)

        {

            // Turn to face Player

            Vector3 rotDir = tracking.transform.position - transform.position;

            rotDir.Normalize();

            float angle = Mathf.Atan2(rotDir.y, rotDir.x) * Mathf.Rad2Deg;

            // Atan2 measures from the x axis, so the -90 offset turns the transform's up axis
            // toward the target.
            transform.rotation = Quaternion.Euler(0f, 0f, angle + _rotOffset);



            // Use raycast to see if you can see the Player

            _sightOrigin = transform.position + (tracking.position - transform.position) * 0.3f;

            _sightDirection = tracking.transform.position - new Vector3(_sightOrigin.x, _sightOrigin.y, 0f);

            _sightDirection.Normalize();

            _hit = Physics2D.Raycast(_sightOrigin, _sightDirection, 2.5f, _playerAndWallLayerMask);



            // The ray meets the player and walls; a wall hit first hides the player.
            if (_hit.collider != null && _hit.collider.tag.Equals("Player"))

            {

                // Seeing the target drops any waypoint being followed, so the chase takes over.
                _foundWaypoint = false;



                // Shooting

                Vector2 shootDir = new Vector2(tracking.transform.position.x, tracking.position.y) - _sightOrigin;

                shootDir.Normalize();

                // A hit's distance cannot exceed the 2.5 ray length, so here the reload timing
                // alone chooses between shooting and moving.
                if (_hit.distance <= 3f && Time.time > _lastShot + reloadDelay)

                {

                    Shoot(_sightOrigin, shootDir);

                    _animator.SetTrigger("Attack");

                    _animator.SetBool("Walk", false);

                }



                // Moving

                else

                {

                    // While reloading, the enemy keeps closing in by speed units per frame.
                    transform.position += new Vector3(shootDir.x, shootDir.y) * speed;

                    _animator.SetBool("Walk", true);

                }

            }



            // Raycast to Player unsuccessful, look for a visible waypoint

            else

            {

                // The search runs only when no waypoint is being followed, so a chosen waypoint is
                // kept until it is reached.
                if (!_foundWaypoint)

                {

                    _foundWaypoint = FindVisibleWaypoint();

                }

            }

        }



        else

        {

            _animator.SetBool("Walk", false);

        }



        // Move towards the waypoint found

        if (_foundWaypoint)

        {

            // The 0.02 tolerance is needed because fixed steps rarely land exactly on the point.
            if (Vector3.Distance(_waypointLocation, transform.position) < 0.02f)

            {

                _foundWaypoint = false;

            }



            else

            {

                transform.position += _waypointDirection * speed;

                _animator.SetBool("Walk", true);

            }

        }

    }



    /// <summary>
    /// Records the shot time for the reload check and spawns the bullet at the sight origin, 30% of
    /// the way toward the target.
    /// </summary>
    private void Shoot(Vector2 origin, Vector2 direction)

    {

        _lastShot = Time.time;

        GameObject firedBullet = Instantiate(BulletPrefab);

        firedBullet.transform.position = origin;

        firedBullet.GetComponent<Bullet>().Direction = new Vector3(direction.x, direction.y, 0f);

    }



    // Finds a not yet visited Waypoint that is visible from the Enemy's current position

    // Returns true if such a waypoint is found, false if not

    private bool FindVisibleWaypoint()

    {

        for (int i = 0; i < GameManager.I.waypoints.Length; i++)

        {

            // Casts from an offset of (0.15, 0.15) toward each waypoint, up to 12 units, against
            // waypoints and walls; the first collider hit decides.
            RaycastHit2D waypointHit = Physics2D.Raycast(transform.position + new Vector3(0.15f, 0.15f), GameManager.I.waypoints[i].transform.position - (transform.position + new Vector3(0.15f, 0.15f)), 12f, _waypointAndWallLayerMask);

            if (waypointHit.collider != null)

            {

                if (waypointHit.collider.tag.Equals("Wall"))

                {

                    continue;

                }



                // The visited list records waypoints[i], while the walk target comes from the
                // collider that was actually hit.
                if (waypointHit.collider.tag.Equals("Waypoint") && !_visited.Contains(GameManager.I.waypoints[i]))

                {

                    _visited.Add(GameManager.I.waypoints[i]);

                    _waypointLocation = new Vector3(waypointHit.transform.position.x, waypointHit.transform.position.y, 0f);

                    _waypointDirection = _waypointLocation - transform.position;

                    _waypointDirection.Normalize();

                    return true;

                }

            }

        }

        // When every waypoint is blocked, out of range or visited, this returns false and the
        // search runs again on the next frame.
        return false;

    }

}
