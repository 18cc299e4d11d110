using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The map's top buttons: Init puts them above their places, ShowUI drops them in one by one.
/// </summary>
public class MapUIController : MonoBehaviour
{
	public List<RectTransform> topButtons = new List<RectTransform>();

	/// <summary>
	/// How far above its place each button waits.
	/// </summary>
	public float hiddenOffset = 200;

	private readonly List<float> m_ShownY = new List<float>();

	public void Init()
	{
		m_ShownY.Clear();
		foreach (RectTransform button in topButtons)
		{
			Vector2 pos = button.anchoredPosition;
			m_ShownY.Add(pos.y);
			button.anchoredPosition = new Vector2(pos.x, pos.y + hiddenOffset);
		}
	}

	public IEnumerator ShowUI()
	{
		for (int i = 0; i < topButtons.Count && i < m_ShownY.Count; i++)
		{
			AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
			topButtons[i].DOAnchorPosY(m_ShownY[i], 0.3f).SetEase(Ease.OutBack);
			yield return new WaitForSeconds(0.1f);
		}
	}
}
