 /*
  * Destroys the popup once the animator's current clip on layer 0 has played, and sets the text on
  * the animator's Text component.
  */
 using UnityEngine;
 using UnityEngine.UI;
 
 public class FloatingText : MonoBehaviour
 {
     public Animator animator;
     Text textComponent;
     
     void OnEnable()
     {
         AnimatorClipInfo[] clipInfo = animator.GetCurrentAnimatorClipInfo(0);
         Destroy(gameObject, clipInfo[0].clip.length);
         
         textComponent = animator.GetComponent<Text>();
     }
     
     public void SetText(string text){
         textComponent.text = text;
     }
 }
