using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The map's level nodes. Each node is a Button named after its scene ("Level1", "Level3", ...);
/// its child "Lock", when present, shows while the node is locked. The first node is always
/// reached; any other is reached once the level of the node before it is finished, that is when
/// the map level is above that level's number.
/// </summary>
public class MapPageViewController : MonoBehaviour
{
	public List<Button> levelNodes = new List<Button>();

	private int m_MapLevel = 1;
	private bool m_Loading;

	/// <summary>
	/// The level number at the end of the node's name ("Level4" gives 4).
	/// </summary>
	private int LevelNumber(int index)
	{
		string name = levelNodes[index].gameObject.name;
		int start = name.Length;
		while (start > 0 && char.IsDigit(name[start - 1]))
		{
			start--;
		}
		return int.Parse(name.Substring(start));
	}

	public bool IsReached(int index)
	{
		return index == 0 || m_MapLevel > LevelNumber(index - 1);
	}

	/// <summary>
	/// The node that finishing up to the given map level opened (the one after the finished
	/// level), or -1.
	/// </summary>
	private int NodeUnlockedBy(int mapLevel)
	{
		for (int i = 1; i < levelNodes.Count; i++)
		{
			if (LevelNumber(i - 1) == mapLevel - 1)
			{
				return i;
			}
		}
		return -1;
	}

	private int PendingUnlock()
	{
		object value;
		return GamePageManager.sharedData.TryGetValue("UnlockedMap", out value) ? NodeUnlockedBy(Convert.ToInt32(value)) : -1;
	}

	public void Init()
	{
		m_MapLevel = UnlockManager.instance.GetUnlockMapLevel();
		// The node about to be unlocked keeps its lock until ShowAnim takes it off.
		int pending = PendingUnlock();
		for (int i = 0; i < levelNodes.Count; i++)
		{
			int index = i;
			SetLockShown(i, !IsReached(i) || i == pending);
			levelNodes[i].onClick.AddListener(() => OnNodeClick(index));
		}
	}

	private void SetLockShown(int index, bool shown)
	{
		Transform lockMark = levelNodes[index].transform.Find("Lock");
		if (lockMark != null)
		{
			lockMark.localScale = Vector3.one;
			lockMark.gameObject.SetActive(shown);
		}
	}

	/// <summary>
	/// Plays the unlock that the finished level left in sharedData["UnlockedMap"], once.
	/// </summary>
	public IEnumerator ShowAnim()
	{
		int node = PendingUnlock();
		GamePageManager.sharedData.Remove("UnlockedMap");
		if (node < 0)
		{
			yield break;
		}
		BlockLayer.Show("BlockLayer2");
		Transform lockMark = levelNodes[node].transform.Find("Lock");
		if (lockMark != null && lockMark.gameObject.activeSelf)
		{
			yield return lockMark.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).WaitForCompletion();
		}
		SetLockShown(node, false);
		AudioManager.Instance.PlaySoundEffect("UI/shiny");
		Transform t = levelNodes[node].transform;
		Vector3 scale = t.localScale;
		yield return t.DOScale(scale * 1.2f, 0.2f).SetEase(Ease.OutSine).WaitForCompletion();
		yield return t.DOScale(scale, 0.2f).SetEase(Ease.OutSine).WaitForCompletion();
		BlockLayer.Remove();
	}

	private void OnNodeClick(int index)
	{
		if (m_Loading || !IsReached(index))
		{
			return;
		}
		m_Loading = true;
		AudioManager.Instance.PlaySoundEffect("UI/button_common");
		Loading.Create(levelNodes[index].gameObject.name, 0.5f);
	}
}
