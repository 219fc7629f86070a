/*
 * Shows the captain of a server profile that a panel hands on with SetProfile.
 */
using UnityEngine;

public class UIServerProfileInfo : MonoBehaviour
{
	[SerializeField]
	private UILabel _userName;

	private void SetProfile(ServerProfile profile)
	{
		_userName.text = profile.userName;
	}
}
