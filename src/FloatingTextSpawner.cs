 using UnityEngine;
 
 public class FloatingTextSpawner : MonoBehaviour
 {
     public FloatingText popupText;
     
     private static GameObject canvas;
     
     public void Start(){
         canvas = GameObject.Find("Canvas");
     }
     
     /// <summary>
     /// Instantiates the popup under the object named Canvas found in Start, places it at the
     /// screen point of the given world transform and sets its text.
     /// </summary>
     public void CreateFloatingText(string text, Transform location) {
        
        var instance = Instantiate(popupText, Vector3.zero, Quaternion.identity);
        Vector2 screenPosition = Camera.main.WorldToScreenPoint(location.position);
        
        // False means worldPositionStays is off, so the popup takes its local values under the
        // canvas; the screen position is set next.
        instance.transform.SetParent(canvas.transform, false);
        instance.transform.position = screenPosition;
        
        instance.SetText(text);
    }
 }
