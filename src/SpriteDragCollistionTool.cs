using UnityEngine.Events;

/// <summary>
/// The CollisionTriggerTool of a sprite piece (SpriteDrag and Collider2D on the same object);
/// besides onHover it raises onSpriteHover, typed for handlers that take the piece.
/// </summary>
public class SpriteDragCollistionTool : CollisionTriggerTool
{
	public UnityEvent<SpriteDragCollistionTool> onSpriteHover = new UnityEvent<SpriteDragCollistionTool>();

	protected override void RaiseHover()
	{
		base.RaiseHover();
		onSpriteHover.Invoke(this);
	}
}
