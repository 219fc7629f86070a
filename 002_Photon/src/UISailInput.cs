/*
 * Sets up steering and fire controls for the player's ship. When accelerometer input is off, a
 * coroutine polls two hold buttons every frame and sends Left/Right messages. The fire control's
 * visibility comes from GetActive, which is re-evaluated at start and whenever a new player ship
 * is defined.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class UISailInput : MonoBehaviour, IGetActive
{
    [SerializeField] private GameObject _accelRoot;
    [SerializeField] private GameObject _noAccelRoot;

    [SerializeField] private UIHoldButton _leftButton;
    [SerializeField] private UIHoldButton _rightButton;
    [SerializeField] private ObjectActive _fireRoot;

    private void Start()
    {
        bool accelEnabled = InputSettings.accelEnabled;
        _accelRoot.ChangeActive(accelEnabled);
        _noAccelRoot.ChangeActive(!accelEnabled);

        if (!accelEnabled)
        {
            // Only on-screen steering needs polling. Accelerometer steering is handled elsewhere.
            StartCoroutine(CoUpdateInput());
        }

        // Makes the fire control's visibility match the current ship straight away.
        this.RefreshActive();
    }

    private void OnEnable()
    {
        Messenger.AddListener<Target>(ProfileSailShips.EventType.TargetDefined, OnTargetDefined);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener<Target>(ProfileSailShips.EventType.TargetDefined, OnTargetDefined);
    }

    private void OnTargetDefined(Target target)
    {
        this.RefreshActive();
    }

    public bool GetActive(ObjectActive objActive)
    {
        // Any other ObjectActive that asks this component is reported inactive.
        if (objActive != _fireRoot)
        {
            return false;
        }

        var sailShips = ProfileSailShips.instance;
        if (sailShips == null)
        {
            return false;
        }

        var ship = sailShips.currentPlayerShip;
        if (ship == null)
        {
            return false;
        }

        // Fire is shown only if the current player ship has at least one enabled battery. This is
        // the same filter the aiming display uses.
        return ship.GetComponentsInChildren<Battery>().Any(b => b.enabled);
    }

    private IEnumerator CoUpdateInput()
    {
        while (true)
        {
            // A message is sent on every frame the button is held, not once per press.
            if (_leftButton.pressed)
            {
                Messenger.Invoke(SailInput.EventType.Left);
            }

            if (_rightButton.pressed)
            {
                Messenger.Invoke(SailInput.EventType.Right);
            }

            yield return null;
        }
    }

    private void Fire()
    {
        Messenger.Invoke(SailInput.EventType.Fire);
    }
}
