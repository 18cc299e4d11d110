using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A tool in the level's tool bar. A click tool runs onClickTool when tapped; once its click part
/// is over (clickTool false) it may be dragged while touch is enabled. OnComplete (sent by the
/// level view) marks it done and stops touch.
/// </summary>
public class UIToolCompleteCheck : BaseTool
{
	public bool touchEnable = true;
	public bool clickTool = true;
	public UnityEvent onClickTool = new UnityEvent();

	public bool Complete { get; private set; }

	/// <summary>
	/// Whether the tool's drag (and hover) is allowed now.
	/// </summary>
	public bool CanDrag
	{
		get { return !isLocked && touchEnable && !clickTool && !Complete; }
	}

	protected override void OnToolClick()
	{
		if (touchEnable && clickTool && !Complete)
		{
			onClickTool.Invoke();
		}
	}

	/// <summary>
	/// Message handler (SendMessage "OnComplete"): Complete is set before it returns.
	/// </summary>
	public void OnComplete()
	{
		Complete = true;
		touchEnable = false;
	}

	public void SetTouchEnable(bool enable)
	{
		touchEnable = enable;
	}
}
