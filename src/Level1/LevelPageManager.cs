using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Level1 {
	/// <summary>
	/// Scene controller for the level; Instance is overwritten by each Awake, so the last loaded
	/// LevelPageManager wins.
	/// </summary>
	public class LevelPageManager : GamePageManager {
		public static LevelPageManager Instance;
		public int currentLevelIndex;
		[Space]
		public GameUIController uiController;
		public GameViewController gameViewController;

		public ParticleSystem toolDoneParticle = null;

		void Awake()
		{
			Instance = this;

			// These lookups need objects named exactly as given in the scene; a missing one throws
			// here.
			levelfinishParticle = GameObject.Find("leveldone").GetComponent<ParticleSystem>();
			quanpingParticle = GameObject.Find("tooldone_fullscreen").GetComponent<ParticleSystem>();
			quanpingsmallParticle = GameObject.Find("tool_small").GetComponent<ParticleSystem>();

			uiController = GameObject.Find("Canvas").GetComponent<GameUIController>();
			gameViewController = GameObject.Find("GameView").GetComponent<GameViewController>();
		}

		protected override void Init() {}

		protected override void OnLoadingRemoved()
		{
			ModuleManager.Instance.EnterModule("xxx", !PluginManager.Instance.IsAdRemovedByIAP);
			// The level name comes from this class's namespace, so the digit parse below depends
			// on the namespace ending in a single digit, e.g. "Level1" gives index 1.
			string currentLevelName = System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Namespace;
			Debug.Log("currentLevelName: "+currentLevelName);
			currentLevelIndex = int.Parse(currentLevelName.Substring(currentLevelName.Length-1, 1));

			// Only the namespace "Level1" skips the lock check; every other level goes through
			// ShowSceneLock first.
			if (currentLevelName == "Level1") {
				StartGame();
			} else {
				ShowSceneLock(currentLevelName, StartGame);
			}
		}

		public void StartGame()
		{
			BlockLayer.Show("BlockLayer2");

			gameViewController.gameObject.SetActive(true);
			// The handler is added before StartPreLoad so a synchronous preload completion still
			// fires it; calling StartGame twice adds a second handler.
			gameViewController.OnPreloaded += () => {
				BlockLayer.Remove();
				gameViewController.ShowStory(()=>{
					uiController.StartCoroutine(uiController.ShowUI());
				});
			};
			gameViewController.StartPreLoad();
		}

		protected override void OnUnlockContents()
		{
			uiController.UnlockToolsAndDecoras();
		}

		protected override void OnUnlockLevels()
		{
			uiController.UnlockLevels();
		}

		public void SetLevelComplete()
		{
			StartCoroutine(ShowLevelComplete());
		}

		IEnumerator ShowLevelComplete()
		{
			// The map level only moves forward: finishing level 1 sets it to 2 unless it is
			// already 2 or more.
			if (UnlockManager.instance.GetUnlockMapLevel() < (currentLevelIndex + 1)) {
				sharedData["UnlockedMap"] = currentLevelIndex + 1;
				UnlockManager.instance.SetMapLevel(currentLevelIndex + 1);
			}

			UnlockManager.instance.SaveLvCompleteCount();

			AudioManager.Instance.PlaySoundEffect("UI/all_done", 1.0f, 0.0f);
			levelfinishParticle.Play();
			BlockLayer.Show("BlockLayer2");
			// Input stays blocked for the 2 seconds the finish particle and sound play.
			yield return new WaitForSeconds(2.0f);
			BlockLayer.Remove();

			// Any full unlock, or having got every present, sends the player straight to the map
			// instead of the present popup.
			if (UnlockManager.instance.GetUnlockAllContent () || UnlockManager.instance.GetUnlockFullVersion () || PresentPopupController.AllPresentGot) {
				Loading.Create ("MapPage", 0.5f);
			} else {
				BasePopUp.Show<PresentPopupController> ("PresentPopup", null);
			}
		}
	}
}
