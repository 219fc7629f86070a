/*
 * An item that stands for its implementation, the target item.
 */
public class ImplementationInfo : Asset
{
	public Asset target;
}
