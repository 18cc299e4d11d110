/*
 * Plays the closing story after a 0.1-second delay with a rope-swing sound; when the story ends it
 * runs the caller's callback, then marks the level complete.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FinishGameViewController : BaseView
{
    [Space]
    public Level6Story story;
    #region Methods
    private void Start()
    {
    }
    public void ShowStory(Action callBack)
    {
        StartCoroutine(DelayCallBack(0.1f, () =>
        {
            AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1f, 0f);
            story.StartStory();
            // The handler is attached after StartStory, so it only sees an end raised later, and
            // each ShowStory call adds another handler.
            story.OnStoryEnd += () =>
            {
                // Runs before OnGameDone, and throws if callBack is null.
                callBack();
                OnGameDone();
            };
        }));
    }

    protected override void PreLoadComplete()
    {
        base.PreLoadComplete();
    }

    void ShowMagicParticle()
    {
        Transform transPrefab = Resources.Load<Transform>("MagicParticle");
        Transform trans = Instantiate(transPrefab);
        trans.gameObject.SetActive(true);
    }

    public void OnGameDone()
    {
        FinishPageManager.Instance.SetLevelComplete();
    }
    #endregion
}
