/*
 * Shows one ship in the ship-switch list with its icon and a health slider. It tells its parent
 * list when the ship dies and when the player picks it.
 */
using UnityEngine;

public class UIShipSwitchListItem : UIListItem
{
    [SerializeField] private UISlider _hp;
    [SerializeField] private UISprite _shipIcon;
    [SerializeField] private GameObject _selected;

    private Ship _ship;
    private Life _shipLife;

    private bool died;

    protected override void UpdateItem()
    {
        _ship = (Ship)item;
        _shipIcon.UpdateSpriteByAsset(_ship.GetComponent<AssetResource>().asset);

        _shipLife = _ship.gameObject.GetComponent<Life>();
        // Health fraction is (life - damage) / life. For example, life 200 and damage 50 give
        // 0.75.
        _hp.sliderValue = (_shipLife.life - _shipLife.damage) / _shipLife.life;

        _selected.SetActive(false);
    }


    private void Update()
    {
        if (died)
        {
            return;
        }

        // Once damage reaches life, the list is asked to rebuild one time. After that, this item
        // stops updating.
        if (_shipLife.life <= _shipLife.damage)
        {
            died = true;
            SendMessageUpwards("UpdateSwitherList");
            return;
        }
        
        _hp.sliderValue = (_shipLife.life - _shipLife.damage) / _shipLife.life;
    }

    private void OnSelect(bool select)
    {
        _selected.SetActive(select);
    }
    
    private void Select()
    {
        SendMessageUpwards("SwitchShip", _ship);
    }
}
