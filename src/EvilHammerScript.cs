/*
 * Keeps a hammer item floating above its owning player and swings it back and forth. Any other
 * player it touches is stunned: their PlayerController is disabled and a stun effect is parented
 * to them. When ItemScript's duration ends or EndPowerUp is called, it invokes ResetAction, which
 * re-enables those controllers and destroys the effects before the item is deactivated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EvilHammerScript : MonoBehaviour
{
    private Vector3 rotationDir = new Vector3(0, 0, 1);
    private int currentRotationDir = -1;
    public float swapTimer = 0.5f;
    private ItemScript itemScript;
    private GameObject owningPlayer;
    private float currentSwapTimer;
    public int rotationSpeed = 30;
    public GameObject stunFxPrefab;
    private List<GameObject> disabledPlayerList;
    private List<GameObject> stunFx;

    // Start is called before the first frame update
    void Start()
    {
        itemScript = gameObject.GetComponent<ItemScript>();
        owningPlayer = itemScript.owningPlayer;
        // Starting at half the swap time makes the first swing half as long, so the hammer swings
        // evenly either side of its start angle; with swapTimer 0.5 it first reverses after 0.25
        // s, then every 0.5 s.
        currentSwapTimer = swapTimer / 2;
        disabledPlayerList = new List<GameObject>();
        stunFx = new List<GameObject>();
        itemScript.ResetAction = () => Reset();
    }

    private void Reset()
    {
        foreach (GameObject player in disabledPlayerList)
        {
            player.GetComponent<PlayerController>().enabled = true;
        }
        // Walks backwards so RemoveAt never shifts an entry that has not been destroyed yet.
        for (int i = stunFx.Count - 1; i >= 0; i--)
        {
            Destroy(stunFx[i]);
            stunFx.RemoveAt(i);
        }
    }

    // Update is called once per frame
    void Update()
    {
        gameObject.transform.position = new Vector3(owningPlayer.transform.position.x, owningPlayer.transform.position.y + 0.5f, owningPlayer.transform.position.z);
        // Yaw is pinned to the owner's facing plus 90 each frame while x and z are kept, so the
        // Rotate below accumulates the swing on the local z axis.
        gameObject.transform.rotation = Quaternion.Euler(gameObject.transform.eulerAngles.x, owningPlayer.transform.eulerAngles.y + 90, gameObject.transform.eulerAngles.z);

        gameObject.transform.Rotate(rotationDir * currentRotationDir, rotationSpeed * Time.deltaTime);
        currentSwapTimer += Time.deltaTime;

        if (currentSwapTimer > swapTimer)
        {
            //Hammer should swing back and forth.
            currentRotationDir *= -1;
            currentSwapTimer = 0;
        }
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            if (other.gameObject != owningPlayer)
            {
                // A player already in the list is skipped, so touching the hammer again does not
                // add a second stun effect.
                if (!disabledPlayerList.Contains(other.gameObject))
                {
                    disabledPlayerList.Add(other.gameObject);
                    other.gameObject.GetComponent<PlayerController>().enabled = false;
                    GameObject fx = Instantiate(stunFxPrefab, other.transform);
                    stunFx.Add(fx);
                }
            }
        }
    }

}
