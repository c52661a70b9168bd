/*
 * Awake binds the two buttons once. Each show call stores new callbacks, replacing those of the
 * previous use, and localizes the OK label with the play or ok key.
 */
using UnityEngine;

/// <summary>
/// A question with OK and Cancel. Either button closes it before its action runs.
/// </summary>
public class PopupConfirm : MonoBehaviour
{
	public UILabel lblMessage;

	public UILabel lblOk;

	public UIButton btnOk;

	public UIButton btnCancel;

	private EndCallback actionOk;

	private EndCallback actionCancel;

	private void Awake()
	{
		EventDelegate.Set(btnOk.onClick, onOkClick);
		EventDelegate.Set(btnCancel.onClick, onCancelClick);
	}

	public void show(bool invite_play, string message, EndCallback action_ok, EndCallback action_cancel = null)
	{
		lblMessage.text = message;
		lblOk.text = Localization.Get(invite_play ? "play" : "ok");
		actionOk = action_ok;
		// Leaving out action_cancel clears a Cancel callback left from an earlier show.
		actionCancel = action_cancel;
		gameObject.SetActive(true);
	}

	public void hide()
	{
		gameObject.SetActive(false);
	}

	public void onOkClick()
	{
		// Hiding first lets the callback reopen this popup with a new message without it being
		// closed right after.
		hide();
		if (actionOk != null)
		{
			actionOk();
		}
	}

	public void onCancelClick()
	{
		hide();
		if (actionCancel != null)
		{
			actionCancel();
		}
	}
}
