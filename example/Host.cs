/*
 * Drives the scene from typed commands. Start registers the levels and loads level 0. Each Exec
 * call either advances time (wait, tilt, key) or finds a named object through Find and sends it
 * the messages its command names during one frame. Click, double-click and press first put the
 * pointer on the object through Point; press and drag then move it by the given offset. Show sends
 * nothing and still runs a frame, returning the object's public members and its children.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Example;

/// <summary>
/// Plays Unity's part: loads level 0 and turns typed lines into what NGUI's camera would send
/// (OnPress, OnClick, OnDoubleClick, OnDrag, OnDragOver) and what the device would report.
/// </summary>
public static class Host
{
	public static void Start()
	{
		Levels.Register();
		// Cleared before loading, since Program's read loop stops as soon as quit is true.
		Engine.quit = false;
		Engine.LoadLevel(0);
	}

	/// <summary>Runs one typed line, then one frame; returns what the line prints.</summary>
	public static string Exec(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return string.Empty;
		switch (w[0])
		{
			case "wait":
				// Steps whole frames until the requested time is covered; the 1e-6 slack keeps
				// float rounding from adding a frame, so with a 0.02 s step, wait 0.1 runs five
				// frames.
				for (double t = 0; t < Number(w[1]) - 1e-6; t += Time.fixedDeltaTime) Engine.Frame();
				return string.Empty;
			case "tilt":
				Input.acceleration = new Vector3(Number(w[1]), 0, 0);
				Engine.Frame();
				return string.Empty;
			case "key":
				Input.PressKey(w[1]);
				Engine.Frame();
				return string.Empty;
		}
		// NAME may hold spaces ("UI Root"): it is the rest of the line, less DX DY for drag and press.
		float dx = 0, dy = 0;
		// The last two words count as an offset only for drag and press with four or more words.
		// For example, "press OK 5 -3" finds OK with delta (5,-3), while "click OK 5 -3" looks for
		// an object named "OK 5 -3".
		bool offset = w.Length > 3 && float.TryParse(w[w.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out dx)
			&& float.TryParse(w[w.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out dy) && (w[0] == "drag" || w[0] == "press");
		string name = string.Join(" ", w.Skip(1).Take(w.Length - (offset ? 3 : 1)));
		Vector2 delta = offset ? new Vector2(dx, dy) : new Vector2(0, 0);
		GameObject go = Find(name);
		if (go == null) return "No active object " + name + "\n";
		UIButton button = go.GetComponent<UIButton>();
		// Every command except show is refused on a disabled button, so its state can still be
		// inspected.
		if (button != null && !button.isEnabled && w[0] != "show") return name + " is disabled\n";
		string output = string.Empty;
		Action input;
		switch (w[0])
		{
			// input stays null, so the frame runs without sending any message.
			case "show": output = Show(go); input = null; break;
			// A click is the whole press, release and click sequence, sent within one frame's
			// input step.
			case "click": input = () => { Point(go); go.SendMessage("OnPress", true); go.SendMessage("OnPress", false); go.SendMessage("OnClick"); }; break;
			case "dblclick": input = () => { Point(go); go.SendMessage("OnDoubleClick"); }; break;
			case "press": input = () => { Point(go); Input.mousePosition += delta; go.SendMessage("OnPress", true); }; break;
			// Release and over leave the pointer where earlier commands put it; drag only moves it
			// by the offset.
			case "release": input = () => go.SendMessage("OnPress", false); break;
			case "over": input = () => go.SendMessage("OnDragOver"); break;
			case "drag": input = () => { Input.mousePosition += delta; go.SendMessage("OnDrag", delta); }; break;
			default: return "Unknown line: " + line + "\n";
		}
		// The messages go out inside the frame, after FixedUpdate and before Update.
		Engine.Frame(input);
		return output;
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>NAME, or NAME/i for its i-th child (NAME/i/j further down); active objects only.</summary>
	public static GameObject Find(string name)
	{
		string[] parts = name.Split('/');
		GameObject go = GameObject.Find(parts[0]);
		int i;
		foreach (string part in parts.Skip(1))
			if (go != null) go = int.TryParse(part, out i) && i >= 0 && i < go.transform.childCount ? go.transform.GetChild(i).gameObject : null;
		return go != null && go.activeInHierarchy ? go : null;
	}

	/// <summary>Puts the pointer on the object: the UI's units are screen pixels from the centre.</summary>
	static void Point(GameObject go)
	{
		// For example, on an 800x600 screen an object at (100,-50) puts the pointer at (500,250).
		Input.mousePosition = go.transform.position + new Vector3(Screen.width / 2f, Screen.height / 2f);
	}

	/// <summary>Each component's public values, then the children.</summary>
	static string Show(GameObject go)
	{
		var sb = new StringBuilder(go.name + "\n");
		foreach (object c in new object[] { go.transform }.Concat(Components(go)))
		{
			sb.Append("  " + c.GetType().Name + ":");
			foreach (MemberInfo m in c.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance))
			{
				// Only members declared on Component and UnityEngine.Object are left out; those
				// declared on other base classes still appear.
				if (m.DeclaringType == typeof(Component) || m.DeclaringType == typeof(UnityEngine.Object)) continue;
				object v;
				try
				{
					// Indexed properties are skipped, and a getter that throws just drops that
					// member from the line.
					if (m is FieldInfo) v = ((FieldInfo)m).GetValue(c);
					else if (m is PropertyInfo && ((PropertyInfo)m).GetIndexParameters().Length == 0) v = ((PropertyInfo)m).GetValue(c);
					else continue;
				}
				catch (Exception) { continue; }
				sb.Append(" " + m.Name + "=" + Format(v));
			}
			sb.Append("\n");
		}
		sb.Append("  children:");
		for (int i = 0; i < go.transform.childCount; i++)
		{
			Transform child = go.transform.GetChild(i);
			// A child counts as labelled if it holds a UILabel itself or has a direct child named
			// Label; that text is shown in brackets.
			Transform label = child.GetComponent<UILabel>() != null ? child : child.FindChild("Label");
			sb.Append(" " + child.gameObject.name + (label != null ? "[" + label.GetComponent<UILabel>().text + "]" : string.Empty));
		}
		return sb.Append("\n").ToString();
	}

	static Component[] Components(GameObject go)
	{
		// Live(false) keeps disabled components and inactive objects, so show lists them too.
		return Engine.Live<Component>(false).Where(c => c.gameObject == go).ToArray();
	}

	static string Format(object v)
	{
		// The cast uses UnityEngine.Object's own equality, so an object that reports itself as
		// null prints as null even though the reference is set.
		if (v == null || (v is UnityEngine.Object && (UnityEngine.Object)v == null)) return "null";
		if (v is UnityEngine.Object) return ((UnityEngine.Object)v).name ?? ((Component)v).gameObject.name;
		// Formattable values such as numbers print with the invariant culture, so 0.5 never comes
		// out as 0,5.
		if (v is IFormattable) return ((IFormattable)v).ToString(null, CultureInfo.InvariantCulture);
		// Collections other than strings print as bracketed lists, each element formatted the same
		// way.
		if (v is IEnumerable && !(v is string)) return "[" + string.Join(", ", ((IEnumerable)v).Cast<object>().Select(Format)) + "]";
		return v.ToString();
	}
}
