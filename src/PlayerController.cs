/*
 * Handles player input each frame while neither game over nor a cutscene is active. The player
 * faces the mouse, moves with WASD by direct position steps that keep the camera centered on it,
 * and toggles crouch with Left Shift. Crouching halves both speed and the noise circle, which
 * drives enemy awareness through PlayerNoise. Holding Space attains a goal, but the hold starts
 * only when Space is pressed on an attainable, unlocked goal. Goal.Attain then moves CurrentGoal
 * forward.
 */
using UnityEngine;



public class PlayerController : MonoBehaviour

{

    public float speed;

    public float speedScale;

    public float interactTime;

    public bool crouched;

    public CircleCollider2D noise;

    public Sprite standingSprite;

    public Sprite crouchingSprite;

    private float _rotOffset = -90f;

    private Animator _animator;

    private SpriteRenderer _sr;

    private Rigidbody2D _rb;

    private Vector3 _position;

    

    private Goal _currentGoal;

    private float _interactStart;



    public Goal CurrentGoal

    {

        get { return _currentGoal; }

        set {_currentGoal = value; }

        

    }



    // Start is called before the first frame update

    void Start()

    {

        // GameManager.Start also reads Player, and Unity does not fix the order of Start calls
        // across objects.
        GameManager.I.Player = this;

        _animator = GetComponent<Animator>();

        _animator.Play("Idle");

        // This overrides the inspector value, so the first child must exist and carry a
        // CircleCollider2D.
        noise = transform.GetChild(0).gameObject.GetComponent<CircleCollider2D>();



        // A z of -10 keeps the camera in front of the 2D scene.
        Camera.main.transform.position = new Vector3(transform.position.x, transform.position.y, -10f);

        _sr = GetComponent<SpriteRenderer>();

        _rb = GetComponent<Rigidbody2D>();

        _position = transform.position;

    }



    // Update is called once per frame

    void Update()

    {

        if (!GameManager.I.GameOver && !GameManager.I.CutsceneRunning)

        {

            //Player rotation towards mouse pointer

            Vector3 rotDir = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;

            rotDir.Normalize();

            float angle = Mathf.Atan2(rotDir.y, rotDir.x) * Mathf.Rad2Deg;

            transform.rotation = Quaternion.Euler(0f, 0f, angle + _rotOffset);



            // Keys are checked independently, so W and D together step a full amount on each axis,
            // about 1.41 times a single step.
            if (Input.GetKey(KeyCode.W))

            {

                _position = gameObject.transform.position;

                // The step is speed times speedScale per frame; with speed 0.05 it is 0.05
                // standing and 0.025 crouched.
                _position.y += speed * speedScale;

                gameObject.transform.position = _position;

                // z is changed after the player is moved, so only the camera gets -10.
                _position.z = -10f;

                Camera.main.transform.position = _position;

                _animator.SetBool("Walk", true);

            }

            if (Input.GetKey(KeyCode.A))

            {

                _position = gameObject.transform.position;

                _position.x -= speed * speedScale;

                gameObject.transform.position = _position;

                _position.z = -10f;

                Camera.main.transform.position = _position;

                _animator.SetBool("Walk", true);

            }

            if (Input.GetKey(KeyCode.S))

            {

                _position = gameObject.transform.position;

                _position.y -= speed * speedScale;

                gameObject.transform.position = _position;

                _position.z = -10f;

                Camera.main.transform.position = _position;

                _animator.SetBool("Walk", true);

            }

            if (Input.GetKey(KeyCode.D))

            {

                _position = gameObject.transform.position;

                _position.x += speed * speedScale;

                gameObject.transform.position = _position;

                _position.z = -10f;

                Camera.main.transform.position = _position;

                _animator.SetBool("Walk", true);

            }



            // Releasing any one key clears Walk, but a key still held sets it again on the next
            // frame.
            if (Input.GetKeyUp(KeyCode.W) || Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.S) || Input.GetKeyUp(KeyCode.D))

            {

                _animator.SetBool("Walk", false);

            }



            // Crouch/stand and scale noise collider

            if (Input.GetKeyDown(KeyCode.LeftShift))

            {

                // Standing uses full speed and noise radius 5; crouching halves both, so enemies
                // notice the player from half as far.
                if (crouched)

                {

                    speedScale = 1f;

                    noise.radius = 5f;

                    crouched = false;

                    _animator.SetBool("Crouch", false);

                    _sr.sprite = standingSprite;

                }

                else

                {

                    speedScale = 0.5f;

                    noise.radius = 2.5f;

                    crouched = true;

                    _animator.SetBool("Crouch", true);

                    _sr.sprite = crouchingSprite;

                }

            }



            // Begins counting the interact hold time, if there is a valid goal to attain

            if (Input.GetKeyDown(KeyCode.Space) && _currentGoal != null && _currentGoal.Attainable)
            {

                // Goal B needs A, and goal C needs both A and B; a locked press leaves
                // _interactStart unchanged.
                bool locked = false;

                if (_currentGoal.gameObject.name.Equals("GoalB") && !GameManager.I.attainedGoalA)

                {

                    locked = true;

                }

                if (_currentGoal.gameObject.name.Equals("GoalC") && !GameManager.I.attainedGoalA)

                {

                    locked = true;

                }

                if (_currentGoal.gameObject.name.Equals("GoalC") && !GameManager.I.attainedGoalB)

                {

                    locked = true;

                }

                if (!locked)

                {

                    // Timing starts only on the frame Space is pressed.
                    _interactStart = Time.time;

                }

            }



            // Off the goal the count stops, so Space held since before reaching it does not count.
            if (_currentGoal != null && !_currentGoal.Attainable)
            {
                // Time.time minus infinity is negative infinity, so the hold check fails until a
                // fresh press.
                _interactStart = Mathf.Infinity;
            }

            // If the interact time has counted long enough, attain the goal

            if (Input.GetKey(KeyCode.Space) && _currentGoal != null && _currentGoal.Attainable && Time.time - _interactStart >= interactTime)

            {

                // With interactTime 2 and a press at time 10, Attain runs on every frame from time
                // 12 for as long as Space stays held.
                _currentGoal.Attain();

            }

        }

    }

}
