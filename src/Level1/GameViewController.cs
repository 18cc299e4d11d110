/*
 * Runs a five-tool cleanup level: an opening story reveals the play area, then each tool's
 * handlers chain DOTween animations that remove or restore scene objects. Progress lives in the
 * shared lists (garbages, oldwoods, woodTools, newwoods, bugs), which shrink from the front as
 * items are handled, and in three alpha-progress floats. BlockLayer.Show and BlockLayer.Remove are
 * paired around each animation so input stays blocked until it finishes. Every tool ends in
 * SetToolDone, which counts completed tools, unlocks the next one when useToolInOrder is set, and
 * starts the finish story after the fifth.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Level1
{
	public class GameViewController :BaseView
	{
		/// <summary>
		/// When true, SetToolDone enables touch on tools[n] after n tools are complete. This
		/// matches the next unfinished tool only if tools are finished in array order.
		/// </summary>
		[Header("是否按顺序使用工具")]
        public bool useToolInOrder;
		[Space]
		public Transform container;
		[Space]
		public LevelStartStory startStory;
		public LevelFinishStory finishStory;
		public Transform gaming;
		[Space]
		public UIToolCompleteCheck[] tools;
		public ProgressIndicator progress;

		[Header("#工具一 纸箱")]
		public Transform carton;
		public Transform trash;
		/// <summary>
		/// Handled front to back: ShowNextGarbageTip always points at garbages[0], and
		/// OnGarbageHover removes each item once it lands.
		/// </summary>
		public List<Collider2D> garbages;

		[Header("#工具二 木板")]
		public List<Collider2D> oldwoods;
		/// <summary>
		/// Kept index-aligned with newwoods: OnWoodToolHover removes element 0 from both lists
		/// together, so woodTools[0] always belongs to newwoods[0].
		/// </summary>
		public List<RectTransform> woodTools;
		public List<SpriteRenderer> newwoods;

		[Header("#工具三 杀虫剂")]
		public SpriteRenderer dust;
		public SpriteRenderer bright;
		public List<Transform> bugs;
		public RectTransform dustTool;
		public RectTransform brightTool;

		[Header("#工具四 扫帚")]
		public SpriteRenderer paint_dust;
		/// <summary>
		/// The three progress values grow by the same step as their sprite's alpha changes, so the
		/// progress bar tracks how much has been brushed or mopped.
		/// </summary>
		private float dustBrushProgress = 0;
		private float brightBrushProgress = 0;
		private float mopProgress = 0;

		/// <summary>
		/// The handler is attached after StartStory is called. When the story ends, the caller's
		/// callback runs first, then the play area is shown.
		/// </summary>
		public void ShowStory(Action callBack)
        {  
			AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0);
            startStory.StartStory();
            startStory.OnStoryEnd += () => {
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
		}

		#region 方法
		/// <summary>
		/// Activates the transform if needed, then tweens it to pos in local or world space. The
		/// optional callback runs before the block layer is removed, so work done in it still
		/// happens behind the block.
		/// </summary>
		private void ShowTransform(Transform trans, Vector3 pos, UnityAction callBack = null, float delay = 0, float duration = 0.7f,bool isLocalMove=true, Ease ease = Ease.OutBack)
        {
            if(!trans.gameObject.activeSelf)
            {
			    trans.gameObject.SetActive(true);
            }
			BlockLayer.Show("BlockLayer2");
            AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0.2f);
            if (isLocalMove)
            {
                trans.DOLocalMove(pos, duration).SetEase(ease).SetDelay(delay).OnComplete(()=> {
                    if (callBack != null) { callBack(); }
                    BlockLayer.Remove();
                } );
            }
            else
            {
                trans.DOMove(pos, duration).SetEase(ease).SetDelay(delay).OnComplete(() => {
                    if (callBack != null) { callBack(); }
                    BlockLayer.Remove();
                });
            }		
		}
		/// <summary>
		/// Does nothing on an inactive transform, and then the callback is never invoked. Otherwise
		/// the callback runs before the object is deactivated, so it can still touch the visible
		/// object.
		/// </summary>
		private void HideTransform(Transform trans, Vector3 pos, UnityAction callBack = null, float delay = 0, float duration = 0.7f, bool isLocalMove = true, Ease ease = Ease.InBack)
        {
            if (!trans.gameObject.activeSelf)
            {
                return;
            }
            BlockLayer.Show("BlockLayer2");
			
            AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0.2f);
            if (isLocalMove)
            {
                trans.DOLocalMove(pos, duration).SetEase(ease).SetDelay(delay).OnComplete(()=> {
                    if (callBack != null) { callBack(); }
                    trans.gameObject.SetActive(false);
                    BlockLayer.Remove();
                } );
            }
            else
            {
                trans.DOMove(pos, duration).SetEase(ease).SetDelay(delay).OnComplete(()=> {
                    if (callBack != null) { callBack(); }
                    trans.gameObject.SetActive(false);
                    BlockLayer.Remove();
                });
            }
		}
		#endregion
		
		#region 工具一 纸箱
		
		/// <summary>
		/// The current scene positions are the slide-in targets. Both objects jump to local x = 6
		/// and tween back, with the carton delayed 0.3 s; its callback enables the garbage
		/// colliders only once both are in place.
		/// </summary>
		public void OnCartonToolClick()
		{
			tools[0].touchEnable = false;
			BlockLayer.Show("BlockLayer2");
			Vector3 trashEndPos = trash.transform.localPosition;
			Vector3 cartonEndPos = carton.transform.localPosition;
			
			trash.localPosition = new Vector3(6, trashEndPos.y, trashEndPos.z);
			carton.localPosition = new Vector3(6, cartonEndPos.y, cartonEndPos.z);
			
			ShowTransform(trash, trashEndPos);
			ShowTransform(carton, cartonEndPos, () => {
				
				AudioManager.Instance.PlaySoundEffect("Vo/11",1);
				foreach (var item in garbages)
				{
					item.enabled = true;
				}
				ShowNextGarbageTip();
				BlockLayer.Remove();
			},0.3f);
		}

		/// <summary>
		/// The dropped item's drag is switched off, its target's first child is hidden, and the
		/// item is reparented under the target's sibling "Set". Its local jump to Vector3.zero
		/// therefore lands it on that container's origin.
		/// </summary>
		public void OnGarbageHover(SpriteDragCollistionTool tool)
		{
            BlockLayer.Show("BlockLayer2");
			tool.transform.GetComponent<SpriteDrag>().enabled = false;
			var currentCollider = tool.currentCollider.transform;
			currentCollider.GetChild(0).gameObject.SetActive(false);
			tool.transform.SetParent(currentCollider.parent.Find("Set"));
			tool.transform.DOScale(tool.transform.localScale*0.7f,0.3f);
			tool.transform.DOLocalJump(Vector3.zero,1,1,0.5f).OnComplete(() => {
				garbages.Remove(tool.transform.GetComponent<Collider2D>());
				tool.gameObject.SetActive(false);
				LevelPageManager.Instance.PlayRandomSoundImmediately();
				PlaySmallParticle(currentCollider.position);
				// False means the list is empty. Trash and then carton slide back to x = 6 one
				// after another, and the tool finishes only after the carton has left.
				if (!ShowNextGarbageTip())
				{
					Vector3 trashEndPos = trash.transform.localPosition;
					Vector3 cartonEndPos = carton.transform.localPosition;
					trashEndPos.x = 6;
					cartonEndPos.x = 6;
					HideTransform(trash, trashEndPos, ()=>{
						HideTransform(carton, cartonEndPos, () => { 
							SetToolDone(tools[0].gameObject);
							BlockLayer.Remove();
						},0,0.7f);
					});
				}
				else
				{
					BlockLayer.Remove();
				}
			});
		}

		/// <summary>
		/// Items whose name does not contain "garbage" are hinted toward the carton collider; all
		/// others go to the trash. Returns false on an empty list without showing a tip.
		/// </summary>
		private bool ShowNextGarbageTip()
        {
			if (garbages.Count == 0) { return false; }
			Vector3 targetPos = trash.transform.Find("Collider").position;
			if (!garbages[0].name.Contains("garbage")) { targetPos = carton.transform.Find("Collider").position; }
			LevelPageManager.Instance.uiController.ShowHandTip(garbages[0].transform.position, targetPos, 0.7f);
			return true;
		}
		#endregion

		#region 工具二 木板
		/// <summary>
		/// Enables every old-wood collider at once, but the click tip only ever marks oldwoods[0].
		/// </summary>
		public void OnWoodToolClick()
        {
			tools[1].touchEnable = false;
            foreach (var item in oldwoods)
            {
				item.enabled = true;
            }
			AudioManager.Instance.PlaySoundEffect("Vo/12",1);
			ShowNextWoodTip();
		}

		private bool ShowNextWoodTip()
        {
			if (oldwoods.Count == 0) { return false; }
			LevelPageManager.Instance.uiController.ShowClickTip(oldwoods[0].transform.position);
			return true;
		}

		//点击旧木板
		public void OnWoodClick(Collider2D col)
		{
            BlockLayer.Show("BlockLayer2");
			// The start position is captured before the tween so the particle plays where the
			// board was, not at its "targetPos" child.
			Vector3 tempPos = col.transform.position;
			Vector3 targetPos = col.transform.Find("targetPos").position;
			col.enabled = false;
			col.transform.DOMove(targetPos, 0.5f).SetEase(Ease.InBack).OnComplete(()=> {
				PlaySmallParticle(tempPos);
				col.gameObject.SetActive(false);
				oldwoods.Remove(col);
				// With no old boards left, the wood tool is hidden by scaling it to zero, all new
				// boards fade in, and the first replacement piece appears. The tool is scaled back
				// to one when the last piece is placed.
				if (!ShowNextWoodTip())
                {
					LevelPageManager.Instance.uiController.handClickTip.gameObject.SetActive(false);
					tools[1].transform.localScale = Vector3.zero;
                    foreach (var item in newwoods)
                    {
						item.DOFade(1, 0.3f);
                    }
					ShowNextWood();
                }
                BlockLayer.Remove();
			});
		}

		public void OnWoodToolHover(CollisionTriggerTool tool)
		{
            BlockLayer.Show("BlockLayer2");
			tool.SetDragEnable(false);
			tool.currentCollider.transform.GetChild(0).gameObject.SetActive(false);
			// The dragged piece always goes to newwoods[0], whichever board its collider belongs
			// to. The lists then drop their first element, so the next piece targets the next
			// board.
			tool.transform.DOMove(newwoods[0].transform.position, 0.3f).OnComplete(() => {
				GameObject.Destroy(tool.gameObject);
                newwoods[0].color = Color.white;
				LevelPageManager.Instance.PlayRandomSoundImmediately();
				PlaySmallParticle(newwoods[0].transform.position);
				woodTools.RemoveAt(0);
				newwoods.RemoveAt(0);
				if (!ShowNextWood())
                {
					//全部完成
					GameObject.Destroy(tool.currentCollider.gameObject);
					tools[1].transform.DOScale(Vector3.one, 0.3f).OnComplete(()=> {
						SetToolDone(tools[1].gameObject);
                        BlockLayer.Remove();
                    } );
                }
                else
                {
                    BlockLayer.Remove();
                }
			});
		}

		/// <summary>
		/// Pops woodTools[0] in from zero scale and shows a drag hint at its position. Returns
		/// false once every piece is placed, which is when OnWoodToolHover finishes the tool.
		/// </summary>
		private bool ShowNextWood()
        {
			if(woodTools.Count == 0) { return false; }
			BlockLayer.Show("BlockLayer2");
			woodTools[0].gameObject.SetActive(true);
			woodTools[0].transform.localScale = Vector3.zero;
			woodTools[0].transform.DOScale(Vector3.one, 0.3f).SetDelay(0.1f).OnComplete(()=> {
				LevelPageManager.Instance.uiController.ShowDragToolHandTip(woodTools[0].transform.position);
                BlockLayer.Remove();
            } );
			return true;
        }
		#endregion

		#region 工具三 杀虫剂
		public void OnPesticideToolClick()
		{
			tools[2].clickTool = false;
			InitTool3();
		}

		/// <summary>
		/// i counts bugs as they scale in 0.1 s apart, so after the loop it equals bugs.Count.
		/// Example: with 4 bugs the last one starts at 0.3 s and the hint appears at 0.5 + 4 × 0.1
		/// = 0.9 s.
		/// </summary>
		private void InitTool3()
        {
			BlockLayer.Show("BlockLayer2");
			int i = 0;
			dust.DOFade(1, 0.3f).OnComplete(() => {
				foreach (var bug in bugs)
				{
					bug.transform.DOScale(Vector3.one, 0.3f).SetDelay(i++ * 0.1f);
				}
				AudioManager.Instance.PlaySoundEffect("UI/button_common",0.9f, 0.1f);
				AudioManager.Instance.PlaySoundEffect("UI/button_common",0.9f, 0.3f);
				AudioManager.Instance.PlaySoundEffect("UI/button_common",0.9f, 0.4f);
				AudioManager.Instance.PlaySoundEffect("UI/button_common",0.9f, 0.5f);
				AudioManager.Instance.PlaySoundEffect("UI/button_common",0.9f, 0.55f);
				StartCoroutine(DelayCallBack(0.5f + i * 0.1f, () => {
					LevelPageManager.Instance.uiController.ShowDragToolHandTip(tools[2].transform.position);
					AudioManager.Instance.PlaySoundEffect("Vo/13",1);
					BlockLayer.Remove();
				}));
			});
        }
		
		public void OnPesticideToolHover(CollisionTriggerTool tool)
		{
            BlockLayer.Show("BlockLayer2");
			tool.SetDragEnable(false);
			// The bug is read before RemoveCurrentCollider runs, and that removal lowers
			// targetColliderCount, which is checked later to see whether any bugs remain.
			var bug=tool.currentCollider.transform.parent;
			tool.RemoveCurrentCollider(null,true);
			// A relative move by the bug's offset from the trigger point puts the nozzle, not the
			// tool's pivot, on the bug.
			tool.transform.DOMove(bug.transform.position-tool.drager.triggerPos.position, 0.3f).SetRelative().OnComplete(()=>{
				var particle=tool.transform.GetComponentInChildren<ParticleSystem>();
				var handle=tool.transform.Find("style/handle");
				int i=0;
				// Five yoyo steps; the counter sprays on odd steps only. Steps 1, 3 and 5 spray,
				// so there are three puffs per bug.
				handle.DOLocalRotate(new Vector3(0,0,-20), 0.4f).SetLoops(5, LoopType.Yoyo).OnStepComplete(()=>{
					if(++i%2!=0){
						AudioManager.Instance.PlaySoundEffect("Sounds/LV1/spray", 1);
						particle.Play();
					}
				}).OnComplete(()=>{
					handle.DOLocalRotate(Vector3.zero, 0.2f).OnComplete(()=>{
						bug.transform.DOScale(Vector3.zero,0.3f).SetEase(Ease.InBack).OnComplete(()=>{
							PlaySmallParticle(bug.transform.position);
							//消灭昆虫
							GameObject.Destroy(bug.gameObject);
							tool.SetDragEnable(true);
							// With no bug colliders left, the returned pesticide tool is hidden
							// and the dust tool scales in from its authored scale. Otherwise the
							// tool just returns for the next bug.
							if (tool.targetColliderCount==0)
                            {
								tool.drager.BackPosition();
								tool.drager.OnTweenOverAction += (obj) =>
								{
									BlockLayer.Remove();
									tool.transform.localScale = Vector3.zero;

									dustTool.gameObject.SetActive(true);
									var scale = dustTool.transform.localScale;
									dustTool.transform.localScale = Vector3.zero;
									dustTool.transform.DOScale(scale, 0.3f).OnComplete(() =>
									{
										LevelPageManager.Instance.uiController.ShowDragToolHandTip(dustTool.transform.position);
										AudioManager.Instance.PlaySoundEffect("Vo/14",1);
									});
								};
                            }
							else
                            {
								tool.drager.BackPosition();
								BlockLayer.Remove();
							}
						});
					});
				});
			});

		}
		
		/// <summary>
		/// Called per hover event; each call lowers the hovered sprite's alpha by 0.005. From full
		/// opacity that takes about 200 calls, and dustBrushProgress reaches about 1 at the same
		/// time.
		/// </summary>
		public void OnDustBrushToolHover(CollisionTriggerTool tool)
        {
			var spriteRenderer = tool.currentCollider.transform.parent.GetComponent<SpriteRenderer>();
			Color color = spriteRenderer.color;
			color.a -= 0.005f;
			dustBrushProgress += 0.005f;
			spriteRenderer.color = color;
			progress.setProgress("DustBrushTool", dustBrushProgress);
			// On reaching zero, dragging stops and the tool returns. After its return tween, the
			// dust tool is hidden and the bright tool is introduced the same way.
			if (color.a <= 0.0f)
			{
				color.a = 0.0f;
				spriteRenderer.color = color;
				LevelPageManager.Instance.PlayRandomSoundImmediately();
				PlaySmallParticle(tool.currentCollider.transform.position);
                BlockLayer.Show("BlockLayer2");
                tool.SetDragEnable(false);
                tool.drager.BackPosition();
                tool.drager.OnTweenOverAction += (obj) =>
                {
                    progress.hideProgress();
                    BlockLayer.Remove();
					tool.transform.localScale = Vector3.zero;

					brightTool.gameObject.SetActive(true);
					var scale = brightTool.transform.localScale;
					brightTool.transform.localScale = Vector3.zero;
					brightTool.transform.DOScale(scale, 0.3f).OnComplete(() =>
					{
						LevelPageManager.Instance.uiController.ShowDragToolHandTip(brightTool.transform.position);
						AudioManager.Instance.PlaySoundEffect("Vo/16",1);
					});
                };
            }
		}
		
		/// <summary>
		/// The reverse of the dust brush: alpha rises 0.005 per call until it reaches 1, about 200
		/// calls from fully transparent.
		/// </summary>
		public void OnBrightBrushToolHover(CollisionTriggerTool tool)
        {
            var spriteRenderer = tool.currentCollider.transform.parent.GetComponent<SpriteRenderer>();
            Color color = spriteRenderer.color;
            color.a += 0.005f;
			brightBrushProgress += 0.005f;
            spriteRenderer.color = color;
			progress.setProgress("BrightBrushTool", brightBrushProgress);
			if(color.a >= 1.0f)
            {
				color.a = 1.0f;
				spriteRenderer.color = color;
				LevelPageManager.Instance.PlayRandomSoundImmediately();
				PlaySmallParticle(tool.currentCollider.transform.position);

                BlockLayer.Show("BlockLayer2");
                tool.SetDragEnable(false);
                tool.drager.BackPosition();
                tool.drager.OnTweenOverAction += (obj) =>
                {
                    progress.hideProgress();
                    BlockLayer.Remove();
                    tool.transform.localScale = Vector3.zero;
					// tools[2] is activated from zero scale and pops back in before SetToolDone
					// marks it finished.
					tools[2].gameObject.SetActive(true);
                    tools[2].transform.localScale = Vector3.zero;
                    tools[2].transform.DOScale(Vector3.one, 0.3f).OnComplete(() =>
                    {
						SetToolDone(tools[2].gameObject);
                    });
                };
			}
		}
		#endregion

		#region 工具四 扫帚
		/// <summary>
		/// Each call fades the hovered spot by 0.01 and the shared paint_dust by 0.0034. A spot
		/// starting at alpha 1 crosses the 0.1 threshold after 90 calls, having removed about 0.31
		/// of paint_dust.
		/// </summary>
		public void OnMopToolHover(CollisionTriggerTool tool)
        {
			var spriteRenderer = tool.currentCollider.transform.parent.GetComponent<SpriteRenderer>();
			Color color = spriteRenderer.color;
			color.a -= 0.01f;
			Color paint_dust_color = paint_dust.color;
			paint_dust_color.a -= 0.0034f;
			paint_dust.color = paint_dust_color;
			mopProgress += 0.0034f;
			spriteRenderer.color = color;
			progress.setProgress("MopTool", mopProgress);
			// The spot is cleared outright below 0.1 rather than at 0. The callback given to
			// RemoveCurrentCollider fades what remains of paint_dust and sets progress to exactly
			// 1, covering any shortfall from the per-call steps.
			if (color.a <= 0.1f)
			{
				color.a = 0.0f;
				spriteRenderer.color = color;
				mopProgress += 0.01f;
				PlaySmallParticle(tool.currentCollider.transform.position);
				tool.RemoveCurrentCollider(() => {
					paint_dust.DOFade(0, 0.1f);
					mopProgress = 1;
					progress.setProgress("MopTool", mopProgress);
                    BlockLayer.Show("BlockLayer2");
                    tool.drager.BackPosition();
                    tool.drager.OnTweenOverAction += (obj) =>
                    {
                        progress.hideProgress();
                        BlockLayer.Remove();
                        SetToolDone(tools[3].gameObject);
                    };
                },true);
			}
		}
		#endregion

		#region 工具五 图书馆故事阅读
		/// <summary>
		/// The book tool is done when the popup raises OnFinished. Its voice clip plays when the
		/// popup's show event fires.
		/// </summary>
		public void OnBookToolClick()
		{
			var jigsawSecondPopController = BasePopUp.Show<JigsawSecondPopController>("JigsawBookPopup", tools[4].transform); 
			jigsawSecondPopController.OnFinished += OnBookComplete;
			jigsawSecondPopController.onShowEvent.AddListener(() => {
				AudioManager.Instance.PlaySoundEffect("Vo/20",1);
			});
		}
		private void OnBookComplete()
		{
			SetToolDone(tools[4].gameObject);
		}
		#endregion

		#region Other
		/// <summary>
		/// Moves the single shared particle system instead of spawning one, so a new call restarts
		/// it at the new position.
		/// </summary>
		public void PlaySmallParticle(Vector3 position)
		{
			LevelPageManager.Instance.quanpingsmallParticle.transform.position = position;
			LevelPageManager.Instance.quanpingsmallParticle.Play();
			AudioManager.Instance.PlaySoundEffect("UI/shiny", 1, 0);
		}

		/// <summary>
		/// Input on the tool is disabled at once, and the full-screen particle plays immediately.
		/// The star flies to the tool after 1.5 s (plus a 0.5 s tween delay); at 1.8 s the tool
		/// receives "OnComplete" and its raycast target is restored.
		/// </summary>
		private void SetToolDone(GameObject t)
        {
			AudioManager.Instance.PlaySoundEffect("UI/shiny", 1, 0);
			var colTool = t.GetComponent<CollisionTriggerTool>();
			if (colTool)
            {
				colTool.SetDragEnable(false);
			}
			var graphic = t.GetComponent<Image>();
			if (graphic)
            {
				graphic.raycastTarget = false;
			}

			StartCoroutine(DelayCallBack(1.5f,()=> {
				AudioManager.Instance.PlaySoundEffect("UI/tool_done", 1, 0);
				Transform StarAnimImagePrefab = Resources.Load<Transform>("StarAnimImage");
				Transform StarAnimImage = Instantiate(StarAnimImagePrefab);
				StarAnimImage.DOMove(t.transform.position+new Vector3(0.2f,0,0), 0.5f).SetDelay(0.5f).OnComplete(()=> {
                    Destroy(StarAnimImage.gameObject);
                });
			}));
			LevelPageManager.Instance.quanpingParticle.Play();
			StartCoroutine(DelayCallBack(1.8f, ()=> {
				t.SendMessage("OnComplete");
				if (graphic)
				{
					graphic.raycastTarget = true;
				}

				// Counts completed tools after this one's OnComplete message, so the count already
				// includes it. With 3 done and useToolInOrder set, tools[3] gets touch enabled.
				int index = 0;
				foreach(var tool in tools)
                {
					if (tool.Complete) index++;
                }
				// Five is the number of tool regions here, tools[0] through tools[4].
				if (index == 5)
				{
					StartCoroutine(StartFinishStory());
				}
				else
				{
					if (useToolInOrder)
					{
						var next = tools[index];
						next.SetTouchEnable(true);
					}
				}
			}));
			
		}

		/// <summary>
		/// A 0.5 s pause, then the top bar hides, then 0.8 s more before the closing story starts; the level completes when it ends.
		/// </summary>
		private IEnumerator StartFinishStory()
		{
			yield return new WaitForSeconds(0.5f);
			LevelPageManager.Instance.uiController.HideFirstBar();
			yield return new WaitForSeconds(0.8f);
			// The finish story is enabled and scaled to full size before StartStory is called.
			// OnGameDone is attached after the story starts.
			finishStory.enabled = true;
			finishStory.transform.localScale = Vector3.one;
			finishStory.StartStory();
			finishStory.OnStoryEnd += OnGameDone;
        }
		public void OnGameDone()
        {
			LevelPageManager.Instance.SetLevelComplete();
        }
        #endregion
    }
}
