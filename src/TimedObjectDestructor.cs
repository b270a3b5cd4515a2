using UnityEngine;

/// <summary>
/// Destroys its object once TimeBeforeDestroy seconds have passed; callers may set the time right
/// after adding the component.
/// </summary>
public class TimedObjectDestructor : MonoBehaviour {
    public float TimeBeforeDestroy = 5f;
    private float age;

    void Update() {
        age += Time.deltaTime;
        if (age >= TimeBeforeDestroy) {
            Destroy(gameObject);
        }
    }
}
