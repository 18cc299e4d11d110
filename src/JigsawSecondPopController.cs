using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The jigsaw popup (prefab "JigsawBookPopup"): piece i snaps onto slots[i] when dragged onto it;
/// the last piece raises OnFinished and closes the popup.
/// </summary>
public class JigsawSecondPopController : BasePopUp
{
	/// <summary>
	/// Each piece carries a SpriteDrag and a Collider2D.
	/// </summary>
	public List<Transform> pieces = new List<Transform>();

	/// <summary>
	/// Each slot carries a Collider2D; slots[i] takes pieces[i] only.
	/// </summary>
	public List<Transform> slots = new List<Transform>();

	public event Action OnFinished;

	private int m_Placed;

	private void Awake()
	{
		for (int i = 0; i < pieces.Count; i++)
		{
			CollisionTriggerTool trigger = pieces[i].GetComponent<CollisionTriggerTool>();
			if (trigger == null)
			{
				trigger = pieces[i].gameObject.AddComponent<CollisionTriggerTool>();
			}
			trigger.targetColliders = new List<Collider2D> { slots[i].GetComponent<Collider2D>() };
			trigger.onHover.AddListener(OnPieceHover);
		}
	}

	private void OnPieceHover(CollisionTriggerTool piece)
	{
		int index = pieces.IndexOf(piece.transform);
		piece.SetDragEnable(false);
		piece.RemoveCurrentCollider();
		bool last = ++m_Placed == pieces.Count;
		AudioManager.Instance.PlaySoundEffect("UI/shiny");
		piece.transform.DOMove(slots[index].position, 0.2f).OnComplete(() =>
		{
			if (last)
			{
				if (OnFinished != null)
				{
					OnFinished();
				}
				Close();
			}
		});
	}
}
