using System;
using UnityEngine;

public class ItemScript : MonoBehaviour
{
    public float itemDuration = 7.0f;
    public GameObject owningPlayer;
    private float itemTimer;
    public Action ResetAction;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        itemTimer += Time.deltaTime;
        // Once the duration passes, the reset and deactivation repeat every frame the object is
        // still active; SetActive(false) stops Update, so it runs only once.
        if (itemTimer >= itemDuration)
        {
            ResetAction?.Invoke();
            gameObject.SetActive(false);
        }
    }

    public void EndPowerUp()
    {
        // Ending early runs the same reset as expiry, so stunned players are released either way.
        ResetAction?.Invoke();
        gameObject.SetActive(false);
    }
}
