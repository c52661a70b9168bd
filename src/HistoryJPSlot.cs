/*
 * Jackpot history panel. show opens it, hides SlotMachine.cameraEffectLine and selects the Zen
 * tab; each tab sends an M_JACKPOT_SLOT request with its money type. loadItemsJackPot fills the
 * grid from rows of data, reusing row objects kept in JackPotItems and creating new ones only when
 * the data is longer. Closing restores the effect line.
 */
using System.Collections.Generic;
using Assets.Kp.BaseMiniGame.Games.SlotMachineCommon;
using UnityEngine;
using ExitGames.Client.Photon;

#pragma warning disable 108,114

public class HistoryJPSlot : MonoBehaviour
{
    private const int MAX_RANKING_ITEMS = 20;

    public UIButton TabZen;
    public UIButton TabGold;
    public GameObject RankingItemPrefab;
    public UIGrid Grid;
    public UIScrollView ScrollView;
    /// <summary>
    /// Capacity only; the list grows past MAX_RANKING_ITEMS when more rows arrive and never
    /// shrinks.
    /// </summary>
    List<RankingItem> JackPotItems = new List<RankingItem>(MAX_RANKING_ITEMS);

    void Start()
	{
        
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            closeJackPot();
        }
    }

    public void onJackPotClick(TypeMoney type)
    {
        // Key 102 is the game code, 103 the operation code, 1 the money type.
        MiniGameManager.SendMessage(new Dictionary<byte, object> {
            { 102, SlotMachine.Instance.Code },
            { 103, SlotMachineTag.M_JACKPOT_SLOT },
            { 1, type}
		});
    }

    void onTabHeaderClick(int index)
    {
        // The chosen tab's button is disabled and the other enabled, so only the other tab can be
        // clicked.
        if (index == 0)
        {
            TabZen.isEnabled = false;
            TabGold.isEnabled = true;
            onJackPotClick(TypeMoney.Zen);
        }
        else
        {
            TabZen.isEnabled = true;
            TabGold.isEnabled = false;
            onJackPotClick(TypeMoney.Gold);

        }
    }

    public void loadItemsJackPot(object[][] data)
    {
        ClearList();
        for (int i = 0, length = data.Length; i < length; ++i)
        {
            if(JackPotItems.Count >i)
            {
                RankingItem existItem = JackPotItems[i];
                existItem.gameObject.SetActive(true);
                // Column 1 is shown as the name text, and column 2 must be a boxed long or the
                // cast throws; rank is 1-based.
                existItem.SetContent(i + 1, data[i][1].ToString(), (long)data[i][2]);
            }
            else
            {
                GameObject item = NGUITools.AddChild(this.Grid.gameObject, RankingItemPrefab);
                RankingItem rank = item.GetComponent<RankingItem>();
                rank.SetContent(i + 1, data[i][1].ToString(), (long)data[i][2]);
                JackPotItems.Add(rank);
            }
        }
        
        Grid.Reposition();
        ScrollView.ResetPosition();
    }
    

    public void show()
    {
		this.gameObject.SetActive(true);
        SlotMachine.Instance.cameraEffectLine.gameObject.SetActive(false);
		onTabHeaderClick (0);

    }

	public void TabZenClick(){
		onTabHeaderClick(0);
	}

	public void TabGoldClick(){
		onTabHeaderClick(1);
	}

    public void closeJackPot()
    {
        this.gameObject.SetActive(false);
        SlotMachine.Instance.cameraEffectLine.gameObject.SetActive(true);
    }
    public void ClearList()
    {
        foreach (var elem in JackPotItems)
        {
            elem.gameObject.SetActive(false);
        }
        
    }
}
