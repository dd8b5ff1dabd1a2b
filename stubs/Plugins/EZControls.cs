// Stand-in for the EZ GUI UI plug-in: the controls the game's scripts use (labels, buttons, tabs,
// panels, scroll lists), kept plain: state only, no rendering.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A text label.</summary>
public class SpriteText : MonoBehaviour
{
	public string text = "";
	/// <summary>The key of the label's text in the game's texts (set by the game).</summary>
	public string textId;
	public Color color = Color.white;

	public string Text { get { return text; } set { text = value ?? ""; } }
}

/// <summary>A plain sprite (a bar shrinks by its width).</summary>
public class SimpleSprite : MonoBehaviour
{
	public float width;
}

/// <summary>A push button.</summary>
public class UIButton : UIInputControl
{
	public Color color = Color.white;
	bool hidden;

	/// <summary>True while Hide(true) keeps the button from being drawn.</summary>
	public bool IsHidden { get { return hidden; } }

	public void Hide(bool tf)
	{
		hidden = tf;
	}
}

/// <summary>
/// A tab of a tab group (the tabs under one parent): selecting it shows its panel and deselects
/// the other tabs of the group, whose panels hide. A tap selects it.
/// </summary>
public class UIPanelTab : UIInputControl
{
	public GameObject panel;
	bool isOn;

	public bool Value {
		get { return isOn; }
		set {
			isOn = value;
			if (panel != null)
				panel.SetActive(value);
			if (!value || transform.parent == null)
				return;
			for (int i = 0; i < transform.parent.childCount; i++) {
				UIPanelTab tab = transform.parent.GetChild(i).GetComponent<UIPanelTab>();
				if (tab != null && tab != this)
					tab.Value = false;
			}
		}
	}

	/// <summary>Shows the panel of a tab that is already selected.</summary>
	public void Start()
	{
		if (isOn)
			Value = true;
	}

	/// <summary>Gives the tab the look of a state (0 selected, 1 not); nothing is drawn.</summary>
	public void SetState(int s)
	{
	}

	protected override void OnInput(POINTER_INFO.INPUT_EVENT evt)
	{
		if (evt == POINTER_INFO.INPUT_EVENT.TAP)
			Value = true;
	}
}

/// <summary>Holds the panels (its children), of which one shows at a time.</summary>
public class UIPanelManager : MonoBehaviour
{
	/// <summary>Hides the panel that shows.</summary>
	public void Dismiss()
	{
		for (int i = 0; i < transform.childCount; i++)
			transform.GetChild(i).gameObject.SetActive(false);
	}
}

/// <summary>A scrolling list: the items added become its children.</summary>
public class UIScrollList : MonoBehaviour
{
	readonly List<GameObject> items = new List<GameObject>();
	float scroll;

	/// <summary>Where the list is scrolled to, 0 (top) to 1 (bottom).</summary>
	public float ScrollPosition { get { return scroll; } set { scroll = Mathf.Clamp01(value); } }

	public void AddItem(GameObject item)
	{
		item.transform.parent = transform;
		items.Add(item);
	}

	/// <summary>Empties the list; with destroy, its items go away, else they leave the list.</summary>
	public void ClearList(bool destroy)
	{
		foreach (GameObject item in items) {
			if (item == null)
				continue;
			if (destroy) {
				item.SetActive(false);
				Destroy(item);
			} else {
				item.transform.parent = null;
			}
		}
		items.Clear();
	}

	public void ScrollListTo(float pos)
	{
		ScrollPosition = pos;
	}
}

/// <summary>The root of one item of a scroll list.</summary>
public class UIListItemContainer : MonoBehaviour
{
}
