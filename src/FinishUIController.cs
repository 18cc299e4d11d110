/*
 * Animates the finish page's UI. ShowUI waits, then drops the three buttons in one after another
 * with rope sounds. The hand tip methods run a looping fade, move and fade DOTween sequence, and
 * any earlier sequence is killed before a new one starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FinishUIController : MonoBehaviour
{
    public RectTransform btnHome;
    public RectTransform btnStore;
    public RectTransform btnMoregame;

    public RectTransform handTip;
    Sequence m_HandTipQue;

    private void Awake()
    {
    }

    public void HideHandTip()
    {
        m_HandTipQue.Kill();
        handTip.gameObject.SetActive(false);
    }

    public void ShowHandTip(Vector3 startPos, Vector3 endPos, float during)
    {
        m_HandTipQue.Kill();
        handTip.gameObject.SetActive(true);
        // The color is reset to opaque white so a tip left half faded by a killed loop starts
        // fully visible again.
        handTip.GetComponentInChildren<Image>().color = Color.white;

        handTip.position = startPos;
        handTip.transform.SetAsLastSibling();

        m_HandTipQue = DOTween.Sequence();
        m_HandTipQue.Append(handTip.GetComponentInChildren<Image>().DOFade(1, 0.2f));
        m_HandTipQue.Append(handTip.DOMove(endPos, during).SetEase(Ease.OutSine));
        m_HandTipQue.Append(handTip.GetComponentInChildren<Image>().DOFade(0, 0.2f));
        m_HandTipQue.AppendInterval(0.2f);
        // Passing -1 loops the tip until HideHandTip or the next ShowHandTip kills it; one cycle
        // lasts during plus 0.6 seconds.
        m_HandTipQue.SetLoops(-1);
        m_HandTipQue.Play();
    }

    public IEnumerator ShowUI(float delay = 0)
    {
        yield return new WaitForSeconds(delay);
        
        // The total wait is delay plus 0.25 seconds, so ShowUI(2) from the finish page waits 2.25
        // seconds before the buttons move.
        yield return new WaitForSeconds(0.25f);

        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");

        btnStore.DOAnchorPosY(-60, 0.2f).SetEase(Ease.OutBack);
        // Delays of 0, 0.1 and 0.2 seconds make the three buttons reach y -60 one after another,
        // each with an OutBack overshoot.
        btnHome.DOAnchorPosY(-60, 0.2f).SetDelay(0.1f).SetEase(Ease.OutBack);
        btnMoregame.DOAnchorPosY(-60, 0.2f).SetDelay(0.2f).SetEase(Ease.OutBack);

        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0.2f);
    }
}
