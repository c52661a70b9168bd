using System.Collections;
using UnityEngine;

namespace valdero
{
	/// <summary>
	/// The round's lucky cell: the sprite runs through the cells, then stops on the lucky one and
	/// shows its rate (level 1..3 pays x2..x4 on that cell).
	/// </summary>
	public class TccLuckyNumber : MonoBehaviour
	{
		public UILabel lbRate;
		public float DialTime = 1f;

		public void startDialing(int number, int level)
		{
			StartCoroutine(dialing(number, level));
		}

		private IEnumerator dialing(int number, int level)
		{
			UISprite sprite = GetComponent<UISprite>();
			lbRate.text = string.Empty;
			float end = Time.time + DialTime;
			while (Time.time < end)
			{
				sprite.spriteName = TccConst.CellSprites[Random.Range(0, TccConst.CellSprites.Length)];
				yield return null;
			}
			sprite.spriteName = TccConst.CellSprites[number];
			lbRate.text = "x" + (level + 1);
		}
	}
}
