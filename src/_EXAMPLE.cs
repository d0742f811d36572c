/*
 * Template subclass of Core. Each hook is overridden with an empty switch on the button's function
 * name, and Awake calls _init so the public buttons and functions lists are associated and the
 * events subscribed.
 */
using UnityEngine;


public class _EXAMPLE : Core {

	
	public override void _Start(GameObject obj)
	{
		
		switch(GetFunc(obj))
		{
			
			
		}
		
		
	}
	
	public override void _OnClick(GameObject obj)
	{
		
		switch(GetFunc(obj))
		{
			
			
			
		}
		
	}
	
	public override void _OnDoubleClick(GameObject obj)
	{
		
		switch (GetFunc(obj)) {
			
			
		}
		
	}
	
	public override void _OnPress(GameObject obj, bool ispressed)
	{
		
		switch (GetFunc(obj))
			
		{
			
			
		}
		
	}
	
	public override void _OnDrag(GameObject obj, Vector2 drag)
	{
		
		
		switch (GetFunc(obj))
		{
			
			
		}
		
	}
	
	public override void _OnDragOver(GameObject obj)
	{
		
		
		switch (GetFunc(obj))
		{
			
			
			
		}
		
	}
	
	public override void _OnFixedUpdate(GameObject obj)
	{
		
		switch (GetFunc(obj))
		{
			
			
			
		}
		
	}
	
	public override void _ReciveMessage(string func, int from)
	{
		
		// Cases here match the func string that another Core passes to _SendMessege with this
		// Core's number as the target.
		switch (func) {
			
			
		}
		
		
	}
	
	
	
	
	// Use this for initialization
	void Awake () {
		
		_init (buttons,functions);
		
		
	}
}
