/*
 * Shows the standings between tournament maps, then moves on. Each frame, SetPlaces ranks the four
 * TournamentMode scores. The four place methods turn each ranked player number into a model and a
 * colour name and pass them to SetPosandText, which moves the model onto its podium marker and
 * fills the matching serialized Text slot. After 5 seconds, Update loads the Shop, or MainMenu
 * once TournamentMode reports the tournament finished.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TournamentModePlacment : MonoBehaviour
{
    [SerializeField]
    private GameObject FirstPlace;
    [SerializeField]
    private GameObject SecondPlace;
    [SerializeField]
    private GameObject ThirdPlace;
    [SerializeField]
    private GameObject ForthPlace;
    [SerializeField]
    private GameObject Player1;
    [SerializeField]
    private GameObject Player2;
    [SerializeField]
    private GameObject Player3;
    [SerializeField]
    private GameObject Player4;
    [SerializeField]
    private Text[] textValuePlacement;
    private float firstplace;
    private float secondplace;
    private float thirdplace;
    private float forthplace;
    private LoadSceneScript loadSceneScript;
    /// <summary>
    /// Counts down from 5 here; the later reset to 15 only matters if this object lives past the
    /// scene change.
    /// </summary>
    private float Timer;
    // Start is called before the first frame update
    void Start()
    {
        loadSceneScript = FindObjectOfType<LoadSceneScript>();
        firstplace = 0;
        secondplace = 0;
        thirdplace = 0;
        forthplace = 0;
        Timer = 5f;
    }

    public void SetPlaces()
    {
        int numOfPlayers = 4;
        // Rows hold a player number and a score, so both move together during the sort.
        float[,] tempScoreArray = new float[numOfPlayers, 2];

        for (int i = 0; i < numOfPlayers; i++)
        {
            tempScoreArray[i, 0] = i + 1;
            tempScoreArray[i, 1] = TournamentMode.GetScore(i);
        }

        // A descending bubble sort with a strict comparison, so ties keep the lower player number
        // ranked higher. For example, scores 3,0,3,1 give the order 1,3,4,2.
        for (int write = 0; write < tempScoreArray.GetLength(0)-1; write++)
        {
            float tempPlayerNr = 0, tempScore = 0;

            for (int sort = 0; sort < tempScoreArray.GetLength(0)-1; sort++)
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

        // Logs the raw scores in player order, not ranked order.
        for (int i = 0; i < numOfPlayers; i++) {
            Debug.Log("Player"+(i+1)+" has "+TournamentMode.GetScore(i) + " Score!");
        }
        firstplace = tempScoreArray[0, 0];
        secondplace = tempScoreArray[1, 0];
        thirdplace = tempScoreArray[2, 0];
        forthplace = tempScoreArray[3, 0];

        SetFirstPlace();
        SetSecondPlace();
        SetThirdPlace();
        SetForthPlace();
    }

    public void SetFirstPlace()
    {
        string PlayerString = string.Empty;
        GameObject PlayerGO = null;

        // Values 1 to 4 stand for Red, Blue, Yellow and Pink, and the same mapping repeats in each
        // place method.
        if (firstplace == 1)
        {
            PlayerGO = Player1;
            PlayerString = "Red Player";
        }
        if (firstplace == 2)
        {
            PlayerGO = Player2;
            PlayerString = "Blue Player";
        }
        if (firstplace == 3)
        {
            PlayerGO = Player3;
            PlayerString = "Yellow Player";
        }
        if (firstplace == 4)
        {
            PlayerGO = Player4;
            PlayerString = "Pink Player";
        }
        SetPosandText(PlayerGO, FirstPlace, PlayerString, 0);
    }

    public void SetSecondPlace()
    {
        string PlayerString = string.Empty;
        GameObject PlayerGO = null;
        if (secondplace == 1)
        {
            PlayerGO = Player1;
            PlayerString = "Red Player";
        }
        if (secondplace == 2)
        {
            PlayerGO = Player2;
            PlayerString = "Blue Player";
        }
        if (secondplace == 3)
        {
            PlayerGO = Player3;
            PlayerString = "Yellow Player";
        }
        if (secondplace == 4)
        {
            PlayerGO = Player4;
            PlayerString = "Pink Player";
        }
        SetPosandText(PlayerGO, SecondPlace, PlayerString, 1);
    }

    public void SetThirdPlace()
    {
        string PlayerString = string.Empty;
        GameObject PlayerGO = null;
        if (thirdplace == 1)
        {
            PlayerGO = Player1;
            PlayerString = "Red Player";
        }
        if (thirdplace == 2)
        {
            PlayerGO = Player2;
            PlayerString = "Blue Player";
        }
        if (thirdplace == 3)
        {
            PlayerGO = Player3;
            PlayerString = "Yellow Player";
        }
        if (thirdplace == 4)
        {
            PlayerGO = Player4;
            PlayerString = "Pink Player";
        }

        SetPosandText(PlayerGO, ThirdPlace, PlayerString, 2);
    }

    public void SetForthPlace()
    {
        string PlayerString = "First Place";
        // For fourth place only the model matters, because SetPosandText returns before it uses
        // the text or the marker.
        GameObject PlayerGO = null;
        if (forthplace == 1)
        {
            PlayerGO = Player1;
        }
        if (forthplace == 2)
        {
            PlayerGO = Player2;
        }
        if (forthplace == 3)
        {
            PlayerGO = Player3;
        }
        if (forthplace == 4)
        {
            PlayerGO = Player4;
        }
        SetPosandText(PlayerGO, ForthPlace, PlayerString, 3);
    }
    public void SetPosandText(GameObject GO, GameObject Place, string Text, int placment)
    {
        // Index 3 returns at once, so the fourth-ranked model stays where it is and only
        // textValuePlacement slots 0 to 2 are written. The array therefore needs at least three
        // entries.
        if (placment >=3)
        {
            return;
        }
        // Moves the model onto the marker's world position, so GO and Place must both be set in
        // the Inspector.
        GO.transform.position = new Vector3(Place.transform.position.x, Place.transform.position.y, Place.transform.position.z);

        

        textValuePlacement[placment].text = Text;
    }

        // Update is called once per frame
        void Update()
    {
      
        SetPlaces();
        if (Timer > 0)
        {
            Timer -= Time.deltaTime;

            GameObject Canvas = GameObject.Find("Canvas");

            Text[] textValuePlacement = Canvas.GetComponentsInChildren<Text>();

        }
        if (Timer < 0)
        {

            // The shop timer sets the finished flag after it loads the fourth map. Only the
            // standings shown after that map lead to MainMenu; earlier ones go to the Shop.
            if (!TournamentMode.getTorunametStatus)
            {
                loadSceneScript.ChangeScene("Shop");
                Timer = 15f;
            }
 
            if (TournamentMode.getTorunametStatus)
            {
                loadSceneScript.ChangeScene("MainMenu");
                Timer = 15f;
            }
        }
    }
}
