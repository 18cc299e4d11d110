using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// A tappable UI object: a tap gives it a small scale punch and runs onTouchClick.
/// </summary>
public class UITouchScale : MonoBehaviour, IPointerClickHandler
{
	public UnityEvent onTouchClick = new UnityEvent();

	private Vector3 m_Scale;
	private bool m_HasScale;

	public void OnPointerClick(PointerEventData eventData)
	{
		if (!m_HasScale)
		{
			m_Scale = transform.localScale;
			m_HasScale = true;
		}
		Transform t = transform;
		t.DOKill();
		t.localScale = m_Scale;
		t.DOScale(m_Scale * 0.9f, 0.08f).OnComplete(() => t.DOScale(m_Scale, 0.08f));
		onTouchClick.Invoke();
	}
}
