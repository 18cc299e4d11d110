using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drags its object with the pointer (the EventSystems drag handlers). The object's position follows the pointer. A
/// drag only starts while this is enabled and the tool on the same object (if any) allows it; a
/// drag that ends while still enabled sends the object back to where the drag started.
/// </summary>
public class SpriteDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	/// <summary>
	/// The tool's hitting point; defaults to its own transform.
	/// </summary>
	public Transform triggerPos;

	public float backDuration = 0.3f;

	/// <summary>
	/// Raised with this object each time a BackPosition tween has brought it home. Handlers stay.
	/// </summary>
	public event Action<GameObject> OnTweenOverAction;

	public bool isDragging { get; private set; }

	private Vector3 m_StartPos;
	private bool m_Returning;
	private Tween m_BackTween;

	private void Awake()
	{
		if (triggerPos == null)
		{
			triggerPos = transform;
		}
		m_StartPos = transform.position;
	}

	private void OnDisable()
	{
		isDragging = false;
	}

	private bool CanDrag()
	{
		UIToolCompleteCheck tool = GetComponent<UIToolCompleteCheck>();
		return enabled && gameObject.activeInHierarchy && (tool == null || tool.CanDrag);
	}

	private void Begin()
	{
		if (isDragging || !CanDrag())
		{
			return;
		}
		// Grabbed on its way home: the home stays where the earlier drag started.
		if (m_Returning)
		{
			m_BackTween.Kill();
			m_Returning = false;
		}
		else
		{
			m_StartPos = transform.position;
		}
		isDragging = true;
	}

	private void MoveTo(Vector3 point)
	{
		if (isDragging)
		{
			transform.position = new Vector3(point.x, point.y, transform.position.z);
		}
	}

	private void End()
	{
		if (!isDragging)
		{
			return;
		}
		isDragging = false;
		if (enabled)
		{
			BackPosition();
		}
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		Begin();
		MoveTo(eventData.position);
	}

	public void OnDrag(PointerEventData eventData)
	{
		MoveTo(eventData.position);
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		End();
	}

	/// <summary>
	/// Ends any drag and tweens the object back to where the last drag started, then raises
	/// OnTweenOverAction.
	/// </summary>
	public void BackPosition()
	{
		isDragging = false;
		m_BackTween.Kill();
		m_Returning = true;
		m_BackTween = transform.DOMove(m_StartPos, backDuration).SetEase(Ease.OutSine).OnComplete(() =>
		{
			m_Returning = false;
			if (OnTweenOverAction != null)
			{
				OnTweenOverAction(gameObject);
			}
		});
	}
}
