/*
 * Receives a profile sequence through OnParams and, when shown, fills the list only if it holds
 * profiles.
 */
using System.Collections.Generic;
using UnityEngine;

public class UISelectProfile : MonoBehaviour
{
	[ SerializeField ]
	private UIListBase _list;

	private IEnumerable<LocalServerProfile> _profiles;

	void OnParams( object[] args )
	{
		_profiles = ( IEnumerable<LocalServerProfile> )args[0];
	}

	void OnShow()
	{
		if ( _profiles != null && ClrUnityUtils.Count( _profiles ) > 0 )
		{
			_list.UpdateList( _profiles );
		}
	}
}
