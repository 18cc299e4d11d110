using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The loading screen: a kept full-screen image that blocks taps, fades in over the delay, loads
/// the scene, and goes nextDelay later, calling the new page's OnLoadingRemoved.
/// </summary>
public class Loading : MonoBehaviour
{
	static Loading current;

	/// <summary>Set when the launch page already covers the screen: nothing fades in.</summary>
	public bool isLaunchLoading;
	/// <summary>Seconds the screen stays after the scene is loaded.</summary>
	public float nextDelay = 0.5f;

	Image image;

	/// <summary>True from Create until the loading screen goes.</summary>
	public static bool IsShowing
	{
		get { return current != null; }
	}

	public static Loading Create(string scene, float delay = 2f)
	{
		GameObject go = new GameObject("Loading", typeof(RectTransform));
		RectTransform rect = go.GetComponent<RectTransform>();
		rect.anchorMin = Vector2.zero;
		rect.anchorMax = Vector2.one;
		DontDestroyOnLoad(go);

		Loading loading = go.AddComponent<Loading>();
		loading.image = go.AddComponent<Image>();
		loading.image.raycastTarget = true;
		loading.SetAlpha(0f);
		go.transform.SetAsLastSibling();
		current = loading;
		loading.StartCoroutine(loading.Run(scene, delay));
		return loading;
	}

	IEnumerator Run(string scene, float delay)
	{
		// At least one frame passes, so the creator can still set isLaunchLoading and nextDelay.
		float t = 0f;
		do
		{
			SetAlpha(isLaunchLoading || delay <= 0f ? 1f : t / delay);
			yield return null;
			t += Time.deltaTime;
		} while (t < delay);
		SetAlpha(1f);

		SceneManager.LoadScene(scene);
		transform.SetAsLastSibling();

		yield return new WaitForSeconds(nextDelay);
		Destroy(gameObject);
		// A newer Loading, if one was made meanwhile, tells the page when it goes.
		if (current == this)
		{
			current = null;
			GamePageManager.NotifyLoadingRemoved();
		}
	}

	void SetAlpha(float a)
	{
		Color c = image.color;
		c.a = a;
		image.color = c;
	}

	void OnDestroy()
	{
		if (current == this) current = null;
	}
}
