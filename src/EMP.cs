/*
 * Item effect that, on start, freezes every other object tagged Player, adds a stun effect to each
 * and shakes the camera once. A player is frozen by disabling its Car component, or its
 * PlayerController when it has no Car. The frozen players and the effect instances are kept in two
 * lists. Reset is wired into ItemScript.ResetAction and uses these lists to re-enable the same
 * kind of component and destroy every effect. Reset depends on Start having run, because the lists
 * are created there.
 */
using System.Collections.Generic;
using UnityEngine;

public class EMP : MonoBehaviour
{

    private ItemScript itemScript;
    private GameObject owningPlayer;
    private List<GameObject> disabledPlayerList;
    private GameObject[] tempPlayerList;
    private List<GameObject> stunFx;
    public GameObject stunFxPrefab;

	// Use this for initialization
	void Start ()
    {
        itemScript = gameObject.GetComponent<ItemScript>();
        owningPlayer = itemScript.owningPlayer;
        disabledPlayerList = new List<GameObject>();
        stunFx = new List<GameObject>();

        itemScript.ResetAction = () => { Reset(); };

        // The array's final length comes from the search result on the next line, not from this
        // size.
        tempPlayerList = new GameObject[4];

        tempPlayerList = GameObject.FindGameObjectsWithTag("Player");


        for (int i = 0; i < tempPlayerList.Length; i++)
        {
            Debug.Log(i);

            // The owner is skipped, so only opponents end up in disabledPlayerList.
            if (tempPlayerList[i] != owningPlayer)
            {
                disabledPlayerList.Add(tempPlayerList[i]);

                // Players with a Car component are frozen through it and the rest through
                // PlayerController. Reset repeats this same test to choose what to re-enable.
                if (tempPlayerList[i].gameObject.GetComponent<Car>() == null)
                {  
                    tempPlayerList[i].gameObject.GetComponent<PlayerController>().enabled = false;
                }
                else
                {
                    tempPlayerList[i].gameObject.GetComponent<Car>().enabled = false;
                    Debug.Log("Car");
                }
                
                // Each effect is parented to its player's transform, so it follows that player
                // until Reset destroys it.
                GameObject tempStunFX = Instantiate(stunFxPrefab, tempPlayerList[i].transform);
                stunFx.Add(tempStunFX);


            }
        }
        EZCameraShake.CameraShaker.Instance.ShakeOnce(4f, 4f, 0.1f, 1f);
    }

    private void Reset()
    {
        foreach (GameObject disabledPlayer in disabledPlayerList)
        {
            if (disabledPlayer.gameObject.GetComponent<Car>() == null)
            {
                disabledPlayer.GetComponent<PlayerController>().enabled = true;
            }
            else
            {
                disabledPlayer.gameObject.GetComponent<Car>().enabled = true;
            }
        }

        // Walks backwards so that RemoveAt does not shift the entries still to be visited.
        for (int i = stunFx.Count - 1; i >= 0; i--)
        {
            Destroy(stunFx[i]);
            stunFx.RemoveAt(i);
        }
    }
}
