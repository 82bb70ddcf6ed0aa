/*
 * Hides its own object 3 seconds after a trigger chosen by object name: at Start for
 * "Instructions", or for "BuildingImage" once the instructions UI is inactive.
 */
using System.Collections;

using System.Collections.Generic;

using UnityEngine;



public class HideAfterSeconds : MonoBehaviour

{

    public bool done;

    // Start is called before the first frame update

    void Start()

    {

        if (gameObject.name.Equals("Instructions"))
        {

        

            StartCoroutine(HideAfter());

        }

    }



    // Update is called once per frame

    void Update()

    {

        if (!done && gameObject.name.Equals("BuildingImage") && !GameManager.I.InstructionsUI.activeInHierarchy)
        {

        

            StartCoroutine(HideAfter());

            // done keeps the timer from restarting every frame.
            done = true;

        }

    }

private IEnumerator HideAfter()

    {

        yield return new WaitForSeconds(3f);

        gameObject.SetActive(false);

    }

}
