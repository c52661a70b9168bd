/*
 * Animates one reel. onRollResponse randomizes the outer tiles, copies this reel's entry of
 * SlotMachine.RolledItem into tiles 2 onward, then starts RollCells. RollCells rotates the seven
 * tiles one step every 0.1 s and reschedules itself. It stops once stop, set 1 s after the roll,
 * is true and the front tile is named "Tile001". Reel 0 then plays the stop sound and calls
 * SlotMachine.FindMatch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace Assets.Kp.BaseMiniGame.Games.SlotMachineCommon
{
	public class Line : MonoBehaviour {
		/// <summary>
		/// Set false when a roll starts and true 1 s later; RollCells can only end once it is true.
		/// </summary>
		private bool stop;
		public int idx;
		public Tile[] _items;
		private string Tile1Name;
        public int totalCell = 7;
		void Awake () {
		}

		private void onRollRequest () {
			stop = false;
		}

		public void onRollResponse () {
			stop = false;
			UnityEngine.Debug.Log (gameObject.name);
			_items[0].SetTileType(UnityEngine.Random.Range(0, totalCell)%totalCell);
			_items[1].SetTileType(UnityEngine.Random.Range(0, totalCell)%totalCell);
			_items[5].SetTileType(UnityEngine.Random.Range(0, totalCell)%totalCell);
			_items[6].SetTileType(UnityEngine.Random.Range(0, totalCell)%totalCell);
			for (int i = 0; i < SlotMachine.RolledItem.Count; i++) {
				var item = SlotMachine.RolledItem[i];
				if (idx == i) {
				for (int j = 0; j < item.Length; j++) {
						// Pads to two digits, e.g. 7 becomes "07" and 12 stays "12"; the tile, its
						// object and its sprite all take that name.
						string name = (SlotMachine.RolledItem[i][j] < 10 ? "0" : string.Empty) + SlotMachine.RolledItem[i][j].ToString();
						_items[j + 2].SetTileType(SlotMachine.RolledItem[i][j]);
						_items[j + 2].name = name;
						_items[j + 2].shapeRenderer.name = _items[j + 2].shapeRenderer.spriteName = name;
					}
					break;
				}
			}
			if (gameObject.transform.localPosition == UnityEngine.Vector3.zero) {
				SlotMachine.Instance.spinSound.Play();
			}

            GameController.Instance.StartCoroutine(SlotMachine.Instance.DelayAction(0.1f, () =>
				{
					RollCells(true);
				}
			));
			GameController.Instance.StartCoroutine(SlotMachine.Instance.DelayAction(1.0f, () =>
				{
					stop = true;
				}
			));
		}

		public void RollCells (bool forever) {
			if (Tile1Name == null) {
				Tile1Name = _items[0].name;
			}
			int idx = 0;
			int cellCount = 7;
			List<Tile> items = new List<Tile> ();
			for (int i = 1; i < cellCount; i++) {
				items.Add(_items[i]);
				_items[i].idx = idx++;
			}

			// this.idx is the reel index, not the local tile counter above; returning here skips
			// the reschedule at the end, which ends the loop.
			if (stop && _items[0].name == "Tile001") {
				if (this.idx == 0) {
					if (gameObject.transform.localPosition == UnityEngine.Vector3.zero) {
						SlotMachine.Instance.stopSound.Play();
					}
					SlotMachine.Instance.FindMatch();
				}
				return;
			}
			// Rotates once: [A,B,C,D,E,F,G] becomes [B,C,D,E,F,G,A]; A gets idx 6 and jumps to
			// slot 7, then all seven tween to slots 0 to 6.
			for (int i = 0; i < 1; i++) {
				items.Add(_items[i]);
				_items[i].idx = idx++;
				_items[i].MoveTo (cellCount++);
			}
			_items = items.ToArray();
			for (int i = 0; i < cellCount - 1; i++) {
				_items[i].TweenMoveTo(i, forever);
			}

			GameController.Instance.StartCoroutine(SlotMachine.Instance.DelayAction (0.1f,
				() =>
				{
					RollCells (forever);
				}
				));
		}
	}
}
