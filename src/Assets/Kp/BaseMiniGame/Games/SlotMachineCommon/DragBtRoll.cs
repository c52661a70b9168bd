using System.Collections;
using UnityEngine;

namespace Assets.Kp.BaseMiniGame.Games.SlotMachineCommon
{
	/// <summary>
	/// The lever beside the reels; its TweenPosition pulls it down, and it springs back up.
	/// </summary>
	public class DragBtRoll : MonoBehaviour {
		public void Roll () {
			StartCoroutine(pull());
		}

		IEnumerator pull () {
			TweenPosition tween = GetComponent<TweenPosition>();
			tween.PlayForward();
			yield return new WaitForSeconds(tween.duration);
			tween.PlayReverse();
		}
	}
}
