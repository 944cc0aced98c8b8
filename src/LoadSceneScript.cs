/*
 * Changes scene in two ways. In tournament mode, ChangeScene starts a new log epoch and loads the
 * named scene at once; otherwise it starts a 3-second timer that loads build index 1. Separately,
 * when LoadingScreen is set, it loads loadingScreenName every 5 seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneScript : MonoBehaviour
{
    private float timer;
    private float LoadingScreenTimer;
    private bool timerOn;
    [SerializeField]
    private bool LoadingScreen;
    [SerializeField]
    private string loadingScreenName;

    private void Start()
    {
        timer = 3;
        timerOn = false;
        LoadingScreenTimer = 5;
    }


    public void ChangeScene(string sceneName)
    {
        if(TournamentMode.Activate)
        {
            GameLogger.StartNewEpoch();
            GameLogger.WriteStory("Load map", "Loading in scene " + sceneName + ".");
            SceneManager.LoadScene(sceneName);
        }

        if (!TournamentMode.Activate)
        {
            timerOn = true;
        }

    }

    void Update()
    {
        if (timerOn)
        {
            this.timer -= Time.deltaTime;
            
            if(timer < 0)
            {
                // sceneName plays no part on this path; the scene at build index 1 is loaded, and
                // because timerOn stays set the countdown restarts at 3.
                SceneManager.LoadScene(1);
                timer = 3;
            }
        }


        if (this.LoadingScreen)
        {
            LoadingScreenTimer -= Time.deltaTime;
            if (LoadingScreenTimer <= 0)
            {
                SceneManager.LoadScene(loadingScreenName);
                LoadingScreenTimer = 5;
            }
        }

    }
}
