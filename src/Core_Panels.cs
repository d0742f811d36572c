/*
 * Slides UI panels in from the four screen edges with TweenPosition and keeps at most one panel
 * open per edge. _Start stores each panel's slide endpoints and hides controls that belong inside
 * panels. _OnClick closes the panels on the crossing edges, then toggles the clicked button's
 * panel through the per-side doClose methods. Those methods look the panel up in panelsControl
 * (filled in Awake), attach an onFinished handler through addDelegate and play the tween forward
 * or back. The handlers run when the slide ends; they switch the button sprite and show or hide
 * the inner controls.
 */
using UnityEngine;
using System.Collections.Generic;

public class Core_Panels : Core 
{
	/// <summary>
	/// One open flag per side, shared by the side's buttons; a second button there first closes
	/// the panel that is open, then opens its own.
	/// </summary>
	private bool isOpenTop = false;
	private bool isOpenLeft = false;
	private bool isOpenRight = false;
	private bool isOpenBot = false;

	/// <summary>
	/// The button whose panel is open on each side, or null. doClose sets it together with the
	/// side's flag, and CloseTopBot and CloseLeftRight read it to know what to close.
	/// </summary>
	private GameObject OpenedLeft = null;
	private GameObject OpenedRight = null;
	private GameObject OpenedTop = null;
	private GameObject OpenedBot = null;

	/// <summary>
	/// Maps each opening button to the panel it slides. The indexer throws KeyNotFoundException for
	/// a button that Awake did not add.
	/// </summary>
	private Dictionary <GameObject, GameObject> panelsControl= new Dictionary <GameObject, GameObject>();

	public Core_Panels()
	{}

	/// <summary>
	/// Panels get their tween endpoints here. The other listed controls start hidden and are shown
	/// only by the Enable handlers once their panel has slid in.
	/// </summary>
	public override void _Start(GameObject obj)
	{
		switch (GetFunc(obj))
		{
		case "PanelLeft":
			StartPanelLeft(obj);
			break;
		case "PanelRight":
			StartPanelRight(obj);
			break;
		case "PanelTop":
			StartPanelTop(obj);
			break;
		case "PanelBot":
			StartPanelBot(obj);
			break;
		case "But1Panel1":
			obj.SetActive(false);
			break;
		case "But1Panel2":
			obj.SetActive(false);
			break;
		case "ScrollBarBot1":
			obj.SetActive(false);
			break;
		case "But1Bot1":
			obj.SetActive(false);
			break;
		case "VolumeSynth":
			obj.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// Left and right buttons first close any open top or bottom panel, and top and bottom buttons
	/// close left and right, before toggling their own side.
	/// </summary>
	public override void _OnClick(GameObject obj)
	{
		switch (GetFunc(obj))
		{
		case "OpenLeft1":
			CloseTopBot();
			doCloseLeft(obj);
			break;
		case "OpenRight1":
			CloseTopBot();
			doCloseRight(obj);
			break;
		case "OpenTop1":
			CloseLeftRight();
			doCloseTop(obj);
			break;
		case "OpenTop2":
			CloseLeftRight();
			doCloseTop(obj);
			break;
		case "OpenTop3":
			CloseLeftRight();
			doCloseTop(obj);
			break;
		case "OpenBot1":
			CloseLeftRight();
			doCloseBot(obj);
			break;
		case "OpenFeatures":
			CloseLeftRight();
			doCloseBot(obj);
			break;
		case "OpenSetting1":
			CloseTopBot();
			doCloseLeft(obj);
			break;
		case "OpenSetting2":
			CloseTopBot();
			doCloseRight(obj);
			break;
		}
	}
	public override void _OnDoubleClick(GameObject obj)
	{
		switch (GetFunc(obj))
		{
		}
	}

	#region OpenClose
	/// <summary>
	/// Toggles the left side for obj. Example: OpenLeft1's panel is open and OpenSetting1 is
	/// clicked. The recursive call closes OpenLeft1 (Disable handler, reverse play, flag false,
	/// OpenedLeft null); then OpenSetting1's panel gets its Enable handler, plays forward and
	/// becomes OpenedLeft. The recursion goes only one level deep because the inner call passes the
	/// open button itself. Clicking the open button again closes it.
	/// </summary>
	private void doCloseLeft(GameObject obj)
	{
		if (OpenedLeft != null && OpenedLeft != obj) doCloseLeft(OpenedLeft);
		// The handler is swapped before the tween starts and reads the flag before it flips, so
		// the handler that fires matches this slide's direction.
		addDelegate(panelsControl[obj], isOpenLeft, GetFunc(obj));
		OpenClose(panelsControl[obj], isOpenLeft);
		isOpenLeft = !isOpenLeft;
		if (isOpenLeft)
		{
			OpenedLeft = obj;
		}
		else
		{
			OpenedLeft = null;
		}
	}
	/// <summary>
	/// Same toggle as doCloseLeft, for the right side.
	/// </summary>
	private void doCloseRight(GameObject obj)
	{
		if (OpenedRight != null && OpenedRight != obj) doCloseRight(OpenedRight);
		addDelegate(panelsControl[obj], isOpenRight, GetFunc(obj));
		OpenClose(panelsControl[obj], isOpenRight);
		isOpenRight = !isOpenRight;
		if (isOpenRight)
		{
			OpenedRight = obj;
		}
		else
		{
			OpenedRight = null;
		}
	}
	/// <summary>
	/// Same toggle for the top side, shared by the three top buttons.
	/// </summary>
	private void doCloseTop(GameObject obj)
	{
		if (OpenedTop != null && OpenedTop != obj) doCloseTop(OpenedTop);
		addDelegate(panelsControl[obj], isOpenTop, GetFunc(obj));
		OpenClose(panelsControl[obj], isOpenTop);
		isOpenTop = !isOpenTop;
		if (isOpenTop)
		{
			OpenedTop = obj;
		}
		else
		{
			OpenedTop = null;
		}
	}
	/// <summary>
	/// Same toggle for the bottom side, shared by OpenBot1 and OpenFeatures.
	/// </summary>
	private void doCloseBot(GameObject obj)
	{
		if (OpenedBot != null && OpenedBot != obj) doCloseBot(OpenedBot);
		addDelegate(panelsControl[obj], isOpenBot, GetFunc(obj));
		OpenClose(panelsControl[obj], isOpenBot);
		isOpenBot = !isOpenBot;
		if (isOpenBot)
		{
			OpenedBot = obj;
		}
		else
		{
			OpenedBot = null;
		}
	}
	/// <summary>
	/// With a panel open the flag is true, so each doClose call here slides it back and clears its
	/// Opened field. A side with nothing open is left alone.
	/// </summary>
	private void CloseTopBot()
	{
		if (OpenedTop!=null)
		{
			doCloseTop(OpenedTop);
		}
		if (OpenedBot!=null)
		{
			doCloseBot(OpenedBot);
		}
	}
	private void CloseLeftRight()
	{
		if (OpenedLeft!=null)
		{
			doCloseLeft(OpenedLeft);
		}
		if (OpenedRight!=null)
		{
			doCloseRight(OpenedRight);
		}
	}
	#endregion

	#region ButtonsPressed
	/// <summary>
	/// state is the side's flag before it flips. When it is false the panel is about to open, so
	/// the button's Disable handler is removed from the tween's onFinished and its Enable handler
	/// is added; when it is true the swap goes the other way. Removing the opposite handler stops a
	/// tween that goes back and forth from running both when it finishes. A name not listed leaves
	/// the handlers unchanged.
	/// </summary>
	private void addDelegate(GameObject tweener, bool state, string _ForPanel)
	{
		if (!state)
		{
			switch (_ForPanel)
			{
			case "OpenLeft1":
				EventDelegate.Remove(tweener.GetComponent<TweenPosition>().onFinished, DisableOpenLeft1);
				EventDelegate.Add(tweener.GetComponent<TweenPosition>().onFinished, EnableOpenLeft1);
				break;
			case "OpenRight1":
				EventDelegate.Remove(tweener.GetComponent<TweenPosition>().onFinished, DisableOpenRight1);
				EventDelegate.Add(tweener.GetComponent<TweenPosition>().onFinished, EnableOpenRight1);
				break;
			case "OpenSetting1":
				EventDelegate.Remove(tweener.GetComponent<TweenPosition>().onFinished, DisableOpenSetting1);
				EventDelegate.Add(tweener.GetComponent<TweenPosition>().onFinished, EnableOpenSetting1);
				break;
			case "OpenSetting2":
				EventDelegate.Remove(tweener.GetComponent<TweenPosition>().onFinished, DisableOpenSetting2);
				EventDelegate.Add(tweener.GetComponent<TweenPosition>().onFinished, EnableOpenSetting2);
				break;
			
			case "OpenBot1":
				EventDelegate.Remove(tweener.GetComponent<TweenPosition>().onFinished, DisableOpenBot1);
				EventDelegate.Add(tweener.GetComponent<TweenPosition>().onFinished, EnableOpenBot1);
				break;
			case "OpenFeatures":
				EventDelegate.Remove(tweener.GetComponent<TweenPosition>().onFinished, DisableOpenFeatures1);
				EventDelegate.Add(tweener.GetComponent<TweenPosition>().onFinished, EnableOpenFeatures1);
				break;
			case "OpenTop1":
				EventDelegate.Remove(tweener.GetComponent<TweenPosition>().onFinished, DisableTop1);
				EventDelegate.Add(tweener.GetComponent<TweenPosition>().onFinished, EnableTop1);
				break;
			case "OpenTop2":
				EventDelegate.Remove(tweener.GetComponent<TweenPosition>().onFinished, DisableTop2);
				EventDelegate.Add(tweener.GetComponent<TweenPosition>().onFinished, EnableTop2);
				break;
			case "OpenTop3":
				EventDelegate.Remove(tweener.GetComponent<TweenPosition>().onFinished, DisableTop3);
				EventDelegate.Add(tweener.GetComponent<TweenPosition>().onFinished, EnableTop3);
				break;
			}
		}
		else
		{
			switch (_ForPanel)
			{
			case "OpenLeft1":
				EventDelegate.Remove(tweener.GetComponent<TweenPosition>().onFinished, EnableOpenLeft1);
				EventDelegate.Add(tweener.GetComponent<TweenPosition>().onFinished, DisableOpenLeft1);
				break;
			case "OpenRight1":
				EventDelegate.Remove(tweener.GetComponent<TweenPosition>().onFinished, EnableOpenRight1);
				EventDelegate.Add(tweener.GetComponent<TweenPosition>().onFinished, DisableOpenRight1);
				break;
			case "OpenSetting1":
				EventDelegate.Remove(tweener.GetComponent<TweenPosition>().onFinished, EnableOpenSetting1);
				EventDelegate.Add(tweener.GetComponent<TweenPosition>().onFinished, DisableOpenSetting1);
				break;
			case "OpenSetting2":
				EventDelegate.Remove(tweener.GetComponent<TweenPosition>().onFinished, EnableOpenSetting2);
				EventDelegate.Add(tweener.GetComponent<TweenPosition>().onFinished, DisableOpenSetting2);
				break;
			
			case "OpenBot1":
				EventDelegate.Remove(tweener.GetComponent<TweenPosition>().onFinished, EnableOpenBot1);
				EventDelegate.Add(tweener.GetComponent<TweenPosition>().onFinished, DisableOpenBot1);
				break;
			case "OpenFeatures":
				EventDelegate.Remove(tweener.GetComponent<TweenPosition>().onFinished, EnableOpenFeatures1);
				EventDelegate.Add(tweener.GetComponent<TweenPosition>().onFinished, DisableOpenFeatures1);
				break;
			case "OpenTop1":
				EventDelegate.Remove(tweener.GetComponent<TweenPosition>().onFinished, EnableTop1);
				EventDelegate.Add(tweener.GetComponent<TweenPosition>().onFinished, DisableTop1);
				break;
			case "OpenTop2":
				EventDelegate.Remove(tweener.GetComponent<TweenPosition>().onFinished, EnableTop2);
				EventDelegate.Add(tweener.GetComponent<TweenPosition>().onFinished, DisableTop2);
				break;
			case "OpenTop3":
				EventDelegate.Remove(tweener.GetComponent<TweenPosition>().onFinished, EnableTop3);
				EventDelegate.Add(tweener.GetComponent<TweenPosition>().onFinished, DisableTop3);
				break;
			}
		}
	}
	/// <summary>
	/// Each Enable and Disable pair sets the first object with that function name to its sprite
	/// ending in 1 or 0. SetSprite skips a name the atlas lacks.
	/// </summary>
	private void EnableTop1()
	{
		SetSprite(GetObjByFunc("OpenTop1")[0].GO, "b_pads_crash1");
	}
	private void DisableTop1()
	{
		SetSprite(GetObjByFunc("OpenTop1")[0].GO, "b_pads_crash0");
	}
	private void EnableTop2()
	{
		SetSprite(GetObjByFunc("OpenTop2")[0].GO, "b_pads_hits1");
	}
	private void DisableTop2()
	{
		SetSprite(GetObjByFunc("OpenTop2")[0].GO, "b_pads_hits0");
	}
	private void EnableTop3()
	{
		SetSprite(GetObjByFunc("OpenTop3")[0].GO, "b_pads_uplift1");
	}
	private void DisableTop3()
	{
		SetSprite(GetObjByFunc("OpenTop3")[0].GO, "b_pads_uplift0");
	}
	
	private void EnableOpenSetting1()
	{
		SetSprite(GetObjByFunc("OpenSetting1")[0].GO, "b_square_pan1");
	}
	private void DisableOpenSetting1()
	{
		SetSprite(GetObjByFunc("OpenSetting1")[0].GO, "b_square_pan0");
	}
	private void EnableOpenFeatures1()
	{
		SetSprite(GetObjByFunc("OpenFeatures")[0].GO, "b_square_options1");
	}
	private void DisableOpenFeatures1()
	{
		SetSprite(GetObjByFunc("OpenFeatures")[0].GO, "b_square_options0");
	}
	private void EnableOpenSetting2()
	{
		SetSprite(GetObjByFunc("OpenSetting2")[0].GO, "b_square_pan1");
	}
	private void DisableOpenSetting2()
	{
		SetSprite(GetObjByFunc("OpenSetting2")[0].GO, "b_square_pan0");
	}
	/// <summary>
	/// Besides swapping the sprite, shows But1Panel2 (hidden in _Start) only after the right panel
	/// has finished sliding in.
	/// </summary>
	private void EnableOpenRight1()
	{
		GetObjByFunc("But1Panel2")[0].GO.SetActive(true);
		SetSprite(GetObjByFunc("OpenRight1")[0].GO, "b_square_list1");
	}
	/// <summary>
	/// Hides the inner control again once the panel has slid back out.
	/// </summary>
	private void DisableOpenRight1()
	{
		GetObjByFunc("But1Panel2")[0].GO.SetActive(false);
		SetSprite(GetObjByFunc("OpenRight1")[0].GO, "b_square_list0");
	}
	private void EnableOpenLeft1()
	{
		GetObjByFunc("But1Panel1")[0].GO.SetActive(true);
		SetSprite(GetObjByFunc("OpenLeft1")[0].GO, "b_square_list1");
	}
	private void DisableOpenLeft1()
	{
		GetObjByFunc("But1Panel1")[0].GO.SetActive(false);
		SetSprite(GetObjByFunc("OpenLeft1")[0].GO, "b_square_list0");
	}
	/// <summary>
	/// Shows the three bottom controls hidden in _Start once the bottom panel has slid in.
	/// DisableOpenBot1 hides them after it has slid out.
	/// </summary>
	private void EnableOpenBot1()
	{
		GetObjByFunc("ScrollBarBot1")[0].GO.SetActive(true);
		GetObjByFunc("But1Bot1")[0].GO.SetActive(true);
		GetObjByFunc("VolumeSynth")[0].GO.SetActive(true);
		SetSprite(GetObjByFunc("OpenBot1")[0].GO, "b_square_synthesizer1");
	}
	private void DisableOpenBot1()
	{
		GetObjByFunc("ScrollBarBot1")[0].GO.SetActive(false);
		GetObjByFunc("But1Bot1")[0].GO.SetActive(false);
		GetObjByFunc("VolumeSynth")[0].GO.SetActive(false);
		SetSprite(GetObjByFunc("OpenBot1")[0].GO, "b_square_synthesizer0");
	}
	#endregion buttonspressed

	/// <summary>
	/// DoCloseLeft toggles the left side with OpenLeft1 as a click would, but without closing the
	/// top and bottom panels. If OpenLeft1's panel is closed, this opens it.
	/// </summary>
	public override void _ReciveMessage(string func, int from)
	{
		switch (func)
		{
		case "DoCloseLeft":
			doCloseLeft(GetObjByFunc("OpenLeft1")[0].GO);
			break;
		}
	}

	#region Panels ready
	/// <summary>
	/// Ends the slide one panel width to the right of where the panel starts. Example: at x = -500
	/// with width 300, to.x is -200 and y stays put; PlayReverse returns the panel to -500. The
	/// other three Start methods do the same leftwards, downwards and upwards, by width or height.
	/// </summary>
	private void StartPanelLeft(GameObject panel)
	{
		panel.GetComponent<TweenPosition>().from = panel.transform.localPosition;
		panel.GetComponent<TweenPosition>().to.x = panel.transform.localPosition.x + panel.GetComponent<UIWidget>().width;
		panel.GetComponent<TweenPosition>().to.y = panel.transform.localPosition.y;
	}
	
	private void StartPanelRight(GameObject panel)
	{
		panel.GetComponent<TweenPosition>().from = panel.transform.localPosition;
		panel.GetComponent<TweenPosition>().to.x = panel.transform.localPosition.x - panel.GetComponent<UIWidget>().width;
		panel.GetComponent<TweenPosition>().to.y = panel.transform.localPosition.y;
	}
	
	private void StartPanelTop(GameObject panel)
	{
		panel.GetComponent<TweenPosition>().from = panel.transform.localPosition;
		panel.GetComponent<TweenPosition>().to.x = panel.transform.localPosition.x;
		panel.GetComponent<TweenPosition>().to.y = panel.transform.localPosition.y - panel.GetComponent<UIWidget>().height;
	}
	
	private void StartPanelBot(GameObject panel)
	{
		panel.GetComponent<TweenPosition>().from = panel.transform.localPosition;
		panel.GetComponent<TweenPosition>().to.x = panel.transform.localPosition.x;
		panel.GetComponent<TweenPosition>().to.y = panel.transform.localPosition.y + panel.GetComponent<UIWidget>().height;
	}
	#endregion Panels ready

	
	/// <summary>
	/// isOpen is the state before the toggle: a closed panel plays forward to its to position, and
	/// an open one plays in reverse back to from.
	/// </summary>
	void OpenClose(GameObject panel, bool isOpen)
	{
		if (!isOpen)
		{
			panel.GetComponent<TweenPosition>().PlayForward();
		}
		else
		{
			panel.GetComponent<TweenPosition>().PlayReverse();
		}
	}
	/// <summary>
	/// Expects a child named Background that carries a UISprite. The sprite name changes only when
	/// that sprite has an atlas containing SpriteName; otherwise nothing changes.
	/// </summary>
	private void SetSprite(GameObject obj, string SpriteName)
	{
		if (obj.transform.FindChild("Background").GetComponent<UISprite>().atlas != null)
		{
			if (obj.transform.FindChild("Background").GetComponent<UISprite>().atlas.GetSprite(SpriteName) != null)
			{
				obj.transform.FindChild("Background").GetComponent<UISprite>().spriteName = SpriteName;
			}
		}
	}
	/// <summary>
	/// _init runs first, then each button is paired with the panel stored one index before it in
	/// buttons, nine pairs in all. Reordering buttons breaks these pairs, and a repeated key makes
	/// Add throw. The flags start false to match panels resting at the position _Start records as
	/// from.
	/// </summary>
	private void Awake()
	{
		_init(buttons, functions);
		panelsControl.Add(buttons[1], buttons[0]);
		panelsControl.Add(buttons[3], buttons[2]);
		panelsControl.Add(buttons[6], buttons[5]);
		panelsControl.Add(buttons[8], buttons[7]);
		panelsControl.Add(buttons[13], buttons[12]);
		panelsControl.Add(buttons[16], buttons[15]);
		panelsControl.Add(buttons[18], buttons[17]);
		panelsControl.Add(buttons[20], buttons[19]);
		panelsControl.Add(buttons[22], buttons[21]);
		isOpenTop = false;
		isOpenLeft = false;
		isOpenRight = false;
		isOpenBot = false;
	}
	
	private void Start()
	{}
	
	private void Update()
	{}
}
