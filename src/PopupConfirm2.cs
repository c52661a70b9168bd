using System.Collections;
using UnityEngine;

/// <summary>
/// The second confirm popup, shown over the first one.
/// </summary>
public class PopupConfirm2 : PopupConfirm
{
	/// <summary>
	/// Closes the popup after the given seconds without running its actions.
	/// </summary>
	public void WaitClose(int seconds)
	{
		StartCoroutine(waitClose(seconds));
	}

	private IEnumerator waitClose(int seconds)
	{
		yield return new WaitForSeconds(seconds);
		hide();
	}
}
