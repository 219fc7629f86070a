/*
 * Moves this object to the main camera's position and angles every LateUpdate, finding the camera
 * on first need and again after it is destroyed. It also destroys that camera's AudioListener
 * unless the camera is this object.
 */
using UnityEngine;

public class SingleAudioListner : MonoBehaviour {
    Transform _transform;

    Transform _target;

    void Awake() {
        _transform = transform;
    }

    void Start() {
        gameObject.GetComponent<AudioListener>(true);
    }

    void LateUpdate() {
        if (_target == null) {
            var cam = Camera.main;
            if (cam != null) {
                _target = cam.transform;
                var listener = cam.GetComponent<AudioListener>();
                if (_target != _transform) Destroy(listener);
            }
        }

        if (_target == null) return;

        _transform.ChangePosition(_target.position);
        _transform.ChangeAngles(_target.eulerAngles);
    }
}
