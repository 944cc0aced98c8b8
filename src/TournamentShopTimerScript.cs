/*
 * While tournament mode is on, waits 15 seconds in the shop, then loads the next tournament map
 * and advances TournamentMode's map index.
 */
using UnityEngine;

public class TournamentShopTimerScript : MonoBehaviour
{
    private float Timer;
    LoadSceneScript loadSceneScript;
    // Start is called before the first frame update
    void Start()
    {
        Timer = 15f;
        loadSceneScript = FindObjectOfType<LoadSceneScript>();
    }

    // Update is called once per frame
    void Update()
    {
        if (TournamentMode.Activate) {
            if (Timer > 0)
            {
                Timer -= Time.deltaTime;
            }
            else if (Timer < 0)
            {
                TournamentMode.ShopDone = true;
                string Scenename;
                if (TournamentMode.NextMap == "MainMenu")
                {
                    Debug.Log("The END");
                    Scenename = TournamentMode.NextMap;
                }
               else
               {
                    Scenename = TournamentMode.NextMap;
               }
                loadSceneScript.ChangeScene(Scenename);
                
                Debug.Log("Before :"+ TournamentMode.GetMapNumberBeingPlayed);
                TournamentMode.SetMapNumberBeingPlayed = 1;
                Debug.Log("After :" + TournamentMode.GetMapNumberBeingPlayed);
                TournamentMode.ShopDone = false;
                Timer = 15f;

                // After loading map 0, StartTournament leaves the index at 1. The three shop
                // visits load maps 1, 2 and 3 and step the index to 2, 3 and 4. At 4 the
                // tournament is marked finished, so the next placement screen goes to MainMenu
                // instead of the Shop.
                if (TournamentMode.GetMapNumberBeingPlayed == 4) {
                    TournamentMode.TournamentisDone();
                }
            }
        }
    }
}
