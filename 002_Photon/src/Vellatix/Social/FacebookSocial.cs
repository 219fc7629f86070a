/*
 * The Facebook sign-in service. No Facebook sign-in is built into this player, so it is never
 * logged in.
 */
namespace Vellatix.Social
{
	public class FacebookSocial
	{
		public bool isLoggedIn { get; private set; }
	}
}
