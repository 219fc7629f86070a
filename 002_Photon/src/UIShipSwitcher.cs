/*
 * Keeps a list of the player's living ships for switching between them, and hides it when fewer
 * than two remain. The list is rebuilt one frame after Start and again on every TargetDefined
 * message. Each rebuild waits for the profile to have a current ship, keeps only the living ships
 * and marks the current ship's item as selected. SwitchShip makes a living ship the profile's
 * current ship.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIShipSwitcher : MonoBehaviour
{
    [SerializeField]
    private UIListBase _shipsList;
    private IEnumerable<Ship> _ships;

    void Start()
    {
        StartCoroutine(C_WaitAndUpdate());
    }

    IEnumerator C_WaitAndUpdate()
    {
        yield return 0;

        UpdateSwitherList();
    }

    void OnEnable()
    {
        Messenger.AddListener<Target>(ProfileSailShips.EventType.TargetDefined, OnTargetDefined);
    }

    void OnDisable()
    {
        Messenger.RemoveListener<Target>(ProfileSailShips.EventType.TargetDefined, OnTargetDefined);
    }

    private void OnTargetDefined(Target target)
    {
        UpdateSwitherList();
    }

    /// <summary>
    /// Ship component found through the parent of the profile's current player ship, or null while
    /// the profile has none.
    /// </summary>
    Ship _currentShip
    {
        get
        {
            var ship = ProfileSailShips.instance.currentPlayerShip;
            return ship == null ? null : ship.GetParentComponent<Ship>();
        }
    }

    void UpdateSwitherList()
    {
        // Stops any rebuild that is still waiting, so only the latest one fills the list.
        StopAllCoroutines();
        StartCoroutine(C_UpdateSwitherList());
    }

    /// <summary>
    /// Updates the switcher list.
    /// </summary>
    IEnumerator C_UpdateSwitherList()
    {
        var current = _currentShip;
        // Because current starts out null, this loops once per frame until the profile reports a
        // current ship.
        while(current == null && current == _currentShip)
        {
            yield return 0;
        }

        current = _currentShip;

        _ships = ProfileSailShips.instance.ships
            .Where(s =>
            {
                if(s == null)
                {
                    return false;
                }

                return s.GetComponent<Life>().isAlive;
            })
            .ToArray();

        if(_ships.Count() > 1)
        {
            _shipsList.gameObject.SetActive(true);
            _shipsList.UpdateList(_ships);
            _ships.ForEach(s =>
            {
                _shipsList.GetListItem(s).SendMessage("OnSelect", current == s);
            });
        }
        else
        {
            _shipsList.gameObject.SetActive(false);
        }
    }

    void SwitchShip(Ship ship)
    {
        var currentShip = _currentShip;
        if(ship == null)
        {
            return;
        }

        // Dead ships are ignored, and only a living ship is handed to the profile.
        var isSelectedAlive = ship == null ? false : ship.GetComponent<Life>().isAlive;

        if(isSelectedAlive)
        {
            ProfileSailShips.instance.ChangeShip(ship);
        }
    }
}
