using System.Collections.Generic;
using UnityEngine;
using Level5;

/// <summary>
/// The letter popup: each part dragged onto mainBody sticks on it; done closes the popup when all
/// parts are on, and the finished letter goes back to the level view.
/// </summary>
public class LetterMakePopup : BasePopUp
{
	/// <summary>
	/// The letter; carries a Collider2D. The level view takes it over when the popup closes
	/// finished.
	/// </summary>
	public Transform mainBody;

	/// <summary>
	/// Each part carries a SpriteDrag and a Collider2D.
	/// </summary>
	public List<Transform> parts = new List<Transform>();

	private readonly List<Transform> m_Placed = new List<Transform>();
	private bool isFinished;

	private void Awake()
	{
		Collider2D body = mainBody.GetComponent<Collider2D>();
		foreach (Transform part in parts)
		{
			CollisionTriggerTool trigger = part.GetComponent<CollisionTriggerTool>();
			if (trigger == null)
			{
				trigger = part.gameObject.AddComponent<CollisionTriggerTool>();
			}
			trigger.targetColliders = new List<Collider2D> { body };
			trigger.onHover.AddListener(OnPartHover);
		}
	}

	/// <summary>
	/// The part stays where it was dropped, now a child of the letter.
	/// </summary>
	private void OnPartHover(CollisionTriggerTool part)
	{
		part.SetDragEnable(false);
		part.transform.SetParent(mainBody);
		if (!m_Placed.Contains(part.transform))
		{
			m_Placed.Add(part.transform);
		}
		AudioManager.Instance.PlaySoundEffect("UI/shiny");
	}

	public void OnDoneClick()
	{
		if (IsClosing || m_Placed.Count < parts.Count)
		{
			return;
		}
		isFinished = true;
		Close();
	}

	public override void Close()
	{
		bool first = !IsClosing;
		base.Close();
		// Closing early skips the completion callback; only a finished letter reports back.
		if (first && isFinished)
		{
			LevelPageManager.Instance.gameViewController.OnLetterDone(this);
		}
	}
}
