/*
 * Lets one player choose steal, kill or defend once per turn; kill and defend are allowed only
 * when the player's points cover the costs on TurnHandler. While PlayerStatsHandler.ActionBool is
 * false, each frame it rechecks affordability, greys out unaffordable buttons and watches the A, B
 * and X buttons. The first accepted press sets ActionBool and passes the choice to TurnHandler.
 * The Y button or the E key spawns the player's stored item through ItemHandler, whatever the turn
 * state.
 */
using UnityEngine;
using UnityEngine.UI;

public class KillStealDefendController : MonoBehaviour
{
    /// <summary>
    /// 1-based, matching the input and button object names; the item array is indexed with
    /// playerNumber - 1.
    /// </summary>
    private int playerNumber;
    private PlayerStatsHandler playerStatsHandler;
    private TurnHandler turnHandler;
    private ScoreMotor scoreMotor;
    private bool[] canPush;
    private bool showAction;
    ItemHandler itemHandler;

    /// <summary>
    /// Index 0 is X (steal), 1 is A (kill), 2 is B (defend); canPush uses the same indices.
    /// </summary>
    private GameObject[] buttonImage;

	// Use this for initialization
	void Start ()
    {
        playerStatsHandler = gameObject.GetComponent<PlayerStatsHandler>();
        playerNumber = playerStatsHandler.PlayerNumber;

        turnHandler = GameObject.FindGameObjectWithTag("TurnHandler").GetComponent<TurnHandler>();
        scoreMotor = GameObject.FindGameObjectWithTag("ScoreSystem").GetComponent<ScoreMotor>();

        itemHandler = ItemHandler.Instance;

        buttonImage = new GameObject[3];

        buttonImage[0] = GameObject.Find("X_Button_"+playerNumber);
        buttonImage[1] = GameObject.Find("A_Button_" + playerNumber);
        buttonImage[2] = GameObject.Find("B_Button_" + playerNumber);

        canPush = new bool[3];

        canPush[0] = true;
        canPush[1] = false;
        canPush[2] = false;

        showAction = false;
    }

    // Check which actions the player can afford this turn
    private void CheckAffordableActions()
    {
        // Steal has no cost, so it is always allowed.
        canPush[0] = true;

        if (scoreMotor.GetPoints(playerNumber) >= turnHandler.killCost)
        {
            canPush[1] = true;
        }
        else
        {
            canPush[1] = false;
        }

        if (scoreMotor.GetPoints(playerNumber) >= turnHandler.defendCost)
        {
            canPush[2] = true;
        }
        else
        {
            canPush[2] = false;
        }
    }

    private void SetButtons()
    {
        // Only kill and defend buttons are recolored; the X button keeps its color.
        if (canPush[1])
        {
            buttonImage[1].GetComponent<Image>().color = Color.white;
        }
        else
        {
            buttonImage[1].GetComponent<Image>().color = Color.grey;
        }

        if (canPush[2])
        {
            buttonImage[2].GetComponent<Image>().color = Color.white;
        }
        else
        {
            buttonImage[2].GetComponent<Image>().color = Color.grey;
        }
    }

    // Update is called once per frame
    void Update ()
    {
        if (!playerStatsHandler.ActionBool)
        {
            CheckAffordableActions();
            SetButtons();
            // If several buttons go down on the same frame, the else-if order picks kill over
            // defend over steal.
            if (Input.GetButtonDown("ActionA_Player" + playerNumber) && canPush[1]==true)
            {
                playerStatsHandler.ActionBool = true;
                turnHandler.Kill(gameObject, false);
                Debug.Log("Player: "+ playerNumber+" has chosen to kill");
            }
            else if (Input.GetButtonDown("ActionB_Player" + playerNumber) && canPush[2] == true)
            {
                playerStatsHandler.ActionBool = true;
                turnHandler.Defend(gameObject, false);
                Debug.Log("Player: " + playerNumber + " has chosen to defend");
            }
            else if (Input.GetButtonDown("ActionX_Player" + playerNumber) && canPush[0] == true)
            {
                playerStatsHandler.ActionBool = true;
                turnHandler.Steal(gameObject, false);
                Debug.Log("Player: " + playerNumber + " has chosen to steal");
            }
        }
        // Every instance checks the E key, so one press spawns items for every player who holds
        // one.
        if (Input.GetButtonDown("ActionY_Player" + playerNumber) || (Input.GetKeyDown(KeyCode.E)))
        {
            if (itemHandler.playerItem[playerNumber-1] != null)
            {
                itemHandler.SpawnPlayerItem(playerNumber, gameObject);
                // Clearing the slot makes each item usable once.
                itemHandler.playerItem[playerNumber-1] = null;
            }
        }
    }
}
