/*
 * Shows the tournament winner for 15 seconds, then returns to the main menu. Each frame, GetWinner
 * ranks the four scores from TournamentMode, moves the winner's model to the FirstPlace marker and
 * writes the winner text on the canvas. Update counts the timer down. When the timer passes zero,
 * it loads MainMenu through LoadSceneScript and switches tournament mode off.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TournamentModeEndScene : MonoBehaviour
{
    private float firstplace;

    [SerializeField]
    private GameObject FirstPlace;
    [SerializeField]
    private GameObject Player1;
    [SerializeField]
    private GameObject Player2;
    [SerializeField]
    private GameObject Player3;
    [SerializeField]
    private GameObject Player4;
    private LoadSceneScript loadSceneScript;
    private float Timer;
    // Start is called before the first frame update
    void Start()
    {
        loadSceneScript = FindObjectOfType<LoadSceneScript>();
        firstplace = 0;
        Timer = 15f;
    }
    private void GetWinner()
    {
        // Each row pairs a player number (column 0) with that player's score (column 1), so
        // sorting by score keeps the number attached.
        float[,] tempScoreArray = new float[4, 2];

        for (int i = 0; i < 4; i++)
        {
            tempScoreArray[i, 0] = i + 1;
            tempScoreArray[i, 1] = TournamentMode.GetScore(i);
        }

        // A descending bubble sort: three passes over four rows. A swap happens only when the
        // lower row scores strictly more, so ties keep the lower player number ahead. For example,
        // scores 2,5,5,1 sort to players 2,3,1,4, and player 2 wins.
        for (int write = 0; write < tempScoreArray.GetLength(0) - 1; write++)
        {
            float tempPlayerNr = 0, tempScore = 0;

            for (int sort = 0; sort < tempScoreArray.GetLength(0) - 1; sort++)
            {
                if (tempScoreArray[sort, 1] < tempScoreArray[sort + 1, 1])
                {
                    tempPlayerNr = tempScoreArray[sort + 1, 0];
                    tempScore = tempScoreArray[sort + 1, 1];
                    tempScoreArray[sort + 1, 0] = tempScoreArray[sort, 0];
                    tempScoreArray[sort + 1, 1] = tempScoreArray[sort, 1];
                    tempScoreArray[sort, 0] = tempPlayerNr;
                    tempScoreArray[sort, 1] = tempScore;
                }
            }
        }

        firstplace = tempScoreArray[0, 0];

        SetFirstPlace();
    }

    public void SetFirstPlace()
    {
        string PlayerString = string.Empty;
        GameObject PlayerGO = null;
        Debug.Log("Firstplace = " + firstplace);
        // firstplace is a float taken from the array and matched against 1 to 4; any other value
        // leaves PlayerGO null.
        if (firstplace == 1)
        {
            PlayerGO = Player1;
            PlayerString = "Red Player has won";
            Debug.Log("Red Player");
        }
        if (firstplace == 2)
        {
            PlayerGO = Player2;
            PlayerString = "Blue Player has won";
            Debug.Log("blue Player");
        }
        if (firstplace == 3)
        {
            PlayerGO = Player3;
            PlayerString = "Yellow Player has won";
            Debug.Log("Yellow Player");
        }
        if (firstplace == 4)
        {
            PlayerGO = Player4;
            PlayerString = "Pink Player has won";
            Debug.Log("Pink Player");
        }
        SetPosandText(PlayerGO, FirstPlace, PlayerString, 0);
    }
    public void SetPosandText(GameObject GO, GameObject Place, string Text, int placment)
    {
        if (GO == null)
        {

            Debug.Log("Go = null");
        }
        if (Place == null)
        {
            Debug.Log("Place = null");
        }
        GO.transform.position = new Vector3(Place.transform.position.x, Place.transform.position.y, Place.transform.position.z);

        GameObject Canvas = GameObject.Find("Canvas");

        // The text slot is chosen by position among the Text components under the object named
        // "Canvas", so placment 0 writes to the first one in hierarchy order.
        UnityEngine.UI.Text[] textValuePlacement = Canvas.GetComponentsInChildren<UnityEngine.UI.Text>();
        textValuePlacement[placment].text = Text;
    }
    // Update is called once per frame
    void Update()
    {
        GetWinner();
        if (Timer > 0)
        {
            Timer -= Time.deltaTime;
            Debug.Log("SCORE TIMER : " + Timer);
        }
        if (Timer < 0)
        {
            loadSceneScript.ChangeScene("MainMenu");
            TournamentMode.Activate = false;
            // Resetting the timer stops this branch from calling ChangeScene again on the frames
            // that follow.
            Timer = 15f;
        }
    }
}
