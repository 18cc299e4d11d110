using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A popup made from the prefab of the same name: it grows out of scaleCenter, and Close shrinks it
/// back toward scaleCenter and destroys it.
/// </summary>
public class BasePopUp : MonoBehaviour
{
	/// <summary>
	/// Where the popup grows from and shrinks back to; read again when closing, so it may be
	/// changed right after Close() returns.
	/// </summary>
	public Transform scaleCenter;

	/// <summary>
	/// Raised once the popup has fully grown.
	/// </summary>
	public UnityEvent onShowEvent = new UnityEvent();

	public float animDuration = 0.3f;

	private Vector3 m_ShowScale = Vector3.one;
	private bool m_Closing;

	/// <summary>
	/// True from the first Close() on; handlers ignore taps while the popup leaves.
	/// </summary>
	protected bool IsClosing
	{
		get { return m_Closing; }
	}

	/// <summary>
	/// Instantiates the prefab registered under name and grows it out of scaleCenter (or where it
	/// stands when null). OnShow and onShowEvent run when the growth ends, so listeners added
	/// right after this call still fire.
	/// </summary>
	public static T Show<T>(string name, Transform scaleCenter = null) where T : BasePopUp
	{
		GameObject prefab = Resources.Load<GameObject>(name);
		GameObject go = Instantiate(prefab);
		go.name = name;
		T popup = go.GetComponent<T>();
		popup.scaleCenter = scaleCenter;
		popup.Grow();
		return popup;
	}

	private void Grow()
	{
		Transform t = transform;
		Vector3 showPos = t.position;
		m_ShowScale = t.localScale;
		t.localScale = Vector3.zero;
		if (scaleCenter != null)
		{
			t.position = scaleCenter.position;
			t.DOMove(showPos, animDuration).SetEase(Ease.OutSine);
		}
		t.DOScale(m_ShowScale, animDuration).SetEase(Ease.OutBack).OnComplete(() =>
		{
			if (!m_Closing)
			{
				OnShow();
			}
		});
	}

	/// <summary>
	/// Runs when the popup has grown; the base raises onShowEvent, so overrides call it.
	/// </summary>
	protected virtual void OnShow()
	{
		onShowEvent.Invoke();
	}

	/// <summary>
	/// Handler for the prefab's close button.
	/// </summary>
	public void OnCloseClick()
	{
		if (m_Closing)
		{
			return;
		}
		AudioManager.Instance.PlaySoundEffect("UI/button_common");
		Close();
	}

	/// <summary>
	/// Shrinks the popup toward scaleCenter and destroys it. Only the first call counts.
	/// </summary>
	public virtual void Close()
	{
		if (m_Closing)
		{
			return;
		}
		m_Closing = true;
		StartCoroutine(Shrink());
	}

	private IEnumerator Shrink()
	{
		// One frame later, so a scaleCenter set by an override after base.Close() is the one used.
		yield return null;
		Transform t = transform;
		t.DOKill();
		if (scaleCenter != null)
		{
			t.DOMove(scaleCenter.position, animDuration).SetEase(Ease.InOutSine);
		}
		yield return t.DOScale(Vector3.zero, animDuration).SetEase(Ease.InBack).WaitForCompletion();
		Destroy(gameObject);
	}
}
