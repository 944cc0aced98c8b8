/*
 * Counts down a fixed 120-second round and, once it has passed, asks the ScoreMotor found in the
 * scene to calculate the winner.
 */
using UnityEngine;

public class ScoreScript : MonoBehaviour
{

    public ScoreMotor scoreMotor;
    private LoadSceneScript loadScene;
    
    private float endTimer;

    public int playerNumber;

    private float startTimer;
    private float timer;

    private float maxRoundTimer;

    
    // Start is called before the first frame update
    void Start()
    {
        startTimer = 5f;
        maxRoundTimer = 120;

        timer = startTimer;
        endTimer = 10;
        scoreMotor = FindObjectOfType<ScoreMotor>();
        loadScene = FindObjectOfType<LoadSceneScript>();
    }

    // Update is called once per frame
    void Update()
    {
        timer -= Time.deltaTime;
        maxRoundTimer -= Time.deltaTime;
        
        
        // This stays true on every frame after the round ends, so CalculateWinner is called again
        // each frame.
        if(maxRoundTimer < 0)
        {
            scoreMotor.CalculateWinner();
        }
       

    }



}
