using UnityEngine;

using UnityEngine.UI;



public class Fade : MonoBehaviour

{

    public Color highOpacity;

    public Color lowOpacity;

    public float FadeRate;



    private Image image;

    private float _startAlpha;

    private float _endAlpha;



    // Start is called before the first frame update

    void Start()

    {

        image = GetComponent<Image>();

    }



    // Update is called once per frame

    void Update()

    {

        // PingPong swings between the two colours on a 2-second cycle: low at 0 s, high at 1 s,
        // low again at 2 s.
        image.color = Color.Lerp(lowOpacity, highOpacity, Mathf.PingPong(Time.time, 1));

    }

}
