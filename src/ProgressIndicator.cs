using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the named tool's progress from 0 to 1 in its fill Image (fillAmount).
/// </summary>
public class ProgressIndicator : MonoBehaviour
{
	public Image fill;

	public void setProgress(string toolName, float progress)
	{
		gameObject.SetActive(true);
		fill.fillAmount = Mathf.Clamp01(progress);
	}

	public void hideProgress()
	{
		gameObject.SetActive(false);
	}
}
