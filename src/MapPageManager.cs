/*
 * Starts the map page's view and UI animations when loading ends. It also shows the rate-us popup
 * on every third completed level while the rate flag is unset.
 */
using DG.Tweening;
using UnityEngine;


public class MapPageManager : GamePageManager
{
    public static MapPageManager Instance;
    [Space]
    public MapPageViewController viewController;
    public MapUIController uiController;
    private void Awake()
    {
        Instance = this;
    }

    protected override void Init()
    {
        viewController.Init();
        uiController.Init();
    }

    protected override void OnLoadingRemoved()
    {
        viewController.StartCoroutine(viewController.ShowAnim());
        uiController.StartCoroutine(uiController.ShowUI());
        int completeCount = UnlockManager.instance.GetLvCompleteCount();
        // Counts 3, 6 and 9 show the popup; a count of 0 is excluded even though 0 % 3 is also 0.
        if (completeCount > 0 && completeCount % 3 == 0 && !UnlockManager.instance.GetRateused())
        {
            BasePopUp.Show<RateUsPopUp>("RateUsPopUp");
        }  
    }

  
}
