/*
 * Plays clickFx once through myFx when ClickSound is called, without stopping other clips on that
 * source.
 */
using UnityEngine;
using UnityEngine.UI;

public class buttonFX : MonoBehaviour
{
    public AudioSource myFx;
    public AudioClip clickFx;
    
    public void ClickSound()
    {
        myFx.PlayOneShot(clickFx); 
    }
}
