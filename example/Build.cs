using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// What a scene file holds, made in code: objects, their components and inspector values.
/// </summary>
public static class Build
{
	public static GameObject Node(string name, Transform parent = null, float x = 0, float y = 0)
	{
		var go = new GameObject(name);
		Place(go.transform, parent, x, y);
		return go;
	}

	public static RectTransform Ui(string name, Transform parent = null, float x = 0, float y = 0)
	{
		var go = new GameObject(name, typeof(RectTransform));
		Place(go.transform, parent, x, y);
		return (RectTransform)go.transform;
	}

	static void Place(Transform t, Transform parent, float x, float y)
	{
		if (parent != null)
		{
			t.SetParent(parent, false);
		}
		t.localPosition = new Vector3(x, y, 0);
	}

	public static Image Image(string name, Transform parent = null, float x = 0, float y = 0)
	{
		return Ui(name, parent, x, y).gameObject.AddComponent<Image>();
	}

	/// <summary>
	/// A full-screen raycast target: it swallows taps on whatever it is drawn above.
	/// </summary>
	public static Image FullScreen(string name, Transform parent = null)
	{
		Image image = Image(name, parent);
		var rect = (RectTransform)image.transform;
		rect.anchorMin = Vector2.zero;
		rect.anchorMax = Vector2.one;
		return image;
	}

	public static Button Button(string name, Transform parent, UnityAction onClick, float x = 0, float y = 0)
	{
		Image(name, parent, x, y);
		Button button = parent.Find(name).gameObject.AddComponent<Button>();
		if (onClick != null)
		{
			button.onClick.AddListener(onClick);
		}
		return button;
	}

	public static SpriteRenderer Sprite(string name, Transform parent = null, float x = 0, float y = 0, float alpha = 1)
	{
		var renderer = Node(name, parent, x, y).AddComponent<SpriteRenderer>();
		renderer.color = new Color(1, 1, 1, alpha);
		return renderer;
	}

	public static BoxCollider2D Collider(GameObject go, bool enabled = true)
	{
		var collider = go.AddComponent<BoxCollider2D>();
		collider.enabled = enabled;
		return collider;
	}

	public static ParticleSystem Particle(string name, Transform parent = null)
	{
		return Node(name, parent).AddComponent<ParticleSystem>();
	}

	/// <summary>
	/// A scene's EventTrigger: a tap on the object runs the handler. A scene object is hit
	/// through its collider, so one is added where it has none.
	/// </summary>
	public static void OnClick(GameObject go, UnityAction action)
	{
		if (!(go.transform is RectTransform) && go.GetComponent<Collider2D>() == null)
		{
			Collider(go);
		}
		var trigger = go.GetComponent<EventTrigger>() ?? go.AddComponent<EventTrigger>();
		var entry = new EventTrigger.Entry { eventID = EventTriggerType.PointerClick };
		entry.callback.AddListener(data => action());
		trigger.triggers.Add(entry);
	}
}
