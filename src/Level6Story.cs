/*
 * Plays the level 6 story on a Spine skeleton, then a narrated epilogue. Each StartDialogue run
 * advances index and plays the next story step for steps one to four, and when the story finishes
 * the next button appears. OnNext plays numbered voice clips in order, types captions while
 * sliding the display left, and ends through OnSkipNext. That call comes either after the last
 * clip or from the skip button.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;

using Object = UnityEngine.Object;

public class Level6Story : LevelStoryBase
{
    public SkeletonAnimation lv6;
    int index;

    public Transform next;
    public Text nextText;
    public Image nextBG;

    public RectTransform nextDisplay;

    /// <summary>
    /// Caption i is typed while clip next(i+1) plays; clip next0 has no caption.
    /// </summary>
    string[] nextStrings = new string[]{
        "Here is a magical book, it writes down a special way to travel through space.",
        "Wow, such a big steamer! It must have been very luxurious.",
        "Why are you here? Where is Eric?",
        "Who am I is not important, the important thing is that I know the real mermaid secrets.",
        "More Mermaid Secrets will be revealed. stay tuned for our next app！"
    };

    protected override void Start()
    {
        base.Start();
    }

    public override void StartStory()
    {
        base.StartStory();

        StartAnimation();
    }

    protected override void ReadData()
    {
        base.ReadData();

        // Four entries, one for each of the four steps StartDialogue plays.
        _direction = new[] { DD.LEFT, DD.RIGHT, DD.RIGHT, DD.LEFT }.ToList();
    }

    void StartAnimation()
    {
        ShowArmature();
    }

    void ShowArmature()
    {
        Vector3 temp = lv6.transform.localPosition;
        temp.z = 0;
        lv6.transform.localPosition = temp;

        StartCoroutine(StartDialogue());
    }

    protected override IEnumerator StartDialogue()
    {
        // Each step waits one fixed update first; once index passes 4 the switch plays nothing.
        yield return new WaitForFixedUpdate();

        index++;

        switch (index)
        {
            case 1:
            case 2:
            case 3:
            case 4:
                PlayStory(lv6);
                break;
        }
    }

    public override void Skip()
    {
        StopAllCoroutines();
        base.Skip();
    }

    public override void SkipAll()
    {
        StopAllCoroutines();
        bottomText.HideText();
        Messenger.DispatchEvent("EVENT_SKIP_TEXT");
        // Skips every remaining step and goes straight to the finish, after stopping coroutines
        // and hiding the bottom text.
        OnStoryFinish();
    }

    protected override void OnStoryFinish()
    {
        // Unsubscribing Skip stops later next-clicks on the bottom text from calling Skip once the
        // story is over.
        bottomText.OnNextClick -= Skip;

        GameObject skipBtn = GameObject.Find("SkipBtn");
        if (skipBtn != null)
        {
            skipBtn.SetActive(false);
        }

        next.gameObject.SetActive(true);
    }

    int soundIndex;
    GameObject btnNextSkip;

    public void OnNext()
    {
        // If no active object is named SkipNextBtn, Find returns null and the skip button setup
        // below does nothing.
        btnNextSkip = GameObject.Find("SkipNextBtn");

        StartCoroutine(StartText());

        StartCoroutine(DelayCall(0, () => 
        {
            //显示下个部分的跳过按钮
            if (btnNextSkip != null)
            {
                btnNextSkip.SetActive(true);
                UITouchScale touch = btnNextSkip.GetComponent<UITouchScale>();
                // Clearing listeners first leaves this handler as the only one, even when OnNext
                // has run before.
                touch.onTouchClick.RemoveAllListeners();
                touch.onTouchClick.AddListener(
                    () => 
                    {
                        btnNextSkip.SetActive(false);

                        // StopAllCoroutines ends StartText so it cannot call OnSkipNext again. The
                        // audio stop is started as a new coroutine after this, so it still runs
                        // one second later.
                        StopAllCoroutines();
                        OnSkipNext();

                        StartCoroutine(DelayCall(1, () => 
                            {

                                AudioManager.Instance.StopAll();

                            }));

                        touch.onTouchClick.RemoveAllListeners();
                    });
            }
        }));
    }

    IEnumerator StartText()
    {
        // Runs for Length + 1 = 6 clips, next0 to next5. soundIndex is never reset, so a repeated
        // OnNext continues from where it stopped.
        while (soundIndex < nextStrings.Length + 1)
        {
            string soundName = "Sounds/LV6/next" + soundIndex;
            AudioClip clip = Resources.Load<AudioClip>(soundName);

            float dt = clip.length;
            AudioManager.Instance.PlaySoundEffect(clip);

            soundIndex++;

            // The index is incremented before these checks. So loading next1 makes soundIndex 2,
            // which shows the background, starts the typing loop and types caption 0.
            if (soundIndex == 2)
            {
                nextBG.gameObject.SetActive(true);
                AudioManager.Instance.PlayMusic("Sounds/LV6/type", 1f, true, false);
            }

            if (soundIndex >= 2)
            {
                nextText.text = string.Empty;
                // Typing ends 0.2 s before the clip does, and each caption shifts the display 768
                // units further left. Each step lasts the clip length plus 0.8 s.
                nextText.DOText(nextStrings[soundIndex - 2], dt - 0.2f);
                nextDisplay.DOAnchorPosX(-768, 0.7f).SetRelative();
            }

            yield return new WaitForSeconds(dt + 0.8f);
        }

        AudioManager.Instance.StopMusicByPath("Sounds/LV6/type");

        if (!PluginManager.Instance.IsAdRemovedByIAP)
        {
            AdsManager.Instance.ShowAds(AdType.Banner);
        }

        yield return new WaitForSeconds(1f);
        OnSkipNext();
    }

    private void OnSkipNext()
    {
        base.OnStoryFinish();
    }
}
