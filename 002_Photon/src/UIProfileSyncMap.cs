/*
 * Map view used during profile sync. The grid size comes from the assigned MapInfo, and the marker
 * sits at the cell held by the sync helper passed in as the first parameter.
 */
using UnityEngine;

public class UIProfileSyncMap : UIBaseMap
{

	private UIProfileSelector.UIProfileSyncHelper _profileHelper;
	[SerializeField] private UIFrameInfo _profilesSyncFrame;
	[SerializeField] private MapInfo _mapInfo;

	protected override int mapCols
	{
		get { return _mapInfo.cols; }
	}

	protected override int mapRows
	{
		get { return _mapInfo.rows; }
	}

	protected override MapInfo mapInfo
	{
		get { return _mapInfo; }
	}

	private void OnParams(params object[] args)
	{
		_profileHelper = (UIProfileSelector.UIProfileSyncHelper) args[0];
	}

	protected override void InitMinimap()
    {
        // OnParams must have run first, since the helper supplies the cell; the fractions use the
        // same formula as the full map.
        UpdateMinimap(new Vector2(_profileHelper.mapCellColumn  * 1.25f / mapCols, _profileHelper.mapCellRow * 0.75f / mapRows));
    }

	public override void UpdatePlayerPosition()
	{
		Vector3 scale = new Vector3(mapScale.x, mapScale.y, 1);
		TransformUtils.ChangeLocalPosition(playerTransform, CellPosition(_profileHelper.mapCellColumn, _profileHelper.mapCellRow));
		TransformUtils.ChangeLocalScale(playerTransform, scale);
	}

	private void PressBack()
	{
		UI.instance.Show(_profilesSyncFrame, true, _profileHelper);
	}
}
