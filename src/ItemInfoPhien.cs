using System.Collections.Generic;
using UnityEngine;

public class ItemInfoPhien : MonoBehaviour
{
	public UISprite sprResult;

	public UILabel txTong;

	public long phienId;

	public int index;

	// data: session id, then the three dice.
	public void setData(object[] data, int index)
	{
		this.index = index;
		phienId = (long)data[0];
		int tong = (int)data[1] + (int)data[2] + (int)data[3];
		txTong.text = tong.ToString();
		sprResult.spriteName = (tong > 10) ? "tai" : "xiu";
	}

	// Asks for the details of the listed sessions; the detail panel opens on this one.
	public void OnClick()
	{
		TaiXiuManager.Instance.objChiTietPhien.GetComponent<ChiTietPhien>().curentIndex = index;
		Dictionary<byte, object> parameters = new Dictionary<byte, object>();
		parameters[102] = TaiXiuBoardController.Instance.Code;
		parameters[103] = 448;
		MiniGameManager.SendMessage(parameters);
	}
}
