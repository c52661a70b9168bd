/*
 * Draws a winning line as dots placed along path. The dot sprites are kept in a pool: later calls
 * reuse them, add more only when needed, and hide the ones left over.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Kp.BaseMiniGame.Games.SlotMachineCommon
{
	/// <summary>
	/// Draws a winning line through the world points of path as a row of dots, dotsPerSegment
	/// between two points.
	/// </summary>
	public class HighlightLine : MonoBehaviour {
		public Vector3[] path;
		public int dotsPerSegment = 8;
		public string dotSprite = "line_dot";
		List<UISprite> dots = new List<UISprite>();

		public void SetVisible (bool visible) {
			gameObject.SetActive(visible);
		}

		public void DrawLines () {
			SetVisible(true);
			// Path must hold at least two points. With three points and 8 dots per segment this
			// gives 2 × 8 + 1 = 17 dots, so one dot lands on each end.
			int count = (path.Length - 1) * dotsPerSegment + 1;
			for (int i = 0; i < count; i++) {
				if (i == dots.Count) {
					GameObject dot = new GameObject("Dot" + (i + 1).ToString("000"));
					dot.transform.parent = transform;
					dots.Add(dot.AddComponent<UISprite>());
					dots[i].spriteName = dotSprite;
				}
				// The Min keeps the final dot on the last segment. For i = 16 with 8 dots per
				// segment, s = min(2, 1) = 1 and t = (16 − 8) / 8 = 1, so the dot sits exactly on
				// path[2].
				int s = Mathf.Min(i / dotsPerSegment, path.Length - 2);
				dots[i].transform.position = Vector3.Lerp(path[s], path[s + 1], (i - s * dotsPerSegment) / (float)dotsPerSegment);
				dots[i].gameObject.SetActive(true);
			}
			for (int i = count; i < dots.Count; i++) {
				dots[i].gameObject.SetActive(false);
			}
		}
	}
}
