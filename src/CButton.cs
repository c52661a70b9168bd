/*
 * Toggles a button between a white, outlined-title look and a greyed look, and sets the attached
 * UIButton's isEnabled to match.
 */
using UnityEngine;

public class CButton : MonoBehaviour
{
	public UISprite Background;

	public UILabel lblTitle;

	private void Awake()
	{
		// Every button starts enabled.
		setEnable(true);
	}

	public void setEnable(bool enable)
	{
		if (enable)
		{
			Background.color = new Color32(255, 255, 255, 255);
			lblTitle.color = new Color32(0, 0, 0, 255);
			lblTitle.effectStyle = UILabel.Effect.Outline;
		}		
		else
		{
			Background.color = new Color32(120, 120, 120, 255);
			lblTitle.color = new Color32(36, 36, 36, 255);
			lblTitle.effectStyle = UILabel.Effect.None;
		}
		this.gameObject.GetComponent<UIButton>().isEnabled = enable;
	}
}
