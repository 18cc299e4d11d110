/*
 * Runs the closing page. Once loading is removed, it enters a module and waits on a scene lock,
 * then shows and preloads the game view, plays its story and slides in the UI buttons.
 * SetLevelComplete saves the completed-level count, blocks input for one second and then loads the
 * map page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FinishPageManager : GamePageManager
{
    public static FinishPageManager Instance;
    [Space]
    public FinishUIController uiController;
    public FinishGameViewController gameViewController;

    public ParticleSystem toolDoneParticle;

    private void Awake()
    {
        Instance = this;
    }

    protected override void Init()
    {
        
    }

    protected override void OnLoadingRemoved()
    {
		ModuleManager.Instance.EnterModule("xxx", !PluginManager.Instance.IsAdRemovedByIAP);

        ShowSceneLock("Level6", () =>
        {
    		StartFinish();
        });
	}

    public void StartFinish()
    {
        BlockLayer.Show("BlockLayer2");

        gameViewController.gameObject.SetActive(true);

        // The handler is attached before StartPreLoad is called, so a preload event raised inside
        // that call still reaches it. Each StartFinish call adds one more handler.
        gameViewController.OnPreloaded += () =>
        {
            BlockLayer.Remove();

            gameViewController.ShowStory(() => 
            {
                uiController.StartCoroutine(uiController.ShowUI(2));
            });
        };

        gameViewController.StartPreLoad();
    }

    protected override void OnUnlockContents()
    {
    }

    protected override void OnUnlockLevels()
    {
    }

    public void SetLevelComplete()
    {
        StartCoroutine(ShowLevelComplete());
    }

    IEnumerator ShowLevelComplete()
    {
        BlockLayer.Show("BlockLayer2");

        UnlockManager.instance.SaveLvCompleteCount();
 
        // Input stays blocked for this one-second pause, until just before the map page is
        // created.
        yield return new WaitForSeconds(1f);

        BlockLayer.Remove();
		
		Loading.Create("MapPage");
    }
}
