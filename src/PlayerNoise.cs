/*
 * Sets enemies aware while their collider is inside the player's noise trigger and clears it on
 * exit, unless goal B is attained.
 */
using UnityEngine;



public class PlayerNoise : MonoBehaviour

{

    private void OnTriggerEnter2D(Collider2D collision)

    {

        if (collision.gameObject.tag.Equals("Enemy"))

        {

            collision.gameObject.GetComponent<Enemy>().Aware = true;

        }

    }



    private void OnTriggerExit2D(Collider2D collision)

    {

        if (collision.gameObject.tag.Equals("Enemy") && !GameManager.I.attainedGoalB)

        {

            collision.gameObject.GetComponent<Enemy>().Aware = false;

        }

    }

}
