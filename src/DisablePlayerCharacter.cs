/*
 * On start, switches off each assigned player object and icon whose player is inactive in
 * PlayersPlaying, matching array index i to player number i + 1.
 */
using UnityEngine;

public class DisablePlayerCharacter : MonoBehaviour
{
    [SerializeField]
    private GameObject[] DisablePlayer;
    [SerializeField]
    private GameObject[] DisableIcon;
    void Start()
    {
        for(int i = 0; i < DisablePlayer.Length; i++)
        {
            // Only inactive players are changed; objects for active players keep the state the
            // scene gave them.
            if (!PlayersPlaying.GetPlayerActive(i+1))
            {
                DisablePlayer[i].SetActive(false);
                Debug.Log("Player" + (i+1) + " 'är inte uppkopplad");
            }
        }
        for (int i = 0; i < DisableIcon.Length; i++)
        {
            if (!PlayersPlaying.GetPlayerActive(i + 1))
            {
                DisableIcon[i].SetActive(false);
                Debug.Log("Icon" + (i + 1) + " 'är inte uppkopplad");
            }
        }
    }

    
}
