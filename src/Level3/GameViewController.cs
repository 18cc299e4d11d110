/*
 * Runs the level's tap-to-fly minigame. After the opening story, the first tap starts the player
 * with gravityScale, and every tap adds jumpPower through Player.AddForce. While playing, Update
 * scrolls stage segments and dots left at moveSpeed. Segments move between the stages pool and
 * stageList, laid 7.68 units apart and recycled once the first passes x -8. Dots appear
 * dotDistance apart at random heights until dotNum exist. A picked dot is reused as the next one,
 * a dot left 1.5 units behind the player calls GameOver, and picking the last calls GameFinish,
 * which runs the finish story and reports completion to LevelPageManager.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Level3
{
	/// <summary>
	/// 表现层
	/// </summary>
	public class GameViewController : BaseView
	{
		#region 原项目通用
		[Header("是否按顺序使用工具")]
		public bool useToolInOrder;
		#endregion

		#region 表现
		[Space]
		public Transform container;
		[Space]
		public LevelStartStory startStory;
		public LevelFinishStory finishStory;
		public Transform gaming;
		[Space]
		public UIToolCompleteCheck[] tools;
		public ProgressIndicator progress;
		#endregion
		#region 面板
		[Header("# 面板")]
		public RectTransform restartPanel;
		public RectTransform clickPanel;
		#endregion
		#region 游戏元素
		[Header("# 游戏")]
		public Player player;
		public Transform stageFlow;
		public Transform stageCache;
		public Transform originDot;
		/// <summary>
		/// Pool of unused segments; a segment is either here or in stageList, moved by InitStage,
		/// AddStageAtLast, RemoveStageAtFirst and ResetGame.
		/// </summary>
		public List<Transform> stages;
		public ParticleSystem pickParticle;
		#endregion
		#region 配置
		[Header("# 配置")]
		public float gravityScale;
		public float jumpPower;
		public float moveSpeed;
		public float dotDistance;
		public Vector2 dotUpDown;
		public float dotNum;
		/// <summary>
		/// Dots placed so far this run, starting at 1 for the first dot; ShowNextDot stops adding
		/// once it reaches dotNum.
		/// </summary>
		private float dotCount;
		#endregion
		#region 动态数据
		[HideInInspector]
		public bool isClicked = false;
		[HideInInspector]
		public bool isFinished = false;
		private List<Transform> stageList = new List<Transform>();
		private List<Transform> dotList = new List<Transform>();
		#endregion
		/// <summary>
		/// 开场故事+开始游戏
		/// </summary>
		/// <param name="callBack"></param>
		public void ShowStory(Action callBack)
		{
			AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
			startStory.StartStory();
			// callBack runs before the game area is shown and reset.
			startStory.OnStoryEnd += () =>
			{
				callBack();
				ShowMainArmature();
			};
		}

		protected override void PreLoadComplete()
		{
			base.PreLoadComplete();
		}

		private void ShowMainArmature()
		{
			gaming.localScale = Vector3.one;
			gaming.gameObject.SetActive(true);
			ResetGame(true);
		}

		public void ResetGame(bool isFirstResetGame = false)
		{
			player.gameObject.SetActive(true);
			player.transform.localPosition = new Vector3(-1.5f, 0f, 0f);
			// On a restart the active segments go back to the pool, parked under stageCache at
			// zero, and InitStage picks new ones; the first reset skips this.
			if (!isFirstResetGame)
			{
				foreach (var stage in stageList)
				{
					stage.DOKill(false);
					stages.Add(stage);
				}
				stageList.Clear();
				foreach (var stage in stages)
				{
					stage.SetParent(stageCache);
					stage.localPosition = Vector3.zero;
				}
				InitStage();
			}
			clickPanel.gameObject.SetActive(true);
			LevelPageManager.Instance.uiController.handClickTip.transform.position = clickPanel.transform.position;
			LevelPageManager.Instance.uiController.handClickTip.gameObject.SetActive(true);
			// Old dots are destroyed. A first dot is cloned from originDot at a random height
			// within dotUpDown with its arrow shown, and ShowNextDot(null) clones a second after
			// it.
			foreach (var item in dotList)
			{
				Destroy(item.gameObject);
			}
			dotList.Clear();
			dotCount = 1f;
			Transform firstDot = Instantiate(originDot).transform;
			firstDot.gameObject.SetActive(true);
			firstDot.transform.position = originDot.transform.position;
			firstDot.SetParent(stageFlow);
			firstDot.transform.localScale = originDot.transform.localScale;
			Vector3 pos = originDot.localPosition;
			pos.y = UnityEngine.Random.Range(dotUpDown.x, dotUpDown.y);
			firstDot.transform.localPosition = pos;
			firstDot.transform.Find("Arrow").gameObject.SetActive(true);
			dotList.Add(firstDot);
			ShowNextDot(null);
		}

		public void ClickScreen()
		{
			if (isFinished)
			{
				return;
			}
			// Only the first tap launches the player and hides the hint; every tap, the first
			// included, adds jumpPower.
			if (!isClicked)
			{
				player.Fire(gravityScale);
				isClicked = true;
				LevelPageManager.Instance.uiController.handClickTip.gameObject.SetActive(false);
			}
			player.AddForce(jumpPower);
		}

		public void GameOver()
		{
			AudioManager.Instance.PlaySoundEffect("Sounds/LV3/game_failed");
			clickPanel.gameObject.SetActive(false);
			player.Misfire();
			isClicked = false;
			BlockLayer.Show("BlockLayer2");
			restartPanel.gameObject.SetActive(true);
			// The panel's first child is the pop-up, grown from scale 0 to 1 over 0.7 s.
			Transform content = restartPanel.GetChild(0);
			content.transform.localScale = Vector3.zero;
			content.transform.DOScale(Vector3.one, 0.7f).SetEase(Ease.OutBack).OnComplete(() =>
			{
				BlockLayer.Remove();
			});
		}

		public void OnRestartBtnClick()
		{
			BlockLayer.Show("BlockLayer2");
			Transform content = restartPanel.GetChild(0);
			// The first child is lifted out while DOKill(true) forces content's running tween to
			// finish, which fires its OnComplete, and is put back before content shrinks to zero.
			Transform child = content.GetChild(0);
			child.SetParent(restartPanel);
			content.DOKill(true);
			child.SetParent(content);
			content.transform.DOScale(Vector3.zero, 0.7f).SetEase(Ease.InBack).OnComplete(() =>
			{
				restartPanel.gameObject.SetActive(false);
				ResetGame(false);
				BlockLayer.Remove();
			});
		}

		public void GameFinish()
		{
			isFinished = true;
			// Stops segment tweens; the player flies to x 6 over 2.5 s, then segments slide 7.68
			// left over 2 s and the finish story starts.
			foreach (var stage in stageList)
			{
				stage.DOKill(false);
			}
			player.Misfire();
			player.transform.DOMoveX(6f, 2.5f).OnComplete(() =>
			{
				player.gameObject.SetActive(false);
				foreach (var stage in stageList)
				{
					stage.DOLocalMoveX(stage.localPosition.x - 7.68f, 2f);
				}
				StartCoroutine(StartFinishStory());
			});
		}

		public void InitStage()
		{
			// stages must not be empty; Random.Range with ints excludes the maximum, so any index
			// from 0 to Count-1 can be picked.
			Transform stage = stages[UnityEngine.Random.Range(0, stages.Count)];
			stage.SetParent(stageFlow);
			stage.localPosition = Vector3.zero;
			stageList.Add(stage);
			stages.Remove(stage);
			AddStageAtLast();
			AddStageAtLast();
		}

		public void PickDot(Transform dot)
		{
			AudioManager.Instance.PlaySoundEffect("Sounds/LV3/right1");
			if (pickParticle != null)
			{
				pickParticle.transform.DOKill(false);
				pickParticle.transform.position = dot.transform.position;
				pickParticle.transform.DOLocalMoveX(pickParticle.transform.localPosition.x - 1f, 1f);
				pickParticle.Play();
			}
			dot.gameObject.SetActive(false);
			dot.transform.Find("Arrow").gameObject.SetActive(false);
			// The picked dot is dropped and ShowNextDot re-adds it after the last dot; once dotNum
			// is reached it stays hidden and the list shrinks toward 0.
			dotList.Remove(dot);
			ShowNextDot(dot);
			if (dotList.Count == 0)
			{
				GameFinish();
			}
		}

		private bool ShowNextDot(Transform dot = null)
		{
			if (dotCount >= dotNum)
			{
				return false;
			}
			if (dot == null)
			{
				dot = Instantiate(originDot).transform;
			}
			dot.gameObject.SetActive(true);
			dot.transform.position = originDot.transform.position;
			dot.SetParent(stageFlow);
			dot.transform.localScale = originDot.transform.localScale;
			// The new dot sits dotDistance right of the current last one; with the last at x 3 and
			// dotDistance 4, it goes to x 7.
			Vector3 pos = dotList[dotList.Count - 1].localPosition;
			pos.x += dotDistance;
			pos.y = UnityEngine.Random.Range(dotUpDown.x, dotUpDown.y);
			dot.transform.localPosition = pos;
			dotList.Add(dot);
			dotCount++;
			return true;
		}

		private void AddStageAtLast()
		{
			Transform stage = stages[UnityEngine.Random.Range(0, stages.Count)];
			stage.SetParent(stageFlow);
			Vector3 pos = stageList[stageList.Count - 1].localPosition;
			// Segments are 7.68 units apart, so each new one starts where the previous ends.
			pos.x += 7.68f;
			stage.localPosition = pos;
			stageList.Add(stage);
			stages.Remove(stage);
		}

		private void RemoveStageAtFirst()
		{
			Transform stage = stageList[0];
			stageList.RemoveAt(0);
			stage.SetParent(stageCache);
			stages.Add(stage);
		}

		private void Update()
		{
			if (isClicked && !isFinished)
			{
				Vector3 move = Vector3.left * Time.deltaTime * moveSpeed;
				foreach (var stage in stageList)
				{
					stage.Translate(move);
				}
				foreach (var dot in dotList)
				{
					dot.Translate(move);
				}
				// Once the first segment's local x drops below -8, it returns to the pool and a
				// random pooled one is added after the last.
				if (stageList[0].localPosition.x < -8f)
				{
					RemoveStageAtFirst();
					AddStageAtLast();
				}
				if (dotList.Count > 0)
				{
					// A dot 1.5 world units behind the player without being picked ends the run.
					if (dotList[0].position.x < player.transform.position.x - 1.5f)
					{
						GameOver();
					}
				}
			}
		}

		public void PlaySmallParticle(Vector3 position)
		{
			LevelPageManager.Instance.quanpingsmallParticle.transform.position = position;
			LevelPageManager.Instance.quanpingsmallParticle.Play();
			AudioManager.Instance.PlaySoundEffect("UI/shiny");
		}

		/// <summary>
		/// Waits 0.5 s, hides the first bar, waits 0.8 s, then plays the story; OnGameDone runs
		/// when it ends.
		/// </summary>
		private IEnumerator StartFinishStory()
		{
			yield return new WaitForSeconds(0.5f);
			LevelPageManager.Instance.uiController.HideFirstBar();
			yield return new WaitForSeconds(0.8f);
			finishStory.enabled = true;
			finishStory.transform.localScale = Vector3.one;
			finishStory.StartStory();
			finishStory.OnStoryEnd += OnGameDone;
		}

		public void OnGameDone()
		{
			LevelPageManager.Instance.SetLevelComplete();
		}
	}
}
