/*
 * Pairs a button with its index in a Core's buttons list, in the form GetObjByFunc returns.
 */
using UnityEngine;

public class ListGO  {

	public int index;
	public GameObject GO;


	public ListGO(int _index, GameObject _GO){
		
		index = _index;
		GO = _GO;


	}

}
