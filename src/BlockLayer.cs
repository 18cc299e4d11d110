using System.Collections;
using UnityEngine;

/// <summary>
/// A full-screen layer that stops taps. Shows nest: the layer stays up until every Show has had
/// its Remove. The layer is an instance of the named prefab, made on first use.
/// </summary>
public static class BlockLayer
{
	static GameObject layer;
	static int count;

	public static void Show(string prefab)
	{
		if (layer == null)
		{
			// None yet, or the last one went with its scene: the count starts again.
			count = 0;
			layer = Create(prefab);
		}
		count++;
		if (count == 1)
		{
			layer.SetActive(true);
			layer.transform.SetAsLastSibling();
		}
	}

	public static void Remove(float delay = 0f)
	{
		if (layer == null)
		{
			count = 0;
			return;
		}
		if (delay > 0f)
		{
			layer.GetComponent<Delay>().StartCoroutine(RemoveLater(delay));
			return;
		}
		if (count > 0) count--;
		if (count == 0) layer.SetActive(false);
	}

	static IEnumerator RemoveLater(float delay)
	{
		yield return new WaitForSeconds(delay);
		Remove();
	}

	static GameObject Create(string prefab)
	{
		GameObject go = Object.Instantiate(Resources.Load<GameObject>(prefab));
		go.name = prefab;
		go.AddComponent<Delay>();
		return go;
	}

	/// <summary>Runs the delayed removes on the layer object.</summary>
	class Delay : MonoBehaviour
	{
	}
}
