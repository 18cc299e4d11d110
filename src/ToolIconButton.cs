using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An icon (with a Toggle) in a second-level bar, locked as a BaseTool is. A locked icon cannot be
/// turned on; choosing an unlocked icon shows the bar's "CloseBtn".
/// </summary>
public class ToolIconButton : BaseTool
{
	protected override void OnLockChanged()
	{
		Toggle toggle = GetComponent<Toggle>();
		if (toggle != null)
		{
			toggle.interactable = !isLocked;
		}
	}

	protected override void OnToolClick()
	{
		// The close button belongs to the second bar that holds this icon.
		for (Transform parent = transform.parent; parent != null; parent = parent.parent)
		{
			Transform closeBtn = parent.Find("CloseBtn");
			if (closeBtn != null)
			{
				closeBtn.gameObject.SetActive(true);
				break;
			}
		}
	}
}
