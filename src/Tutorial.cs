using SimpleJSON;
using UnityEngine;

/// <summary>
/// How often each player has been shown each game's tutorial, kept in "@TutCount" as
/// { player id: { game code: count } }.
/// </summary>
public class Tutorial
{
	public const string KEY = "@TutCount";

	public const int MAX_TUTORIAL_COUNT = 1;

	public static bool CanPlayTutorial(GameCode game_id)
	{
		return getCount(game_id) < MAX_TUTORIAL_COUNT;
	}

	public static void IncTutorialCount(GameCode game_id)
	{
		JSONNode json = JSON.Parse(PlayerPrefs.GetString(KEY, "{}"));
		string uid = Mine.Id.ToString();
		JSONClass uobj = json[uid].AsObject;
		uobj[game_id.ToString()] = new JSONData(getCount(game_id) + 1);
		json[uid] = uobj;
		PlayerPrefs.SetString(KEY, json.ToString());
	}

	private static int getCount(GameCode game_id)
	{
		JSONNode json = JSON.Parse(PlayerPrefs.GetString(KEY, "{}"));
		int count;
		int.TryParse(json[Mine.Id.ToString()].AsObject[game_id.ToString()].Value, out count);
		return count;
	}
}
