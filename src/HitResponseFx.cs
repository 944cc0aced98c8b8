using UnityEngine;
using UnityEngine.UI;

public class HitResponseFx : MonoBehaviour {
    public Image image;
    float currentTime;
    float endTime;
    float endGrow;
    float opacity;
    float startOpacity;
    Vector3 startScale;

    /// <summary>
    /// Can run before Start; Update rewrites only the alpha, so this color's RGB remains.
    /// </summary>
    public void SetColor(Color c) {
        image.color = c;
    }
    void Start()
    {
        // The effect lasts 0.75 s, grows by up to half its starting scale and fades from 0.6
        // opacity.
        startScale = transform.localScale;
        endGrow = 0.5f;
        startOpacity = 0.6f;
        opacity = 1;
        currentTime = 0;
        endTime = 0.75f;
    }

    void Update() {
        currentTime += Time.deltaTime;
        if (currentTime > endTime) {
            Destroy(this);
        }

        // Both growth and fade follow the square of elapsed time. Example: at 0.375 s the fraction
        // is 0.5, giving 1.125× scale and 0.45 opacity.
        transform.localScale = startScale * (1 + DurationPercent() * DurationPercent() * endGrow);
        opacity = startOpacity * (1 - DurationPercent() * DurationPercent());
        image.color = new Color(image.color.r, image.color.g, image.color.b, opacity);
    }

    float DurationPercent() {
        return currentTime / endTime;
    }
}
