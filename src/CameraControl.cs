using UnityEngine;

/// <summary>
/// Main camera: follows the living blendimal in x and y, is dragged with the left mouse button in
/// freehand mode, shakes on explosions and keeps the goal in view once the level is won.
/// </summary>
public class CameraControl : MonoBehaviour {
    public float followSpeed = 5f;
    /// <summary>
    /// World units the camera moves per pixel of mouse drag.
    /// </summary>
    public float dragSpeed = 0.1f;
    public float shakeTime = 0.6f;
    public float shakeAmount = 1.5f;
    public float shakeSpeed = 400f;

    private Vector3 startPosition;
    // Where the camera is without the shake.
    private Vector3 basePosition;
    private Transform blendimal;
    private Transform winTarget;
    private bool freehand = true;
    private bool dragging;
    private Vector3 lastMousePosition;
    private float shakeLeft;
    private Vector3 shakeOrigin;
    private float resetLeft;
    private float resetDuration;
    private Vector3 resetFrom;

    void Start() {
        startPosition = transform.position;
        basePosition = startPosition;
    }

    public void setBlendimalTransform(Transform blendimalTransform) {
        blendimal = blendimalTransform;
        freehand = false;
        dragging = false;
    }

    public void activateFreehand() {
        blendimal = null;
        freehand = true;
    }

    public void shakeCamera() {
        shakeLeft = shakeTime;
        // The noise is measured from its value now, so the jolt starts from the resting position.
        shakeOrigin = SmoothRandom.GetVector3(shakeSpeed);
    }

    public void setWinState(Transform goal) {
        winTarget = goal;
        dragging = false;
    }

    public void onMouseLeftDown() {
        if (freehand && !winTarget) {
            dragging = true;
            lastMousePosition = Input.mousePosition;
        }
    }

    public void onMouseLeftRelease() {
        dragging = false;
    }

    /// <summary>
    /// Moves back to where the camera started, over the given seconds; 0 jumps at once.
    /// </summary>
    public void resetCamera(float time) {
        resetFrom = basePosition;
        resetDuration = time;
        resetLeft = time;
        if (time <= 0) {
            basePosition = startPosition;
        }
    }

    void LateUpdate() {
        if (winTarget) {
            follow(winTarget.position);
        } else if (blendimal) {
            follow(blendimal.position);
        } else if (resetLeft > 0) {
            resetLeft -= Time.deltaTime;
            basePosition = Vector3.Lerp(startPosition, resetFrom, resetLeft / resetDuration);
        } else if (dragging) {
            // The world is grabbed, so the camera moves against the mouse.
            Vector3 mouse = Input.mousePosition;
            basePosition -= (mouse - lastMousePosition) * dragSpeed;
            lastMousePosition = mouse;
        }

        Vector3 shake = Vector3.zero;
        if (shakeLeft > 0) {
            shakeLeft -= Time.deltaTime;
            // Fades out over the shake time.
            shake = (SmoothRandom.GetVector3(shakeSpeed) - shakeOrigin) * shakeAmount * (shakeLeft / shakeTime);
            shake.z = 0;
        }
        transform.position = basePosition + shake;
    }

    private void follow(Vector3 target) {
        target.z = basePosition.z;
        basePosition = Vector3.Lerp(basePosition, target, followSpeed * Time.deltaTime);
    }
}
