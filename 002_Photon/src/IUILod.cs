/*
 * An item whose resources come in several levels of detail.
 */
using System.Collections.Generic;

public interface IUILod
{
	IEnumerable<UILodInfo> lods { get; }
}
