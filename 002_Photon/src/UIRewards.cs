/*
 * The rewards frame: lists the prizes given; its button goes back.
 */
using UnityEngine;

public class UIRewards : MonoBehaviour
{
	[SerializeField] private UIListBase _list;

	private void OnParams(object[] args)
	{
		_list.UpdateList((QuestInfo.PrizeInfo[])args[0]);
	}

	private void Close()
	{
		UI.instance.ShowPrev(true);
	}
}
