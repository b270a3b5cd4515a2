using UnityEngine;

/// <summary>
/// Shrinks a thrown body part away smoothly, then destroys it.
/// </summary>
public class SmoothVanish : MonoBehaviour {
    /// <summary>
    /// Lerp factor per second toward zero scale.
    /// </summary>
    private const float VANISHSPEED = 2f;
    private const float VANISHEDSCALE = 0.01f;

    void Update() {
        transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, VANISHSPEED * Time.deltaTime);
        if (transform.localScale.sqrMagnitude < VANISHEDSCALE * VANISHEDSCALE) {
            Destroy(gameObject);
        }
    }
}
