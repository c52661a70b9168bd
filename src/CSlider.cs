/*
 * Amount picker popup: show() opens it with a range, a starting value and a callback, and
 * onAcceptClick hands the current Value to that callback before hiding; cancel and Escape hide it
 * without calling back.
 */
using UnityEngine;

public class CSlider : MonoBehaviour
{
    public UILabel lblValue;

    public UISlider Slider;

    [field: HideInInspector]
    public long Value { get; set; }

    private long Min { get; set; }

    private long Max { get; set; }

    private int Step { get; set; }

    private SlderCallBack ActionWhenAccept { get; set; }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            this.gameObject.SetActive(false);
        }
    }

    public void show(long min, long max, long value, SlderCallBack callback)
    {
        gameObject.SetActive(true);

        this.Min = min;
        this.Max = max;
        this.ActionWhenAccept = callback;
        this.Value = Utils.getApproximateNumber(value, 100);

        if (Max != Min)
        {
            // Maps Value into the slider's 0 to 1 range, e.g. min 1000, max 5000, value 2000 gives
            // 0.25; equal bounds would divide by zero, so the handle goes to 1 instead.
            Slider.value = (float)(Value - Min) / (float)(Max - Min);
        }
        else
        {
            Slider.value = 1;
        }

        onSliderChange();
    }

    public void onSliderChange()
    {
        // Inverse of the mapping in show(): with min 1000 and max 5000, a slider at 0.25 gives
        // 2000, followed by the same snapping with 100.
        float tmp = Min + Slider.value * (Max - Min);
        Value = Utils.getApproximateNumber((long)tmp, 100);
        lblValue.text = AppUtils.FormatMoney(Value, true, string.Empty, string.Empty);
    }

    public void onAcceptClick()
    {
        if (ActionWhenAccept != null)
        {
            ActionWhenAccept(Value);
        }
        gameObject.SetActive(false);
    }

    public void onCancelclick()
    {
        gameObject.SetActive(false);
    }
}
