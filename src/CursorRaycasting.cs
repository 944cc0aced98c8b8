/*
 * Lets up to four players click UI buttons with their cursors. When an active player presses A, it
 * raycasts the canvas at that player's cursor and invokes every hit button on layer 9. Shop
 * buttons are first told which player pressed them, and the Logic object's TransitionScene is
 * notified before each click fires.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(GraphicRaycaster))]
public class CursorRaycasting : MonoBehaviour
{
    private GraphicRaycaster raycaster;
    private PointerEventData pointerEventData;
    private EventSystem eventSystem;
    private TransitionScene logic;

    [SerializeField]
    AudioClip clickSoundFx;

    /// <summary>
    /// Indexed by player number minus one, so it needs an entry for each player from 1 to 4 who can
    /// become active.
    /// </summary>
    public Transform[] cursors;

    void Start()
    {
        raycaster = GetComponent<GraphicRaycaster>();
        eventSystem = GetComponent<EventSystem>();
        logic = GameObject.Find("Logic").GetComponent<TransitionScene>() ;
    }

    void Update()
    {

        for (int i = 1; i <= 4; i++ ){
            if (Input.GetButtonDown("ActionA_Player" + i)  && PlayersPlaying.GetPlayerActive(i))
            {
                SimulatePress(i);
                // The click sound plays on every A press by an active player, even when the
                // raycast hits no button.
                AudioSource.PlayClipAtPoint(clickSoundFx,Camera.main.transform.position);
            }
        }
        
    }

    void SimulatePress(int playerNr)
    {
        pointerEventData = new PointerEventData(eventSystem);
        // The cursor transform's x and y are used directly as the pointer's screen position.
        pointerEventData.position = new Vector2(cursors[playerNr - 1].position.x, cursors[playerNr - 1].position.y);

        List<RaycastResult> results = new List<RaycastResult>();
        raycaster.Raycast(pointerEventData, results);

        foreach (RaycastResult result in results)
        {
            // Every matching result is handled, so overlapping buttons on this layer all fire from
            // one press, each after RegisterPlayerPress.
            if (result.gameObject.layer == 9)
            {
                Button button = result.gameObject.GetComponent<Button>();

                if (result.gameObject.tag == "shop")
                {
                    result.gameObject.GetComponent<SampleButton>().SetPlayerId(playerNr);
                }
                    

                // Call that the player pressed a button on the transition script
                logic.RegisterPlayerPress(playerNr);

                button.onClick.Invoke();
            }

            
        }
    }
}
