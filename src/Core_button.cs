/*
 * Relays this object's start, input, drag and physics-step messages through static events, passing
 * the object and a fresh list of the keys of funcs. Each event is raised directly, so at least one
 * subscriber must be attached before it fires, or the call throws NullReferenceException.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Core_button : MonoBehaviour 
{
	[HideInInspector]
	public Dictionary<int,string> funcs = new Dictionary <int, string>();

	public static event Core.delegate_default WasStart;
	public static event Core.delegate_default WasClick;
	public static event Core.delegate_default WasDoubleClick;
	public static event Core.delegate_onpress WasPress;
	public static event Core.delegate_drag WasDrag;
	public static event Core.delegate_default WasDragOver;
	public static event Core.delegate_default WasFixedUpdate;

	void Start()
	{
		WasStart(gameObject,funcs.Keys.ToList());
	}

	void OnClick()
	{
		WasClick(gameObject,funcs.Keys.ToList());
	}
	
	void OnDoubleClick()
	{
		WasDoubleClick(gameObject,funcs.Keys.ToList());
	}

    void OnPress(bool ispressed)
	{
		WasPress(gameObject,ispressed,funcs.Keys.ToList());
	}
	
	void OnDrag(Vector2 delta)
	{
		WasDrag(gameObject,delta,funcs.Keys.ToList());
	}
	
	void OnDragOver()
	{
		WasDragOver(gameObject,funcs.Keys.ToList());
	}
	
	void FixedUpdate()
	{
		WasFixedUpdate(gameObject,funcs.Keys.ToList());
	}
}
