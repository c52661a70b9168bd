/*
 * Runs a timed, step-by-step tutorial overlay for the BA_CAY game and records for each user that
 * it was dismissed. StartTutorial bumps the tutorial count and starts RunningTutorial, which shows
 * each entry of Tutorials in turn; some entries first wait for IsStart or the Slider to reach a
 * required state. StartInviteTutorial may first flash InviteTutorial when a seat is empty. Cancel
 * and OnDisable stop the coroutine held in routine and clear running, so a later StartTutorial can
 * begin again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using SimpleJSON;

public class BaCayTutorial : MonoBehaviour
{

    public GameObject[] Tutorials;
    public GameObject InviteTutorial;
    public UISprite Bet_Btn;
    public UISprite Slider;
    public GameObject Ready_Btn;
    public GameObject CancelTut;
    public GameObject OpenMiniGameBtn;
    /// <summary>
    /// Read every frame by RunningTutorial: step 0 waits while it is true, and step 1 waits until
    /// it becomes true.
    /// </summary>
    public bool IsStart;

    private bool running;
    Coroutine routine;

    private void OnDisable()
    {
        if (routine != null)
        {
            running = false;
            StopCoroutine(routine);
            routine = null;
        }
    }

    public void Cancel()
    {
        // Stored as JSON keyed first by user id, then by game code; cancelling sets this game's
        // entry to 1 for the current user.
        var json = JSON.Parse(PlayerPrefs.GetString("@TutCount",  "{}"));
        var gameId = GameCode.BA_CAY.ToString();
        var uid = Mine.Id.ToString();
        var uobj = json[uid].AsObject;

        uobj[gameId] = new JSONData(1);
        json[uid] = uobj;
        PlayerPrefs.SetString("@TutCount", json.ToString());

        if (routine != null)
        {
            running = false;
            StopCoroutine(routine);
            routine = null;
        }
        for (var i = 0; i < Tutorials.Length; i++)
        {
            Tutorials[i].SetActive(false);
        }
        InviteTutorial.SetActive(false);
        CancelTut.SetActive(false);
    }

    public void StartTutorial()
    {
        // Stops a second sequence from starting; running is cleared only when the sequence
        // finishes or is stopped.
        if (running) return;
        CancelTut.SetActive(true);
        Tutorial.IncTutorialCount(GameCode.BA_CAY);
        running = true;
        routine = StartCoroutine(RunningTutorial());
    }

    IEnumerator RunningTutorial()
    {
        for (var i = 0; i < Tutorials.Length; i++)
            Tutorials[i].SetActive(false);
        yield return 0;

        OpenMiniGameBtn.transform.localPosition = new Vector3(590, 253, 0);

        for (var i = 0; i < Tutorials.Length; i++)
        {
            if(i == 0)
                while (IsStart)
                    yield return 0;
            if(i == 1)
                while (!IsStart)
                    yield return 0;
            if (i == 5)
            {
                while (!Slider.gameObject.activeSelf)
                    yield return 0;
            }

            Tutorials[i].SetActive(true);
            TweenAlpha.Begin(Tutorials[i], 0.25f, 1);
            // A step stays up 5 s, with the 0.25 s fade-in overlapping that wait, and is hidden
            // 0.5 s after its fade-out starts, so each step costs 5.5 s plus any wait before it.
            yield return new WaitForSeconds(5);
            TweenAlpha.Begin(Tutorials[i], 0.25f, 0);
            yield return new WaitForSeconds(0.5f);
            Tutorials[i].gameObject.SetActive(false);
        }
        CancelTut.SetActive(false);
        running = false;
    }

    public void StartInviteTutorial(List<BasePlayerController> ListPlayers)
    {
        if (Tutorial.CanPlayTutorial(GameCode.BA_CAY))
        {
            routine = StartCoroutine(RunningInviteTutorial(ListPlayers));
        }
    }

    IEnumerator RunningInviteTutorial(List<BasePlayerController> ListPlayers)
    {
        BasePlayerController emptyPlayer = null;

        // A player whose Id is -1 counts as an empty seat; only whether one exists is used.
        foreach (var item in ListPlayers)
        {
            if (item.Id == -1)
            {
                emptyPlayer = item;
                break;
            }
        }
        if (emptyPlayer == null)
        {
            StartTutorial();
            yield break;
        }
        InviteTutorial.SetActive(false);
        // The invite hint appears after 2 s and stays for 2 s. StartTutorial then replaces routine
        // with its own coroutine.
        yield return new WaitForSeconds(2);
        InviteTutorial.SetActive(true);
        yield return new WaitForSeconds(2);
        InviteTutorial.SetActive(false);
        StartTutorial();
    }
}
