using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the game views: StartPreLoad loads what the view needs, then PreLoadComplete raises
/// OnPreloaded. Nothing is loaded here, so it completes at once.
/// </summary>
public class BaseView : MonoBehaviour
{
	public event Action OnPreloaded;

	public void StartPreLoad()
	{
		PreLoadComplete();
	}

	protected virtual void PreLoadComplete()
	{
		OnPreloaded?.Invoke();
	}

	/// <summary>Waits delay seconds, then calls back; run it with StartCoroutine.</summary>
	protected IEnumerator DelayCallBack(float delay, Action callBack)
	{
		yield return new WaitForSeconds(delay);
		callBack?.Invoke();
	}
}
