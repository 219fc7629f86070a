/*
 * Sends a named message to a chosen GameObject when one selected event fires on this component, so
 * a trigger, lifecycle, collision or UI event can call a method without extra code. Each event
 * handler checks actionType and, on a match, calls Send. OnDestroy is the exception and calls
 * SendReflection instead. Both resolve the receiver the same way and can target the receiver alone
 * or every object under it.
 */
using UnityEngine;
using Vellatix;

public class ActionMessage : MonoBehaviour {
    /// <summary>
    /// Unity saves enum fields as their numbers, so renumbering these values changes which event
    /// existing components react to.
    /// </summary>
    public enum ActionType {
	    OnTriggerEnter = 1,
        OnTriggerExit = 2,
        OnCollisionEnter = 3,
        OnCollisionExit = 4,
        OnEnable = 5,
        OnDisable = 6,
        Awake = 7,
        Start = 8,
        OnDestroy = 9,
        OnApplicationQuit = 10,
        OnSceneShow = 11,
        OnSceneHide = 12,
        OnMessage = 13,
        OnShow = 14,
        OnHide = 15,
        OnClick = 16,
        OnPress = 17,
    }

    /// <summary>
    /// With includeChildren set, the message goes to the receiver and every descendant;
    /// includeInactive then also reaches inactive ones.
    /// </summary>
    public bool includeChildren;
    public bool includeInactive;
    public GameObject receiver;
    public string receiverKeyPoint;
    public string function;
    public ActionType actionType = ActionType.Start;
    /// <summary>
    /// DontRequireReceiver keeps SendMessage silent when no component on the target has the method.
    /// </summary>
    public SendMessageOptions messageOptions = SendMessageOptions.DontRequireReceiver;

    void Awake() {
        if (actionType == ActionType.Awake) Send();
    }

    void Start() {
        if (actionType == ActionType.Start) Send();
    }

    void OnEnable() {
        if(actionType == ActionType.OnEnable) Send();
    }

    void OnDisable() {
        if(actionType == ActionType.OnDisable) Send();
    }

    void OnDestroy() {
        if(actionType == ActionType.OnDestroy) SendReflection();
    }

    void OnApplicationQuit() {
        if(actionType == ActionType.OnApplicationQuit) Send();
    }

    void OnCollisionEnter(Collision collision) {
        if(actionType == ActionType.OnCollisionEnter) Send();
    }

    void OnCollisionExit(Collision collisionInfo) {
        if(actionType == ActionType.OnCollisionExit) Send();
    }

    void OnTriggerEnter(Collider other) {
        if(actionType == ActionType.OnTriggerEnter) Send();
    }

    void OnTriggerExit(Collider other) {
        if(actionType == ActionType.OnTriggerExit) Send();
    }

    /// <summary>
    /// These handlers are not engine callbacks; they run only when other code calls them or sends a
    /// message of this name to the object.
    /// </summary>
    void OnShow() { if (actionType == ActionType.OnShow) Send(); }
    void OnHide() { if (actionType == ActionType.OnHide) Send(); }

    public void OnClick() {
        if (actionType == ActionType.OnClick) Send();
    }

    /// <summary>
    /// isPress is ignored, so a press and a release each send the message.
    /// </summary>
    public void OnPress(bool isPress) {
        if (actionType == ActionType.OnPress) Send();
    }

    public void OnMessage() {
        if (actionType == ActionType.OnMessage) Send();
    }

    public void OnSceneShow() {
        if (actionType == ActionType.OnSceneShow) Send();
    }

    public void OnSceneHide() {
        if (actionType == ActionType.OnSceneHide) Send();
    }

    void Send() {
        if(!enabled) {
            Debug.Log("not enabled");
            return;
        }

        if(string.IsNullOrEmpty(function)) {
            Debug.Log("No function");
            return;
        }

        var receiverGO = receiver;
        // The receiver falls back in order: the assigned receiver, then the object found for
        // receiverKeyPoint, then this object; with neither set, the message goes to this object.
        if (receiverGO == null && !string.IsNullOrEmpty(receiverKeyPoint)) receiverGO = KeyPoint.FindGO(receiverKeyPoint);
        if (receiverGO == null) receiverGO = gameObject;

        if (!includeChildren) { 
            receiverGO.SendMessage(function, messageOptions);
        } else {
            // GetComponentsInChildren includes receiverGO's own Transform, so the receiver itself
            // gets the message too.
            var children = receiverGO.GetComponentsInChildren<Transform>(includeInactive);
            foreach(var child in children)
                child.gameObject.SendMessage(function, messageOptions);
        }
    }

    void SendReflection() {
        if(!enabled) {
            Debug.Log("not enabled", gameObject);
            return;
        }

        if(string.IsNullOrEmpty(function)) {
            Debug.Log("No function", gameObject);
            return;
        }

        var receiverGO = receiver;
        if (receiverGO == null && !string.IsNullOrEmpty(receiverKeyPoint)) receiverGO = KeyPoint.FindGO(receiverKeyPoint);
        if (receiverGO == null) receiverGO = gameObject;

        if (!includeChildren) {
            receiverGO.InvokeOrMessage(function, messageOptions);
        } else {
            receiverGO.ChildrenInvoke(function, includeInactive, messageOptions);
        }
    }
}
