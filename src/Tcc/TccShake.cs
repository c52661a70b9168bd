/*
 * Runs the bowl over the dice: doShake shows the closed bowl, then for ShakeTime seconds moves
 * this object each frame to a random offset of up to 8 units on x and y. After that it recentres
 * the object, opens the bowl, lights the cells through Board and calls callback if one is set.
 * Opening only makes the dice visible, so showDices has to set their faces before the shake ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace valdero
{
	/// <summary>
	/// The bowl over the three dice: it shakes, opens on the dice, lights their cells and then
	/// runs callback.
	/// </summary>
	public class TccShake : MonoBehaviour
	{
		public EndCallback callback;
		public GameObject Bowl;
		public List<UISprite> Dices;
		public TccBoardController Board;
		public float ShakeTime = 1.5f;

		public void showDices(int[] dices)
		{
			for (int i = 0; i < Dices.Count; i++)
			{
				// dices needs at least Dices.Count entries, and each one must be an index from 0
				// to 5 into CellSprites.
				Dices[i].spriteName = TccConst.CellSprites[dices[i]];
			}
		}

		public void doShake()
		{
			StartCoroutine(shake());
		}

		private IEnumerator shake()
		{
			doCloseBowl();
			float end = Time.time + ShakeTime;
			while (Time.time < end)
			{
				transform.localPosition = new Vector3(Random.Range(-8f, 8f), Random.Range(-8f, 8f), 0f);
				yield return null;
			}
			transform.localPosition = Vector3.zero;
			doOpenBowl();
			if (callback != null)
			{
				callback();
			}
		}

		public void doOpenBowl()
		{
			Bowl.SetActive(false);
			foreach (UISprite dice in Dices)
			{
				dice.gameObject.SetActive(true);
			}
			// The cells are lit on every opening, including a direct call to doOpenBowl without a
			// shake.
			Board.changeColorCellAppear();
		}

		public void doCloseBowl()
		{
			Bowl.SetActive(true);
			foreach (UISprite dice in Dices)
			{
				dice.gameObject.SetActive(false);
			}
		}
	}
}
