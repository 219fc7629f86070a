/*
 * Moves the port camera to a destination when the chosen trigger fires: start, click, show or
 * hide.
 */
using UnityEngine;

public class ActionMoveCamera : MonoBehaviour 
{
	public enum ActionType
	{
		OnStart,
		OnClick,
		OnShow,
		OnHide,
	}

	public ActionType actionType;
	public Transform target;
	public bool useAsset;
	public string keyPoint = "DefaultPoint";

	private void Start()
	{
		if(actionType == ActionType.OnStart)
			Move();
	}
	
	private void OnClick()
	{
		if(actionType == ActionType.OnClick)
			Move();
	}

	private void OnShow()
	{
		if(actionType == ActionType.OnShow)
			Move();
	}
	
	private void OnHide()
	{
		if(actionType == ActionType.OnHide)
			Move();
	}
	
	/// <summary>
	/// Picks the destination in order: target, then keyPoint, then the asset's key point. Because
	/// keyPoint defaults to DefaultPoint, the useAsset branch is reached only when keyPoint is set
	/// empty. A disabled component never moves the camera.
	/// </summary>
	private void Move()
	{
		if(!enabled) return;

		var motion = Port.instance.cameraMotion;
		if(target != null)
			motion.MoveTo(target, 0.5f);
		else if(!string.IsNullOrEmpty(keyPoint))
		{
			Transform point = Vellatix.KeyPoint.Find(keyPoint).transform;
			motion.MoveTo(point, 0.5f);
		}
		else if(useAsset)
		{
			var asset = gameObject.GetComponent<AssetResource>().asset;
			Transform point = AssetKeyPoint.Find(asset).transform;
			motion.MoveTo(point, 0.5f);
		}
	}
}
