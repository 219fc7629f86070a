/*
 * Moves the player ship marker on the full world map whenever a ChangePoint event fires, and
 * starts the minimap at the ship's cell.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIFullMap : UIBaseMap {

	private void OnEnable() {
		Messenger.AddListener(MapPlayerShip.EventType.ChangePoint, PlayerMove);
	}
	
	private void OnDisable() {
		Messenger.RemoveListener(MapPlayerShip.EventType.ChangePoint, PlayerMove);
	}

    protected override void InitMinimap()
    {
        var ship = map.playerShip;
        // Column and row become fractions of the map size; for example, column 8 on a 40-column
        // map gives 8*1.25/40 = 0.25.
        this.UpdateMinimap(new Vector2(ship.mapCol*1.25f / this.mapCols, ship.mapRow*0.75f / this.mapRows));
    }

    private void PlayerMove() {
		UpdatePlayerPosition();
	}
	
	public override void UpdatePlayerPosition() {
		Vector3 scale = new Vector3(mapScale.x, mapScale.y, 1);

        var ship = map.playerShip;
        TransformUtils.ChangeLocalPosition(playerTransform, CellPosition(ship.mapCol, ship.mapRow));
		TransformUtils.ChangeLocalScale(playerTransform, scale);
	}
}
