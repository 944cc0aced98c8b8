/*
 * Moves one player's menu cursor with that player's axes, scaled by Speed, once PlayersPlaying
 * marks the player active. While the menu loading screen flag is set, releasing Start marks the
 * player active. All of this state lives in the static PlayersPlaying class.
 */
using UnityEngine;

public class CursorController : MonoBehaviour
{
    [SerializeField]
    private GameObject image;
    [SerializeField]
    private float speed = 2.5f;
    [SerializeField]
    private int playerNr = 1;

    public float Speed
    {
        get
        {
            return speed;

        }
        set
        {
            speed = value;
        }
    }

    private void Update()
    {


        // The first cursor to update resets PlayersPlaying and sets the flag, so the reset runs
        // once for all cursors rather than once per cursor.
        if (!PlayersPlaying.LookatOnetimeUsed)
        {
            PlayersPlaying.SetFalse();
            PlayersPlaying.LookatOnetimeUsed = true;
        }

        if (PlayersPlaying.GetPlayerActive(playerNr))
        {
            ActivateImage();
            float x = Input.GetAxisRaw("Horizontal_Player" + playerNr);
            float y = Input.GetAxisRaw("Vertical_Player" + playerNr);

            Vector3 directionX = Vector3.right * x * Speed;
            Vector3 directionY = Vector3.up * y * Speed;



            transform.Translate((directionX + directionY) * Time.deltaTime);
        }

        if (PlayersPlaying.GetMenuLoadingScreen)
        {
            if (Input.GetButtonUp("ActionStart_Player" + playerNr))
            {
                PlayersPlaying.SetActivePlayer(playerNr);
            }
            
        }


       
    }

    void ActivateImage()
    {
        // Only ever shows the image, and only if PlayersPlaying reports it active for this player;
        // nothing here hides it again.
        if (PlayersPlaying.GetImageActive(playerNr))
        {
            image.SetActive(true);
        }
    }


}
