using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

/// <summary>
/// Base of the stories. A story is a row of steps, one _direction entry a step. Each PlayStory
/// plays the next step: its animation, its voice and the bottom text on its side. A step ends
/// when the voice ends or next is tapped (Skip); then the next StartDialogue runs, or after the
/// last step OnStoryFinish, which raises OnStoryEnd. The scene's "SkipBtn" skips it all.
/// </summary>
public class LevelStoryBase : MonoBehaviour
{
	/// <summary>The side of each step's bottom text.</summary>
	protected List<DD> _direction = new List<DD>();
	/// <summary>The bottom bar under the story object.</summary>
	protected BottomText bottomText;
	/// <summary>The skip button; found by the name "SkipBtn" when not set.</summary>
	public Button skipButton;

	/// <summary>Raised once when the story ends; never inside StartStory.</summary>
	public event Action OnStoryEnd;

	int step;
	int stepToken;
	bool stepPlaying;
	bool running;
	bool ended;
	string voicePath;

	protected virtual void Awake()
	{
		FindParts();
	}

	protected virtual void Start()
	{
	}

	public virtual void StartStory()
	{
		step = 0;
		stepPlaying = false;
		running = true;
		ended = false;
		ReadData();
		if (skipButton != null)
		{
			skipButton.onClick.RemoveListener(SkipAll);
			skipButton.onClick.AddListener(SkipAll);
			skipButton.gameObject.SetActive(true);
		}
		if (bottomText != null)
		{
			bottomText.OnNextClick -= Skip;
			bottomText.OnNextClick += Skip;
		}
	}

	/// <summary>Subclasses set one _direction entry a step.</summary>
	protected virtual void ReadData()
	{
		_direction = new List<DD>();
	}

	/// <summary>One step of the story; each subclass says what a step does.</summary>
	protected virtual IEnumerator StartDialogue()
	{
		yield break;
	}

	/// <summary>Plays the next step: animation "N" on the skeleton, voice "Story/NAME/N", the text.</summary>
	protected void PlayStory(SkeletonAnimation skeleton)
	{
		step++;
		if (skeleton != null)
		{
			skeleton.AnimationState.SetAnimation(0, step.ToString(), false);
		}
		voicePath = "Story/" + gameObject.name + "/" + step;
		AudioClip clip = Resources.Load<AudioClip>(voicePath);
		AudioManager.Instance.PlaySoundEffect(voicePath);
		if (bottomText != null)
		{
			bottomText.ShowText(step <= _direction.Count ? _direction[step - 1] : default(DD));
		}
		stepPlaying = true;
		StartCoroutine(WaitVoice(++stepToken, clip != null ? clip.length : 0f));
	}

	IEnumerator WaitVoice(int token, float length)
	{
		yield return new WaitForSeconds(length);
		if (token == stepToken && stepPlaying)
		{
			EndStep();
		}
	}

	/// <summary>Ends the playing step at once (the next button); nothing when no step plays.</summary>
	public virtual void Skip()
	{
		if (!stepPlaying) return;
		AudioManager.Instance.StopSoundEffect(voicePath);
		EndStep();
	}

	/// <summary>Stops the steps and ends the story.</summary>
	public virtual void SkipAll()
	{
		if (!running) return;
		running = false;
		stepPlaying = false;
		stepToken++;
		StopAllCoroutines();
		if (voicePath != null) AudioManager.Instance.StopSoundEffect(voicePath);
		HideSkipButton();
		if (bottomText != null) bottomText.HideText();
		Messenger.DispatchEvent(BottomText.SkipTextEvent);
		OnStoryFinish();
	}

	protected virtual void OnStoryFinish()
	{
		running = false;
		if (bottomText != null) bottomText.OnNextClick -= Skip;
		HideSkipButton();
		if (ended) return;
		ended = true;
		OnStoryEnd?.Invoke();
	}

	protected IEnumerator DelayCall(float delay, Action callBack)
	{
		yield return new WaitForSeconds(delay);
		callBack?.Invoke();
	}

	void EndStep()
	{
		stepPlaying = false;
		stepToken++;
		if (bottomText != null) bottomText.HideText();
		if (step >= _direction.Count)
		{
			running = false;
			HideSkipButton();
			OnStoryFinish();
		}
		else
		{
			StartCoroutine(StartDialogue());
		}
	}

	void HideSkipButton()
	{
		if (skipButton == null) return;
		skipButton.onClick.RemoveListener(SkipAll);
		skipButton.gameObject.SetActive(false);
	}

	void FindParts()
	{
		if (bottomText == null) bottomText = GetComponentInChildren<BottomText>(true);
		if (skipButton == null)
		{
			GameObject go = GameObject.Find("SkipBtn");
			if (go != null) skipButton = go.GetComponent<Button>();
		}
	}
}
