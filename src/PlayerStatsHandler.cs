/*
 * Holds one player's stats, material and death handling. Start copies the serialized initial
 * values into the live stats. PlayerController reads Speed each frame, and other scripts change
 * stats through the setters and reset methods. Setting Health to zero or below runs IsDead and
 * then KillPlayer, which disables movement and the listed components, awards bomb-drop points
 * through ScoreMotor and lowers PlayersPlaying.PlayersAlive once per death.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerStatsHandler : MonoBehaviour {
    [SerializeField]
     public Material[] material;
    Renderer renderer;
    public GameObject myItem;
    private float speed;
    private float damage;
    public float health;
    private float jumpForce;
    private bool canJump;
    private bool ignoreFall = false;
    private bool actionBool = false;
	private bool BirdImunity = false;
    private bool Fastspeedm8 = false;
    [SerializeField]
    private float initialSpeed;
    [SerializeField]
    private float initialDamage;
    [SerializeField]
    public float initialHealth;
    [SerializeField]
    private float initialJumpForce;
    [SerializeField]
    private int playerNumber;
    [SerializeField]
    private MonoBehaviour[] disableGameObjects;
    [SerializeField]
    private GameObject Deathdicable;
    private bool isplayerdead = false;
    private Transform transform;
    private Transform temp;
    [SerializeField]
    private bool PlayingBombDrop;

    private bool canbeTargeted = true;

    private ScoreMotor scoreMotor;
    // Use this for initialization
    void Start () {
        renderer = GetComponent<Renderer>();
        renderer.enabled = true;
        renderer.sharedMaterial = material[0];
        Speed = initialSpeed;
        Damage = initialDamage;
        // A non-positive initial health falls back to 1, so the Health setter does not kill the
        // player at start.
        if (initialHealth > 0)
        {
            Health = initialHealth;
        }
        else
        {
            Health = 1;
        }
        
        JumpForce = initialJumpForce;
        transform = this.gameObject.GetComponent<Transform>();

        // Needs a ScoreMotor in the scene, because the check below and KillPlayer use it without a
        // null check.
        scoreMotor = FindObjectOfType<ScoreMotor>();

         // A player number that PlayersPlaying has not registered as active gets KillEffect at
         // start.
         if(PlayersPlaying.GetPlayerActive(playerNumber) == false){
             scoreMotor.KillEffect(PlayerNumber);
        }
    }
    #region GetSetFunctions
    public float Speed {

        get{
            return speed;
        }
        set
        {
            speed = value;
        }
    }

    public float Damage {
        
        get {
            return damage;
        }
        set
        {
            damage = value;
        }
    }

    public float JumpForce {

        get
        {
            return jumpForce;
        }
        set
        {
            jumpForce = value;
        }
    }

    public float Health {
        get {
            return health;
        }
        // Every assignment reruns IsDead, even one that lowers health further on a dead player, so
        // KillPlayer can run more than once. The isplayerdead flag keeps the death log and the
        // alive count from repeating.
        set {
            Debug.Log("Set Health");
            health = value;
            if (IsDead(health))
            {
                KillPlayer();
            }
        }
    }
    #endregion
    public void KillPlayer() {

		Debug.Log("Kill player! " + gameObject.transform.name);
        gameObject.GetComponent<PlayerMotor>().enabled = false;
        gameObject.GetComponent<PlayerController>().enabled = false;
        // Only the first death pays out; later hits on a dead player award nothing more.
        if (PlayingBombDrop == true && !isplayerdead)
        {
            scoreMotor.KillEffect(PlayerNumber);
            // i runs from 0 to 4 while the PlayersPlaying keys are 1 to 4. GetPlayerActive rejects
            // 0, so each active player from 1 to 4 gets one point, including the dying player's
            // own number when it is active.
            for (int i = 0; i < 5; i++)
            {
                if (PlayersPlaying.GetPlayerActive(i) == true)
                {
                    scoreMotor.ChangePoints(i, 1);
                }
                Debug.Log("kommer in i bombdrop Kill Player");
            }
        }
        if (!isplayerdead)
        {
            GameLogger.WriteStory("Player dead", "Player "+PlayerNumber+" died.");
            ReducePlayerNumber();
        }
        // Each listed component is turned off on every call, so the entries must be set in the
        // Inspector.
        for (int i = 0; i < disableGameObjects.Length; i++)

        {


            disableGameObjects[i].enabled = false;

        }
    }

    public void MakeInvisible() {
        gameObject.GetComponent<MeshRenderer>().enabled = false;
        gameObject.GetComponent<CapsuleCollider>().enabled = false;
    }
    
    /// <summary>
    /// Not a pure check: at zero or below it also deactivates Deathdicable and clears
    /// canbeTargeted, and nothing in this class sets canbeTargeted back.
    /// </summary>
    private bool IsDead(float health) {
        if(health <= 0) {
            Deathdicable.SetActive(false);
            canbeTargeted = false;
            return true;
        }
        return false;
    }

    public bool CanBetargeted {
        get {
            return canbeTargeted;
        }
    }
   private void ReducePlayerNumber(){
       // This runs only behind the isplayerdead check, so each player lowers the shared alive
       // count at most once, until PlayersPlaying.ResetPlayersAlive restores it.
       PlayersPlaying.PlayersAlive--;
      isplayerdead = true;
    }
    public int PlayerNumber {
        get {
            return playerNumber;
        }
        set {
            playerNumber = value;
        }
    }

    public bool ActionBool {
        get
        {
            return actionBool;
        }
        set
        {
            actionBool = value;
        }
    }
    public bool IgnoreFall {
        get
        {
            return ignoreFall;
        }
        set
        {
            ignoreFall = value;
        }
    }

    /// <summary>
    /// Multiplies the local scale, and ResetTrans with the same factor divides it back; for
    /// example, 2 turns scale 1 into 2 and then back to 1. A factor of 0 cannot be undone this way.
    /// </summary>
    public void ScaleTrans(float factor){
        gameObject.transform.localScale *= factor;
    }
    public void ResetTrans(float factor) {
        gameObject.transform.localScale /= factor;
    }
    
    public void ResetDamage() {
        damage = initialDamage;
    }

    public void ResetSpeed() {
        speed = initialSpeed;
    }

    public void ResetAll() {
        ResetDamage();
        ResetSpeed();
    }

    /// <summary>
    /// The playerNr argument is not read; which of the three methods is called decides the material
    /// index.
    /// </summary>
    public void SwapMaterial0(int playerNr){
        renderer.sharedMaterial = material[0];
    }

    public void SwapMaterial1(int playerNr) {
        renderer.sharedMaterial = material[1];
    }

    public void SwapMaterial2(int playerNr) {
        renderer.sharedMaterial = material[2];
    }

    public void FastasFuckBoy(){
        // Speed is set to an absolute 8 rather than scaled. NotFastAsFuckBoy restores initialSpeed
        // and clears the flag that GetFastSpeed reads.
        speed = 8;
        Fastspeedm8 = true;
    }

    public void NotFastAsFuckBoy(){
        speed = initialSpeed;
        Fastspeedm8 = false;
    }

    public bool GetFastSpeed{
        get{
            return Fastspeedm8;
        }
    }

	public bool UseBirdImunity
	{
		get 
		{
			return BirdImunity;
		}

		set 
		{
			BirdImunity = value;
		}
	}
}
