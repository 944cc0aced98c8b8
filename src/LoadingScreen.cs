/*
 * Waits 5 seconds, then asks the scene's LoadSceneScript to change to sceneToLoad, restarting the
 * 5-second wait after each request.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour
{
    private float Timer;
    [SerializeField]
    private string sceneToLoad;
    private LoadSceneScript LSS; 

    void Start()
    {
        LSS= FindObjectOfType<LoadSceneScript>();
        this.Timer= 5;
    }

    
    void Update()
    {
        if(this.Timer > 0)
        {
            this.Timer -= Time.deltaTime;
        }
        if(this.Timer <= 0)
        {
            LSS.ChangeScene(sceneToLoad);
            this.Timer= 5;
        }
    }
}
