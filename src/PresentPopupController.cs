using UnityEngine;

/// <summary>
/// The present given at the end of a level (prefab "PresentPopup"). Opening it keeps it; either way
/// the popup leads to the map.
/// </summary>
public class PresentPopupController : BasePopUp
{
	/// <summary>
	/// The levels that give a present, by their scene (and namespace) names.
	/// </summary>
	public static readonly string[] PresentLevels = { "Level1", "Level3", "Level4", "Level5" };

	/// <summary>
	/// True once the present of every level has been opened.
	/// </summary>
	public static bool AllPresentGot
	{
		get
		{
			foreach (string level in PresentLevels)
			{
				if (!HasPresent(level))
				{
					return false;
				}
			}
			return true;
		}
	}

	public static bool HasPresent(string level)
	{
		return PlayerPrefs.GetInt(PresentKey(level), 0) == 1;
	}

	private static string PresentKey(string level)
	{
		return "Present_" + level;
	}

	private bool m_Leaving;

	/// <summary>
	/// The level is the namespace of the page manager that is up, e.g. Level3.LevelPageManager.
	/// </summary>
	private string CurrentLevel()
	{
		GamePageManager page = FindObjectOfType<GamePageManager>();
		return page != null ? page.GetType().Namespace : null;
	}

	public void OnOpenClick()
	{
		if (IsClosing)
		{
			return;
		}
		string level = CurrentLevel();
		if (level != null)
		{
			PlayerPrefs.SetInt(PresentKey(level), 1);
			PlayerPrefs.Save();
		}
		AudioManager.Instance.PlaySoundEffect("UI/shiny");
		Close();
	}

	public override void Close()
	{
		base.Close();
		if (!m_Leaving)
		{
			m_Leaving = true;
			Loading.Create("MapPage", 0.5f);
		}
	}
}
