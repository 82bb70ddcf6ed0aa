/*
 * Moves a projectile a fixed step each frame and destroys it when it touches a Player or Wall
 * tagged collider; touching the player also sets GameOver.
 */
using UnityEngine;



public class Bullet : MonoBehaviour

{

    public float speed;

    private Vector3 _direction;



    public Vector3 Direction

    {

        get { return _direction; }

        set { _direction = value; }

    }



    // Start is called before the first frame update

    void Start()

    {

        // Normalizing here lets Direction be set with any length right after Instantiate.
        _direction.Normalize();

    }



    // Update is called once per frame

    void Update()

    {

        // The step is speed units per frame, not scaled by frame time.
        transform.position += _direction * speed;

    }



    public void OnTriggerEnter2D(Collider2D collision)

    {

        string colTag = collision.gameObject.tag;

        if (colTag.Equals("Player"))

        {

            GameManager.I.GameOver = true;

            Destroy(this.gameObject);

        }



        if (colTag.Equals("Wall"))

        {

            Destroy(this.gameObject);

        }

    }

}
