using System.Collections;
using UnityEngine;

/// <summary>
/// One chest of the bonus game. A click asks to open it; an open plays the sprite frames of the
/// effect, and in auto play the next chest follows.
/// </summary>
public class Box : MonoBehaviour
{
	public int posBox;
	public UISprite sprEffect;
	public UILabel sprValueThuong;

	void OnEnable()
	{
		// In auto play the first chest starts the opening once the chest game is shown.
		if (SlotMachine.Instance.AutoPlayMiniSlotMachine)
		{
			StartCoroutine(SlotMachine.Instance.DelayAction(1f, () =>
			{
				if (posBox == 0)
					MiniSlotMachineManager.Instance.autoPlay();
			}));
		}
	}

	void OnClick()
	{
		MiniSlotMachineManager.Instance.btOpenBox(posBox);
	}

	public void startEffect(string[] frames, float time)
	{
		StartCoroutine(playEffect(frames, time));
	}

	IEnumerator playEffect(string[] frames, float time)
	{
		sprEffect.gameObject.SetActive(true);
		for (int i = 0; i < frames.Length; i++)
		{
			sprEffect.spriteName = frames[i];
			yield return new WaitForSeconds(time);
		}
		sprEffect.gameObject.SetActive(false);
		MiniSlotMachineManager.Instance.autoPlay();
	}
}
