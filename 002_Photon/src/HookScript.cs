/*
 * Throws a hook from a ship and, if it catches another ship, reels the thrower in to it. Launch
 * records the start point, the target point and a travel time of distance divided by speed. Each
 * Update redraws the rope from the thrower to the hook and then calls Move. Move advances
 * whichever transform is travelling along the XZ path, with the animation curve shaping its
 * progress: the hook on the way out, or the thrower after a catch. A catch snaps the hook onto the
 * caught ship and stuns that ship. It ends once the thrower is within the gotcha distance, while a
 * miss or the end of the outgoing path destroys the hook.
 */
using UnityEngine;

/// <summary>
/// The hook script.
/// </summary>
public class HookScript : MonoBehaviour
{
    public float stunTime;
    public float speed;
    
    [SerializeField]
    private AnimationCurve _curve;
    [SerializeField]
    private float _gotchaError;

    private LineRenderer _lineRenderer;
    private Vector3 _startPosition;
    private Vector3 _currentPosition;

    private Transform _target;
    private bool _forward;
    private float _distance;
    private float _distanceX;
    private float _distanceZ;
    private float _time;
    private bool _isGotcha;
    private float _endTime;

    private SailShip _sender;

    private float _oldCoeff;

    private SailMover _targetShip;

    private ShrinkAndDestroy _shrinkAndDestroy;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    protected virtual void Awake()
    {
        _isGotcha = false;
        _forward = true;
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        _lineRenderer = this.GetComponent<LineRenderer>();
        // Launch is called in the frame the hook is created, so this runs after it and the rope
        // starts collapsed at the launch point.
        _lineRenderer.SetPosition(0, _startPosition);
        _lineRenderer.SetPosition(1, _currentPosition);

        _shrinkAndDestroy = this.GetComponent<ShrinkAndDestroy>();
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {
        this.RenderRope();
        this.Move();
    }

    /// <summary>
    /// Renders the rope.
    /// </summary>
    void RenderRope()
    {
        if (_lineRenderer && _sender)
        {
            _currentPosition = this.transform.position;

            _lineRenderer.SetPosition(0, _sender.transform.position);
            _lineRenderer.SetPosition(1, _currentPosition);
        }
    }

    /// <summary>
    /// Launch.
    /// </summary>
    /// <param name="pos">Position.</param>
    /// <param name="sender">Sender.</param>
    public void Launch(Vector3 pos, SailShip sender)
    {
        _sender = sender;

        this.transform.position = sender.transform.position;
        _startPosition = this.transform.position;
        _currentPosition = _startPosition;

        _forward = true;

        _distance = (pos - _startPosition).magnitude;
        _distanceX = pos.x - _startPosition.x;
        _distanceZ = pos.z - _startPosition.z;

        // For example, a point 20 units away at speed 10 gives a 2-second flight.
        _time = _distance / speed;

        _endTime = Time.time + _time;
    }

    /// <summary>
    /// Moves the transform.
    /// </summary>
    /// <returns>The transform.</returns>
    /// <param name="movable">Movable.</param>
    float MoveTransform(Transform movable)
    {
        // This is the fraction of the flight that has elapsed: with _time 2 and 0.5 s left, delta
        // is 1 - 0.5 / 2 = 0.75, which the curve then reshapes. Height is never changed.
        var delta = Mathf.Clamp01(1f - (_endTime - Time.time) / _time);
        var coeff = _curve.Evaluate(delta);

        var x = _startPosition.x + _distanceX * coeff;
        var z = _startPosition.z + _distanceZ * coeff;

        movable.position = new Vector3(x, movable.position.y, z);

        return coeff;
    }

    /// <summary>
    /// Move this instance.
    /// </summary>
    void Move()
    {
        // Unity's == treats destroyed objects as null, so the hook goes away with its thrower.
        if(_sender == null || _sender.gameObject == null) // destroyed
        {
            this.Destroy();
            return;
        }

        if (_isGotcha)
        {
            if (_targetShip == null)
            {
                this.Destroy();
                return;
            }
            
            // After a catch the thrower is moved, not the hook; the hook rides on the caught ship
            // as its child.
            this.MoveTransform(_sender.transform);

            // Uses the full 3D distance between the two ships' origins, compared with the
            // serialized _gotchaError.
            if ((_targetShip.transform.position - _sender.transform.position).magnitude < _gotchaError)
            {
                _isGotcha = false;

                this.Destroy();
            }
        }
        else if (_forward)
        {
            var coeff = this.MoveTransform(this.transform);

            // The outgoing phase ends only when the curve value reaches 1. Because delta is
            // clamped at 1, a curve that ends below 1 leaves the hook waiting at its end point.
            if (coeff >= 1)
            {
                _forward = false;
            }
        }
        else
        {
            // If the hook is neither caught nor going out, it is removed on the next frame after
            // it turns back.
            this.Destroy();
        }
    }

    /// <summary>
    /// Raises the trigger enter event.
    /// </summary>
	/// <param name="other">Other.</param>
	void OnTriggerEnter(Collider other)
    {
        // Once caught, the hook rides the caught ship, and what it touches then is ignored.
        if (_isGotcha)
        {
            return;
        }

        _targetShip = this.GetTarget(other);

        if (_targetShip)
        {
            // The hook starts at the thrower's position, so touching its own ship is ignored.
            if (_targetShip == _sender)
            {
                _targetShip = null;
                
                return;
            }

            _isGotcha = true;

            this.transform.position = _targetShip.transform.position;
            this.transform.parent = _targetShip.transform;

            // The pull path is a snapshot, from the thrower's current spot to the caught ship's
            // position at the moment of contact.
            _startPosition = _sender.transform.position;

            var endPoint = _targetShip.transform.position;

            _distance = (endPoint - _startPosition).magnitude;
            _distanceX = endPoint.x - _startPosition.x;
            _distanceZ = endPoint.z - _startPosition.z;

            _time = _distance / speed;

            _endTime = Time.time + _time;

            // The stun lasts the whole pull time plus stunTime, and OnHook is sent without
            // requiring a receiver.
            this.SetStun(_targetShip, _time + this.stunTime);
            _targetShip.SendMessage("OnHook", _sender, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            _forward = false;

            // Any collider that is not another ship counts as a miss.
            _shrinkAndDestroy.RunBackward(true);
        }
    }

    /// <summary>
    /// Gets the target.
    /// </summary>
    /// <returns>The target.</returns>
    /// <param name="other">Other.</param>
    protected virtual SailMover GetTarget(Collider other)
    {
        return other.GetParentComponent<SailMover>();
    }

    /// <summary>
    /// Sets the stun.
    /// </summary>
    /// <param name="ship">Ship.</param>
    /// <param name="time">Time.</param>
    protected virtual void SetStun(SailMover ship, float time)
    {
        ship.SetStunned(true, time);

        SailWorld.instance.StartStunEffect(ship, time);
    }

    /// <summary>
    /// Destroy this hook instance.
    /// </summary>
    protected virtual void Destroy()
    {
        Destroy(this.gameObject);
    }
}
