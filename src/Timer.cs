using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Counts elapsed seconds upward from the serialized start value and shows them on the UI text.
/// </summary>
public class Timer : MonoBehaviour
{
    [SerializeField]
    int time;
    public Text timer;
    bool hasWinner;
    // Start is called before the first frame update
    void Start()
    {
        hasWinner = false;
        StartCoroutine("AddTime");
        // Restores normal time scale, since WaitForSeconds would stall while it is zero.
        Time.timeScale = 1;
    }

    // Update is called once per frame
    void Update()
    {
        timer.text = string.Empty + time;
    }
    IEnumerator AddTime()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            time += 1;
        }
    }

    
}
