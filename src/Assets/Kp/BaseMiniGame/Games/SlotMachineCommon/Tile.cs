using UnityEngine;

namespace Assets.Kp.BaseMiniGame.Games.SlotMachineCommon
{
	/// <summary>
	/// One cell of a reel: its symbol sprite, its slot in the reel (slot n sits n cell heights down)
	/// and the frame shown when it is part of a winning line.
	/// </summary>
	public class Tile : MonoBehaviour {
		public UISprite shapeRenderer;
		public UISprite choice;
		public TileType type;
		public float height;
		public int idx;
		public SlotMachine slotMachine;
		public Line lineScript;

		public void SetTileType (int value) {
			type = (TileType)value;
			shapeRenderer.spriteName = (value < 10 ? "0" : string.Empty) + value;
		}

		public void MoveTo (int slot) {
			GetComponent<TweenPosition>().enabled = false;
			transform.localPosition = Vector3.down * slot * height;
		}

		// One step of the spin takes the 0.1 s between two RollCells calls; a lone move takes 0.3 s.
		public void TweenMoveTo (int slot, bool forever) {
			TweenPosition tween = GetComponent<TweenPosition>();
			tween.from = transform.localPosition;
			tween.to = Vector3.down * slot * height;
			tween.duration = forever ? 0.1f : 0.3f;
			tween.ResetToBeginning();
			tween.PlayForward();
		}

		public void ShowChoice (float time) {
			choice.alpha = 0f;
			choice.gameObject.SetActive(true);
			TweenAlpha.Begin(choice.gameObject, time, 1f);
		}

		public void UnSetChoice () {
			choice.gameObject.SetActive(false);
		}
	}
}
