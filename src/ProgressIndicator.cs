using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one named tool's progress from 0 to 1 in its child Image "Fill" (fillAmount).
/// </summary>
public class ProgressIndicator : MonoBehaviour
{
	public Image fill;

	/// <summary>
	/// The tool whose progress is shown, or null when hidden.
	/// </summary>
	public string toolName;

	private Image Fill
	{
		get
		{
			if (fill == null)
			{
				Transform t = transform.Find("Fill");
				fill = t != null ? t.GetComponent<Image>() : null;
			}
			return fill;
		}
	}

	public void setProgress(string toolName, float progress)
	{
		this.toolName = toolName;
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
		if (Fill != null)
		{
			Fill.fillAmount = Mathf.Clamp01(progress);
		}
	}

	public void hideProgress()
	{
		toolName = null;
		gameObject.SetActive(false);
	}
}
