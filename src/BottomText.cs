using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A story's bottom bar: shown on a step's side while the step plays, with a next button. It
/// hides when "EVENT_SKIP_TEXT" is dispatched.
/// </summary>
public class BottomText : MonoBehaviour
{
	public const string SkipTextEvent = "EVENT_SKIP_TEXT";

	/// <summary>Raised when the child button "NextBtn" is clicked.</summary>
	public event Action OnNextClick;

	bool wired;

	void Awake()
	{
		Wire();
	}

	void OnDestroy()
	{
		Messenger.RemoveListener(SkipTextEvent, HideText);
	}

	/// <summary>Shows the bar; of the children named after the sides, only the given one is active.</summary>
	public void ShowText(DD side)
	{
		gameObject.SetActive(true);
		Wire();
		foreach (DD d in Enum.GetValues(typeof(DD)))
		{
			Transform marker = transform.Find(d.ToString());
			if (marker != null) marker.gameObject.SetActive(d == side);
		}
	}

	public void HideText()
	{
		if (this == null) return;
		gameObject.SetActive(false);
	}

	void Wire()
	{
		if (wired) return;
		wired = true;
		foreach (Button button in GetComponentsInChildren<Button>(true))
		{
			if (button.name == "NextBtn")
			{
				button.onClick.AddListener(() => OnNextClick?.Invoke());
			}
		}
		Messenger.AddListener(SkipTextEvent, HideText);
	}
}
