/*
 * Lazily created single instance whose quitApp closes the app through Application.Quit.
 */
using UnityEngine;

public class MainApplication
{
	private static MainApplication instance;

	public static MainApplication getInst()
	{
		if (instance == null)
		{
			instance = new MainApplication();
		}
		return instance;
	}

	public void quitApp()
	{
		Application.Quit();
	}
}
