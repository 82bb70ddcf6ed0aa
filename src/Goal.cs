/*
 * Marks a goal attainable while a Player tagged collider overlaps its trigger. On Attain, it
 * records progress in the game manager by object name and moves the player's current goal from A
 * to B to C. Goal B also opens the cutscene UI and swaps its sprite, and goal C stops the alert
 * flash.
 */
using UnityEngine;

using UnityEngine.SceneManagement;



public class Goal : MonoBehaviour

{

    private bool _destroyOnAttain;

    private bool _attainable;



    public bool DestroyOnAttain

    {

        get { return _destroyOnAttain; }

        set { _destroyOnAttain = value; }

    }



    public bool Attainable

    {

        get { return _attainable; }

        set { _attainable = value; }

    }



    public void Attain()

    {

        Debug.Log(gameObject.name + " was attained!");

        if (gameObject.name.Equals("GoalA"))

        {

            GameManager.I.attainedGoalA = true;

            GameManager.I.Player.CurrentGoal = GameManager.I.goalB.GetComponent<Goal>();
        }

        if (gameObject.name.Equals("GoalB"))

        {

            GameManager.I.attainedGoalB = true;

            GameManager.I.kimUI.SetActive(true);

            GetComponent<SpriteRenderer>().sprite = GameManager.I.transmitterOnSprite;

            GameManager.I.Player.CurrentGoal = GameManager.I.goalC.GetComponent<Goal>();

        }

        if (gameObject.name.Equals("GoalC"))

        {

            GameManager.I.attainedGoalC = true;

            GameManager.I.alertRedFlash.SetActive(false);

        }



        // GameManager.Start sets this only for goal A.
        if (_destroyOnAttain)

        {

            Destroy(gameObject);

        }

    }



    private void OnTriggerEnter2D(Collider2D collision)

    {

        if (collision.gameObject.tag.Equals("Player"))

        {

            Debug.Log(gameObject.name + " became avaiable!");

            _attainable = true;

        }

    }



    private void OnTriggerExit2D(Collider2D collision)

    {

        if (collision.gameObject.tag.Equals("Player"))

        {

            Debug.Log(gameObject.name + " became unavaiable!");

            // PlayerController reads this flag and stops the interact timer while it is false.
            _attainable = false;

        }

    }

}
