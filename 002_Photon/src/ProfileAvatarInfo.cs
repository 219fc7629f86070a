/*
 * A catalogue item: an avatar picture a player can choose.
 */
public class ProfileAvatarInfo : Asset
{
}
