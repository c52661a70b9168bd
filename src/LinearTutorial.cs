using System.Collections;
using UnityEngine;

/// <summary>
/// Shows its steps one after another, StepTime seconds each, while the player has not yet seen
/// the game's tutorial.
/// </summary>
public class LinearTutorial : MonoBehaviour
{
	public GameCode GameId;

	public GameObject[] Steps = new GameObject[0];

	public float StepTime = 5f;

	public void StartTutorial()
	{
		if (!Tutorial.CanPlayTutorial(GameId))
		{
			return;
		}
		Tutorial.IncTutorialCount(GameId);
		gameObject.SetActive(true);
		StartCoroutine(runTutorial());
	}

	private IEnumerator runTutorial()
	{
		foreach (GameObject step in Steps)
		{
			step.SetActive(true);
			yield return new WaitForSeconds(StepTime);
			step.SetActive(false);
		}
		gameObject.SetActive(false);
	}
}
