using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A dragged tool with a list of target colliders. While it is being dragged, touching a target
/// sets currentCollider and raises onHover, on contact and each frame the contact stays.
/// </summary>
public class CollisionTriggerTool : MonoBehaviour
{
	public List<Collider2D> targetColliders = new List<Collider2D>();
	public UnityEvent<CollisionTriggerTool> onHover = new UnityEvent<CollisionTriggerTool>();
	public Collider2D currentCollider;

	/// <summary>
	/// The tool's drag; found on this object when not set.
	/// </summary>
	public SpriteDrag drager;

	public int targetColliderCount
	{
		get { return targetColliders.Count; }
	}

	protected virtual void Awake()
	{
		if (drager == null)
		{
			drager = GetComponent<SpriteDrag>();
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		Hover(other);
	}

	private void OnTriggerStay2D(Collider2D other)
	{
		Hover(other);
	}

	private void Hover(Collider2D other)
	{
		if (other == null || !targetColliders.Contains(other) || drager == null || !drager.enabled || !drager.isDragging)
		{
			return;
		}
		UIToolCompleteCheck tool = GetComponent<UIToolCompleteCheck>();
		if (tool != null && !tool.CanDrag)
		{
			return;
		}
		currentCollider = other;
		RaiseHover();
	}

	protected virtual void RaiseHover()
	{
		onHover.Invoke(this);
	}

	/// <summary>
	/// Takes currentCollider out of the targets (destroying its object when destroy is true); when
	/// no target is left, onAllRemoved runs. currentCollider keeps pointing at it.
	/// </summary>
	public void RemoveCurrentCollider(UnityAction onAllRemoved = null, bool destroy = false)
	{
		if (currentCollider != null && targetColliders.Remove(currentCollider) && destroy)
		{
			currentCollider.enabled = false;
			Destroy(currentCollider.gameObject);
		}
		if (targetColliders.Count == 0 && onAllRemoved != null)
		{
			onAllRemoved();
		}
	}

	public void SetDragEnable(bool enable)
	{
		if (drager != null)
		{
			drager.enabled = enable;
		}
	}
}
