using UnityEngine;

using UnityEngine.SceneManagement;

using UnityEngine.UI;

using System.Collections;

using System.Collections.Generic;



public class GameManager : MonoBehaviour

{

    private static GameManager _I;

    

    public bool CutsceneRunning;

    public Waypoint[] waypoints;

    public List<Vector2> goalLocations;

    public List<Vector2> exitLocations;

    public GameObject goalPrefab;

    public GameObject goalA;
    
    public GameObject goalB;
    
    public GameObject goalC;
    
    public bool attainedGoalA;
    
    public bool attainedGoalB;
    
    public bool attainedGoalC;
    
    public Sprite nuclearCodesSprite;
    
    public Sprite transmitterSprite;
    
    public Sprite transmitterOnSprite;
    
    public Sprite exitSprite;

    public GameObject winPicture;
    
    public GameObject losePicture;

    public GameObject gameOverCanvas;
    
    public GameObject alertRedFlash;
    
    public GameObject kimUI;
    
    public bool kimUICounter;
    
    public bool kimUIStart;
    
    public float kimUIDuration;

    public Color customRed;
    
    public Color customGreen;

    public Text gameOverText;
    
    public Image gameOverBackground;
    
    public GameObject	titlePage;
    
    public GameObject	InstructionsUI;
    
    public GameObject	BuildingUI;
    
    private bool _gameOver;
    
    private bool _gameOverDone;

    private bool _gameBegan;
    
    public PlayerController Player;


    public static GameManager I

    {

        get

        {

            // The instance is found by scene search on first use and cached; if none exists, it
            // stays null and the search repeats on the next access.
            if (_I == null)

            {

                _I = GameObject.FindObjectOfType<GameManager>();

            }



            return _I;

        }

    }



    // When true, the game has ended and the game over screen is shown

    public bool GameOver

    {

        get { return _gameOver; }

        set { _gameOver = value; }

    }



    // Start is called before the first frame update
    void Start()
    {
        // This holds player and enemy actions until Update sees a key press on the title page.
        CutsceneRunning = true;
        // With fewer than two goal spots or no exit spot, no goals are created.
        if (goalLocations.Count >= 2 && exitLocations.Count >= 1)
        {
            int randomListIndex = Random.Range(0, goalLocations.Count);
            goalA = Instantiate(goalPrefab);
            // Goal.Attain and PlayerController identify goals by these exact names.
            goalA.name = "GoalA";
            goalA.transform.position = goalLocations[randomListIndex];
            goalA.GetComponent<SpriteRenderer>().sprite = nuclearCodesSprite;
            goalA.GetComponent<SpriteRenderer>().sortingOrder = 1;
            // Only goal A is destroyed on attain; B and C stay in the scene.
            goalA.GetComponent<Goal>().DestroyOnAttain = true;
            Player.CurrentGoal = goalA.GetComponent<Goal>();
            // Removing the used spot keeps B off A's position; with spots [p0, p1, p2] and index 1
            // taken, B chooses from [p0, p2].
            goalLocations.RemoveAt(randomListIndex);

            randomListIndex = Random.Range(0, goalLocations.Count);
            goalB = Instantiate(goalPrefab);
            goalB.name = "GoalB";
            goalB.transform.position = goalLocations[randomListIndex];
            goalB.GetComponent<SpriteRenderer>().sprite = transmitterSprite;
            goalB.GetComponent<SpriteRenderer>().sortingOrder = 1;
            goalB.GetComponent<Goal>().DestroyOnAttain = false;

            randomListIndex = Random.Range(0, exitLocations.Count);
            goalC = Instantiate(goalPrefab);
            goalC.name = "GoalC";
            goalC.transform.position = exitLocations[randomListIndex];
            goalC.GetComponent<SpriteRenderer>().sprite = exitSprite;
            goalC.GetComponent<SpriteRenderer>().sortingOrder = 1;
            goalC.GetComponent<Goal>().DestroyOnAttain = false;
            
        }

    }



    // Update is called once per frame

    void Update()
    {
        if (!_gameBegan && titlePage.activeInHierarchy && Input.anyKeyDown)
        {
            CutsceneRunning = false;
            _gameBegan = true;
            titlePage.SetActive(false);
            
        }
        
        // _gameOverDone makes the canvas activate once, even though GameOver stays true.
        if (_gameOver && !_gameOverDone)

        {

            _gameOverDone = true;

            gameOverCanvas.SetActive(true);

        }



        // kimUIStart latches so the coroutine starts only once; Goal.Attain for goal B activates
        // kimUI.
        if (kimUI.activeInHierarchy && !kimUIStart)

        {

            CutsceneRunning = true;

            kimUIStart = true;

            StartCoroutine(KimUI());

        }



        // _gameOver is set after the game-over check above, so the canvas opens on the next frame;
        // the win text and colors are reapplied every frame.
        if (attainedGoalA && attainedGoalB && attainedGoalC)

        {

            _gameOver = true;

            alertRedFlash.SetActive(false);

            gameOverText.text = "MISSION SUCCESS!";

            gameOverBackground.color = customGreen;

            winPicture.SetActive(true);

            losePicture.SetActive(false);

            

        }

    }



    public void RestartGame()

    {

        SceneManager.LoadScene(0);

    }



    /// <summary>
    /// Holds the cutscene for 3 seconds of scaled time, then hides kimUI, starts the red alert
    /// flash and releases CutsceneRunning.
    /// </summary>
    public IEnumerator KimUI()

    {

        yield return new WaitForSeconds(3f);

        kimUI.SetActive(false);

        alertRedFlash.SetActive(true);

        CutsceneRunning = false;
    }
}
