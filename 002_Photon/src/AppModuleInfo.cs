/// <summary>
/// Asset that holds a priority (default 10) and reports its platform settings through
/// GetPlatformsData.
/// </summary>
public class AppModuleInfo : Asset, IPlatformed 
{
	public PlatformsData platfroms;
	public int priority = 10;

	#region IPlatformed implementation

	public PlatformsData GetPlatformsData ()
	{
		return platfroms;
	}

	#endregion
}
