/*
 * Keeps one UI marker per Target on a radar layer parented to the NGUI camera. The marker set is
 * rebuilt on TargetsChanged and TargetDefined, and every frame each marker is placed either over
 * its target or on a ring around the screen centre pointing toward it. Party and mobility decide a
 * marker's colour. Fort parts outside any GameTask are hidden when off-screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UISailRadar : MonoBehaviour
{
    [SerializeField] private Transform _indicatorSource;
    [SerializeField] private string _indicatorSprite;
    [SerializeField] private string _markerSprite;
    [SerializeField] private float size;

    private Target _me;
    private Vector3 _mePosition;
    private readonly List<MarkerData> _markerList = new List<MarkerData>(20);
    
    private class MarkerData
    {
        public Target target;
        public Transform marker;
        public UISprite sprite;
        /// <summary>
        /// Set for fort parts that are not under a GameTask. When off-screen, such markers are
        /// scaled to zero instead of pointing at the target.
        /// </summary>
        public bool ignoreMarker;
    }
    private Transform _root;
    private Camera _uiCamera;

    private void Start()
    {
        _uiCamera = Find.First<UICamera>().GetComponent<Camera>();
        // Markers live under a child of the UI camera, placed 50 units in front of it. The added
        // UIPanel and the copied layer make NGUI render them with that camera.
        _uiCamera.transform.RecreateChild(ref _root, "radar");
        _root.localPosition = new Vector3(0f, 0f, 50f);
        _root.gameObject.AddComponent<UIPanel>();
        _root.gameObject.layer = _uiCamera.gameObject.layer;
    }

    private void OnEnable()
    {
        Messenger.AddListener<Target>(ProfileSailShips.EventType.TargetDefined, OnTargetDefined);
        Messenger.AddListener(Target.EventType.TargetsChanged, OnTargetsChanged);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener<Target>(ProfileSailShips.EventType.TargetDefined, OnTargetDefined);
        Messenger.RemoveListener(Target.EventType.TargetsChanged, OnTargetsChanged);
    }

    private void OnDestroy()
    {
        if (_root != null)
        {
            Destroy(_root.gameObject);
        }
    }

    private void OnTargetDefined(Target target)
    {
        _me = target;
        OnTargetsChanged();
    }

    private void OnTargetsChanged()
    {
        Target[] targets = Target.targets.ToArray();

        foreach (MarkerData removeMarker in _markerList.ToArray())
        {
            // Drops markers whose target is destroyed or no longer listed. The loop runs over a
            // copy because it removes items from _markerList.
            if (removeMarker.target == null || !targets.Contains(removeMarker.target))
            {
                if (removeMarker.marker != null)
                {
                    Destroy(removeMarker.marker.gameObject);
                }
                _markerList.Remove(removeMarker);
            }
        }

        // Until the player's ship is known, every target fails the party comparison, so all of
        // them are coloured as enemies.
        string mePartyName = _me != null ? _me.party : "MeUnknown";

        foreach (Target target in targets)
        {
            MarkerData markerData = _markerList.FirstOrDefault(md => md.target == target);

            if (markerData == null)
            {
                // A new marker is added to _markerList only after it has been set up below.
                // Existing markers are reset and re-coloured on every rebuild.
                Transform newMarker = _indicatorSource.Clone();
                markerData = new MarkerData
                {
                    target = target,
                    marker = newMarker,
                    sprite = newMarker.GetComponent<UISprite>()
                };
            }
            
            if (markerData.marker == null)
            {
                Debug.LogWarning("Can't create marker");
                continue;
            }

            Transform marker = markerData.marker;
            marker.parent = _root;
            marker.localPosition = Vector3.zero;
            marker.localScale = new Vector3(20f, 20f, 1f);

            UISprite sprite = markerData.sprite;
            // The divisions are integer divisions that give 1 or 0, so the colours are yellow by
            // default, red for other parties, and green for same-party targets without a
            // SailMover.
            sprite.color = new Color(255 / 255, 255 / 255, 0 / 255, 255 / 255);
            if (target.party != mePartyName)
            {
                sprite.color = new Color(255 / 255, 0 / 255, 0 / 255, 255 / 255);
            }
            else if (target.GetComponentInChildren<SailMover>() == null)
            {
                sprite.color = new Color(0 / 255, 255 / 255, 0 / 255, 255 / 255);
            }

            bool ignoreMarker = false;
            if (target.GetParentComponent<GameTask>() == null && target.GetParentComponent<FortPart>() != null)
            {
                ignoreMarker = true;
            }
            markerData.ignoreMarker = ignoreMarker;

            if (!_markerList.Contains(markerData))
            {
                _markerList.Add(markerData);
            }
        }
    }

    private Vector3 trimPort(Vector3 port)
    {
        var outPos = port;
        outPos.x -= 0.5f;
        outPos.y -= 0.5f;

        // Scales the centred offset so its larger axis reaches 0.425. For example, viewport (1,
        // 0.5) becomes (0.5, 0), then (0.425, 0), then (0.925, 0.5).
        var k = Mathf.Min(Mathf.Abs(0.425f/outPos.x), Mathf.Abs(0.425f/outPos.y));
        outPos *= k;

        outPos.x += 0.5f;
        outPos.y += 0.5f;

        return outPos;
    }


    //method to bound at Screen Edges
    private Vector3 Bounds(Vector3 pos2D, float bounds)
    {
        int sWidth = Screen.width;
        int sHeight = Screen.height;
        if (bounds > 1.0f)
        {
            bounds = 1.0f;
        }
        // Clamps to a margin of bounds/2 of the screen on each side. For example, width 1000 and
        // bounds 0.1 keep x within [50, 950].
        float max_x = (sWidth * (1.0f - bounds * 0.5f));
        float min_x = (sWidth * (bounds * 0.5f));
        float max_y = (sHeight * (1.0f - bounds * 0.5f));
        float min_y = (sHeight * (bounds * 0.5f));

        pos2D.x = Mathf.Clamp(pos2D.x, min_x, max_x);
        pos2D.y = Mathf.Clamp(pos2D.y, min_y, max_y);
        return pos2D;
    }

    private void updateMarkers()
    {
        foreach (MarkerData markerData in _markerList)
        {
            UpdateActiveMarker(markerData);
        }
    }

    private void Update()
    {
        if (_me != null)
        {
            // The last known position is kept, so off-screen directions are still measured after
            // _me is destroyed.
            _mePosition = _me.position;
        }
        updateMarkers();
    }

    private void UpdateActiveMarker(MarkerData data)
    {
        Camera currentCamera = Camera.main;
        Target target = data.target;
        UISprite sprite = data.sprite;
        Transform markerTransform = data.marker;

        //convert the positions to viewport points
        Vector3 viewportPoint = currentCamera.WorldToViewportPoint(target.position);

        // A target inside the viewport gets an in-place sprite: a health bar 100*lifebar wide
        // sitting just below the target if it has a Life, otherwise an upside-down marker just
        // above it.
        string spriteName = string.Empty;

        //checks if x and y are within frustum
        if (viewportPoint.x > 0.0f && viewportPoint.x < 1.0f && viewportPoint.y > 0.0f && viewportPoint.y < 1.0f)
        {
            var life = target.GetParentComponent<Life>();
            if (life)
            {
                spriteName = _indicatorSprite;
                viewportPoint.y -= 0.05f;
                markerTransform.localRotation = Quaternion.identity;
                markerTransform.ChangeLocalScale(new Vector3(100f*life.lifebar, 7f, 1f));
            }
            else
            {
                spriteName = _markerSprite;
                viewportPoint.y += 0.05f;
                markerTransform.ChangeLocalAngles(new Vector3(0f, 0f, 180f));
                markerTransform.ChangeLocalScale(new Vector3(25f, 20f, 1f));
            }

            //calculate the world position of where the marker should be
            Vector3 relativePosition = _uiCamera.ViewportToWorldPoint(viewportPoint);
            //set the  marker position
            markerTransform.position = relativePosition.ChangeZ(markerTransform.parent.position.z);
        }
        else if (data.ignoreMarker)
        {
            // The marker is hidden by scale only, and it is restored the next time the target
            // comes on screen.
            spriteName = _markerSprite;
            markerTransform.ChangeLocalScale(Vector3.zero);
        }
        else
        {
            spriteName = _markerSprite;
            // The world XZ direction to the target is mapped to screen XY. For example, a target
            // due east (+x) gives (1, 0).
            Vector3 worldDirection = (target.position.ChangeY(0f) - _mePosition.ChangeY(0f)).normalized;
            Vector3 screenDirection = new Vector3(worldDirection.x, worldDirection.z).normalized;

            // The marker is placed 0.3 viewport units from the screen centre along that direction.
            // Due east, that is viewport (0.8, 0.5).
            Vector3 relativePosition = _uiCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f) + screenDirection*0.3f);
            
            markerTransform.position = relativePosition.ChangeZ(markerTransform.position.z);
            markerTransform.localRotation = MathUtils.DirectionToRotation(Vector3.forward, screenDirection);
            // Size shrinks with distance: 1.2 at 100 units or closer, 0.5 at 300 or beyond, and
            // 0.85 at 200, which gives a 17 by 25.5 marker.
            markerTransform.ChangeLocalScale(new Vector3(20f, 30f, 1f) * 
                Mathf.Lerp(1.2f, 0.5f, Mathf.InverseLerp(100f, 300f, (target.position - _mePosition).magnitude)));
        }

        // The sprite name is assigned only when it changes, so the sprite is not reset every
        // frame.
        if (sprite.spriteName != spriteName)
        {
            sprite.spriteName = spriteName;
        }
    }
}
