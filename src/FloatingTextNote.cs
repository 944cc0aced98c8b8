/*
 * Animates a popup text: over travelTime seconds it rises height units and its alpha falls as 1 −
 * t², so at half time it is 37.5 units up with alpha 0.75. After that it holds full height and
 * zero alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatingTextNote : MonoBehaviour {
    public float height = 75;
    public float travelTime = 0.5f;
    private Text text;
    private Vector3 startPos;
    private float currentTime;

    void Start() {
        text = gameObject.GetComponent<Text>();
        startPos = transform.position;
    }
    
    void Update() {
        currentTime += Time.deltaTime;
        float normalizedTime = currentTime / travelTime;
        normalizedTime = Mathf.Clamp(normalizedTime, 0, 1);

        text = gameObject.GetComponent<Text>();
        Color textColor = text.color;
        text.color = new Color(textColor.r, textColor.g, textColor.b, (1 - normalizedTime * normalizedTime));
        transform.position = startPos + Vector3.up * height * normalizedTime;
    }
}
