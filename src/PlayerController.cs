/*
 * Reads one player's input each frame, turns it into a velocity and hands it to PlayerMotor, which
 * applies it in the physics step. The player number comes from PlayerStatsHandler and selects both
 * the input axes and the slot in ItemHandler's item array. Speed is read from the same handler
 * every frame, so a speed change elsewhere takes effect on the next Update. The item button uses
 * the held item through ItemHandler and then clears that player's slot.
 */
using UnityEngine;



[RequireComponent(typeof(PlayerMotor))]
public class PlayerController : MonoBehaviour {
    private int playerNumber;

    private Animator anim;
    private PlayerStatsHandler playerStatsHandler;
    private PlayerMotor playerMotor;
    private Rigidbody rigidBody;
    public LayerMask groundLayers;

    PowerUpSpawner powerUpSpawner;
    ItemHandler itemHandler;

    
    // Use this for initialization
    void Start() {
        playerMotor = GetComponent<PlayerMotor>();
        anim = GetComponent<Animator>();
        playerStatsHandler = GetComponent<PlayerStatsHandler>();
        playerNumber = playerStatsHandler.PlayerNumber;
        rigidBody = GetComponent<Rigidbody>();
        // Needs an object tagged "PowerUpManager" in the scene, or Start throws. The item handler
        // is the kept one, not a copy a reloaded scene is about to destroy.
        powerUpSpawner = GameObject.FindGameObjectWithTag("PowerUpManager").GetComponent<PowerUpSpawner>();
        itemHandler = ItemHandler.Instance;

        if (anim != null) {
             anim.SetBool("IdleTrigger",true);
            }
    }
    
    /// <summary>
    /// The motor keeps applying its last velocity every physics step, so a zero velocity is sent
    /// here to stop a disabled controller's player from drifting.
    /// </summary>
    public void OnDisable() {
		playerMotor.Move(new Vector3(0,0,0));
		
	}

    // Update is called once per frame
    void Update() {

        float xMov = Input.GetAxisRaw("Horizontal_Player"+playerNumber);
        float yMov = Input.GetAxisRaw("Vertical_Player"+playerNumber);

        Vector3 horzMovement = Vector3.right * xMov;
        Vector3 verMovement = Vector3.forward * yMov;

        // Normalizing keeps diagonal input from being faster. For example, x=1 and y=1 give
        // (0.707,0,0.707)×Speed instead of a vector of length 1.41×Speed. Zero input stays zero.
        Vector3 velocity = (horzMovement + verMovement).normalized * playerStatsHandler.Speed;

            if (anim != null)
        {
                
            if (velocity != Vector3.zero)
            {
                 anim.SetBool("MovementTrigger", true);
                anim.SetBool("IdleTrigger", false);
            }
            else
            {                                   
                anim.SetBool("IdleTrigger", true);
                anim.SetBool("MovementTrigger", false);
            }
        }

		playerMotor.Move(velocity);

        // The E key is not tied to a player number, so every enabled controller reacts to it.
        if (Input.GetButtonDown("ActionY_Player" + playerNumber) || Input.GetKeyDown(KeyCode.E)) {
            // The index is playerNumber - 1, so player numbers 1 to 4 use slots 0 to 3.
            if (itemHandler.playerItem[playerNumber - 1] != null)
            {
                itemHandler.SpawnPlayerItem(playerNumber, playerStatsHandler.gameObject);
                itemHandler.playerItem[playerNumber - 1] = null;
            }
        }
    }
}
