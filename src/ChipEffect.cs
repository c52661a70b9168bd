/*
 * Animates a stack of chip sprites for bets and payouts. onBet places the effect at a world
 * position, shows the amount label, resets every chip to its resting spot and, for bet type 0 with
 * effect on, drops the chips in from above. onSetResult drops the chips, then flies them to a
 * target and hides itself at the end, while onMove flies them to a target and leaves hiding to
 * onMoveFinished. Each chip carries two TweenPosition components, index 0 for the fall and index 1
 * for the move, and the bet and result calls also play a short coin sound burst.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChipEffect : MonoBehaviour
{
    public List<UISprite> ListChips;

    public GameObject PanelValue;

    public UILabel lblValue;

    private float CHIP_START_Y = 200;

    private int BetType { get; set; }

    private Vector3 CHIP_END_POSTION;

    private List<Vector3> ListBoardChipPositions = new List<Vector3>() {
        new Vector3(-27.29f, 0f, 0),
        new Vector3(16f, -16f, 0),
        new Vector3(-20.4f, -29.4f, 0),
        new Vector3(-24.9f, -9f, 0),
        new Vector3(14.2f, -26.97f, 0),
        new Vector3(10.9f, -7.94f, 0),
        new Vector3(-6.7f, -24.23f, 0),
        new Vector3(-12.68f, -3.6f, 0),
        new Vector3(-0.94f, -31.43f, 0),
        new Vector3(-0.24f, -26.5f, 0),
        new Vector3(2f, -8.9f, 0),
        new Vector3(-14.2f, -16.8f, 0),
        new Vector3(-8.6f, -15.5f, 0) };

    /// <summary>
    /// Resting local position for each chip by its ListChips index, so ListChips may hold at most
    /// four chips.
    /// </summary>
    private List<Vector3> ListPlayerChipPositions = new List<Vector3>() {
        new Vector3(-78f,  -4f, 0),
        new Vector3(-78f, 14f, 0),
        new Vector3(-78f,  8f, 0),
        new Vector3(-78f,  4f, 0) };

    public void onBet(int type, long value, bool effect, Vector3 from)
    {
        gameObject.SetActive(true);
        gameObject.transform.position = from;

        PanelValue.SetActive(true);
        lblValue.text = AppUtils.FormatMoney(value, true, string.Empty, string.Empty);

        this.BetType = type;
        foreach (UISprite chip in ListChips)
        {
            int index = ListChips.IndexOf(chip);
            chip.transform.localPosition = ListPlayerChipPositions[index];
            chip.gameObject.SetActive(true);
            // Each chip needs two TweenPosition components; both are stopped here so an earlier
            // animation cannot keep running.
            chip.gameObject.GetComponents<TweenPosition>()[0].enabled = false;
            chip.gameObject.GetComponents<TweenPosition>()[1].enabled = false;
        }

        if (type == 0)
        {
            if (effect)
            {
                for (int i = 0; i < ListChips.Count; i++)
                {
                    startTweenFall(i);
                }
            }
        }
        else if (type == 1)
        {
            // Bet type 1 shows only the first two chips, which needs at least four chips in the
            // list; any other type besides 0 keeps all chips shown at rest.
            ListChips[2].gameObject.SetActive(false);
            ListChips[3].gameObject.SetActive(false);
        }
        else if (type == 2)
        {
        }

        StartCoroutine(
            playSound(5)
        );
    }

    public void onSetResult(Vector3 from, Vector3 to)
    {
        CHIP_END_POSTION = to;
        gameObject.SetActive(true);
        PanelValue.SetActive(false);

        gameObject.transform.position = from;
        StartCoroutine(tweenChipEffect());

        StartCoroutine(
            playSound(5)
        );
    }

    private IEnumerator tweenChipEffect()
    {
        for (int i = 0; i < ListChips.Count; i++)
        {
            startTweenFall(i);
        }

        // Gives the fall tweens 1.2 s before the chips start moving.
        yield return new WaitForSeconds(1.2f);

        for (int i = 0; i < ListChips.Count; i++)
        {
            startTweenMove(i);
        }

        yield return new WaitForSeconds(1f);
        // The slowest move takes .5 + 0.03 × (Count - 1) s, 0.59 s for four chips, so every chip
        // has arrived before the object hides.
        gameObject.SetActive(false);
    }

    public void onMove(Vector3 end_pos)
    {

        CHIP_END_POSTION = end_pos;

        PanelValue.SetActive(false);
        for (int i = ListChips.Count - 1; i >= 0; i--)
        {
            startTweenMove(i);
        }
    }

    public void onMoveFinished()
    {
        gameObject.SetActive(false);
    }

    private void startTweenFall(int index)
    {
        ListChips[index].GetComponents<TweenPosition>()[0].enabled = false;
        ListChips[index].GetComponents<TweenPosition>()[1].enabled = false;

        Vector3 _from = ListPlayerChipPositions[index];
        TweenPosition tween = ListChips[index].GetComponents<TweenPosition>()[0];
        if (tween == null)
        {
            return;
        }

        tween.ResetToBeginning();
        // A chip resting at (-78, 14) falls from (-78, 214), since CHIP_START_Y is 200.
        tween.from.Set(_from.x, _from.y + CHIP_START_Y, 0);
        tween.to.Set(_from.x, _from.y, 0);
        tween.PlayForward();
    }

    private void startTweenMove(int index)
    {

        ListChips[index].GetComponents<TweenPosition>()[0].enabled = false;
        ListChips[index].GetComponents<TweenPosition>()[1].enabled = false;

        Vector3 _from = ListChips[index].transform.position;
        TweenPosition tween = ListChips[index].GetComponents<TweenPosition>()[1];
        if (tween == null)
        {
            return;
        }

        tween.ResetToBeginning();
        // The move runs in world space because the starting point and CHIP_END_POSTION are world
        // positions.
        tween.worldSpace = true;
        // Lower indexes take longer: with four chips index 0 takes 0.59 s and index 3 takes 0.5 s,
        // so the chips arrive one after another.
        tween.duration = .5f + 0.03f * (ListChips.Count - index - 1);
        tween.from.Set(_from.x, _from.y, 0);
        tween.to.Set(CHIP_END_POSTION.x, CHIP_END_POSTION.y, 0);
        tween.PlayForward();
    }

    private IEnumerator playSound(int time = 5)
    {
        for (int i = 0; i < time; i++)
        {
            SoundController.play(SoundController.Instance.CoinFalling);
            yield return new WaitForSeconds(0.08f);
        }
    }
}
