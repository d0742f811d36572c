/*
 * Base class for button-driven controllers. Each Core has a number, and _init tags each listed
 * button's Core_button with a function name stored under that number, then subscribes to the
 * static Core_button events. When a button event fires with a list of listening numbers, each
 * subscribed Core looks for its own number and calls a virtual hook, which subclasses override and
 * branch on GetFunc. Cores also call one another through the static WasSend event, where each
 * subscriber filters by target number.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public abstract class Core :MonoBehaviour {

	/// <summary>
	/// Key for this Core's entries in each button's funcs, and the number matched against froms and
	/// message targets; two Cores with the same number would overwrite each other's entries.
	/// </summary>
	public int number;
	
	public delegate void delegate_exchange(string func,int from, int to);
	public static event delegate_exchange WasSend;
	
	///<obj>-объект который сообщает<br/>
	///<param name="froms">-список индексов ядер которые слушают</br>
	public delegate void delegate_default(GameObject obj, IList<int> froms);
	///<obj>-объект который сообщает<br/>
	///<param name="froms">-список индексов ядер которые слушают</br>
	public delegate void delegate_onpress(GameObject obj,bool ispressed,IList<int> froms);
	///<obj>-объект который сообщает<br/>
	///<param name="delta">-раасстояние на которое объект был передвинут</br>
	///<param name="froms">-список индексов ядер которые слушают</br>
	public delegate void delegate_drag(GameObject obj,Vector2 delta,IList<int> froms);
	
	public Core(List<GameObject> _buttons, List<string> _functions){

		_init (_buttons,_functions);

	}
	public Core(){}

	/// <summary>
	/// Pairs buttons[i] with _functions[i], and buttons beyond the function list get string.Empty:
	/// three buttons and two names leave the third empty. It ends by subscribing, so a second call
	/// subscribes again and each hook would then run twice per event.
	/// </summary>
	public void _init(List<GameObject> _buttons, List<string> _functions){
		
		buttons = _buttons;
		
		for (int i=0; i<buttons.Count;i++) {
			
			if(i<_functions.Count){  Associate(buttons[i],_functions[i]);	}
			else Associate(buttons[i],string.Empty);
			
		}
		
		enable();
		
		
	}
	
	public List<GameObject> buttons;
	public List<string> functions;
	
	/// <summary>
	/// Adds or overwrites only this Core's entry and leaves other Cores' entries on the same button
	/// alone; obj must carry a Core_button, or the null from GetComponent throws.
	/// </summary>
	public void Associate(GameObject obj,string func){
		
		if( !obj.GetComponent<Core_button>().funcs.ContainsKey(number)) {
			obj.GetComponent<Core_button>().funcs.Add(number,func);
			
		}
		else{
			
			obj.GetComponent<Core_button>().funcs[number] = func;
			
		}
	}
	
	/// <summary>
	/// Removes only this Core's entry; the button stays in buttons, so GetFunc then logs and
	/// returns an empty string for it.
	/// </summary>
	public void DeAssociate(GameObject obj){
		
		if(obj.GetComponent<Core_button>().funcs!= null && obj.GetComponent<Core_button>().funcs.ContainsKey(number)){
			
			obj.GetComponent<Core_button>().funcs.Remove(number);
			
		}
	}
	
	/// <summary>
	/// Moves the last button into the removed slot and drops the last, so order is not kept:
	/// [A,B,C,D] with index 1 becomes [A,D,C]. Indexes at or past Count are ignored, and funcs
	/// entries are left as they are.
	/// </summary>
	public void DelButton(int index){
		if(index<buttons.Count){
			
			buttons[index] = buttons[buttons.Count-1];
			buttons.RemoveAt(buttons.Count-1);
			
		}
	}
	
	public void DelButton(GameObject obj){
		
		buttons.Remove(obj);
	}
	
	/// <summary>
	/// An unassociated button yields string.Empty, which matches none of the named cases in the
	/// subclasses' switches.
	/// </summary>
	public string GetFunc(GameObject obj){
		
		if( obj.GetComponent<Core_button>().funcs.ContainsKey(number)){
			
			return obj.GetComponent<Core_button>().funcs[number];
			
		}
		Debug.Log("This Button isnt Assosiated");
		return string.Empty;
	}
	
	public void SetFunc(GameObject obj, string func){
		
		if(obj.GetComponent<Core_button>().funcs.ContainsKey(number)){
			
			obj.GetComponent<Core_button>().funcs[number] = func;
			
			
		}else Debug.Log("This Button isnt Assosiated");
	}
	
	
	/// <summary>
	/// Scans buttons in order and pairs each match with its index. It returns an empty list when
	/// nothing matches, so callers that take [0] need at least one button mapped to func.
	/// </summary>
	public List<ListGO> GetObjByFunc(string func){
		
		List<ListGO> found = new List<ListGO>();
		
		for (int i=0; i<buttons.Count;i++) {
			
			if( buttons[i].GetComponent<Core_button>().funcs.ContainsKey(number) && buttons[i].GetComponent<Core_button>().funcs[number] == func) 
				
			{
				
				found.Add(new ListGO(i, buttons[i] ) );
				
				
			}
			
		}
		
		return found;
	}
	
	/// <summary>
	/// Every enabled Core receives the call, and _ReciveMessage_event keeps it only where to equals
	/// number; WasSend is null until some Core has run enable, and raising it then throws.
	/// </summary>
	public void _SendMessege(string func,int from, int to){
		
		WasSend(func,from,to);
		
	}
	
	/// <summary>
	/// disable can remove these with new delegate instances because delegates for the same method
	/// and target compare equal.
	/// </summary>
	public void enable(){
		
		Core_button.WasStart += new delegate_default(_Start_event);
		Core_button.WasClick += new delegate_default(_OnClick_event);
		Core_button.WasDoubleClick += new delegate_default(_OnDoubleClick_event);
		Core_button.WasPress += new delegate_onpress(_OnPress_event);
		Core_button.WasDrag += new delegate_drag(_OnDrag_event);
		Core_button.WasDragOver += new delegate_default(_OnDragOver_event);
		Core_button.WasFixedUpdate += new delegate_default(_OnFixedUpdate_event);
		
		WasSend += new delegate_exchange(_ReciveMessage_event);

		
	}
		
	public void disable(){
		
		Core_button.WasStart -= new delegate_default(_Start_event);
		Core_button.WasClick -= new delegate_default(_OnClick_event);
		Core_button.WasDoubleClick -= new delegate_default(_OnDoubleClick_event);
		Core_button.WasPress -= new delegate_onpress(_OnPress_event);
		Core_button.WasDrag -= new delegate_drag(_OnDrag_event);
		Core_button.WasDragOver -= new delegate_default(_OnDragOver_event);
		Core_button.WasFixedUpdate -= new delegate_default(_OnFixedUpdate_event);
		
		WasSend -= new delegate_exchange(_ReciveMessage_event);
		
	}
	
	// A destroyed Core stops answering buttons and messages.
	void OnDestroy(){ disable(); }
	
	private void _ReciveMessage_event (string func, int from, int to)	{
		
		if(to == number){
			
			_ReciveMessage(func, from);
			
		}
		
	}
	
	
	
	/// <summary>
	/// Walks froms backwards and calls the hook once for each occurrence of this Core's number, so
	/// a number listed twice runs the hook twice; the handlers below follow the same pattern.
	/// </summary>
	private void _Start_event(GameObject obj,IList<int> froms){ 
		
		for (int i=froms.Count-1;i>=0; i--) 
		{
			
			if(froms[i] == number){
				
				_Start (obj);
				
			}
		}
		
	}
	
	private void _OnClick_event(GameObject obj,IList<int> froms){
		
		for (int i=froms.Count-1;i>=0; i--) 
		{
			
			if(froms[i] == number){
				
				_OnClick(obj);
				
			}
		}
		
	}
	
	private void _OnDoubleClick_event(GameObject obj,IList<int> froms){
		
		for (int i=froms.Count-1;i>=0; i--) 
		{
			
			if(froms[i] == number){
				
				_OnDoubleClick(obj);
				
			}
		}
		
	}
	
	private void _OnPress_event(GameObject obj, bool ispressed, IList<int> froms){
		
		for (int i=froms.Count-1;i>=0; i--) 
		{
			
			if(froms[i] == number){
				
				_OnPress(obj, ispressed);
				
			}
		}
		
	}
	
	private void _OnDrag_event(GameObject obj, Vector2 delta, IList<int> froms){
		
		for (int i=froms.Count-1;i>=0; i--) 
		{
			
			if(froms[i] == number){
				
				_OnDrag(obj,delta);
				
			}
		}
		
	}
	
	private void _OnDragOver_event(GameObject obj,IList<int> froms){
		
		for (int i=froms.Count-1;i>=0; i--) 
		{
			
			if(froms[i] == number){
				
				_OnDragOver(obj);
				
			}
		}
		
	}
	
	private void _OnFixedUpdate_event(GameObject obj,IList<int> froms){
		
		for (int i=froms.Count-1;i>=0; i--) 
		{
			
			if(froms[i] == number){
				
				_OnFixedUpdate(obj);
				
			}
		}
		
	}
	
	
	/// <summary>
	/// Empty defaults, so a subclass overrides only the events it handles.
	/// </summary>
	public virtual void _ReciveMessage(string func, int froms){}
	
	public virtual void _Start(GameObject obj){}
	public virtual void _OnClick(GameObject obj){}
	public virtual void _OnDoubleClick(GameObject obj){}
	public virtual void _OnPress(GameObject obj,bool ispressed){}
	public virtual void _OnDrag(GameObject obj,Vector2 delta){}
	public virtual void _OnDragOver(GameObject obj){}
	public virtual void _OnFixedUpdate(GameObject obj){}
	
	
	
}
