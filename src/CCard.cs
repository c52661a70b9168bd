/// <summary>
/// Decodes a card value into rank and suit per game. BA_CAY treats 100 as the diamond ace and
/// otherwise uses blocks of nine per suit: value 10 gives rank ordinal (10-1)%9 = 0 and suit
/// (10-1)/9 = 1, CLUB. The other games step rank every four values and take suit from value%4,
/// offsetting rank by 2 for TIEN_LEN_MIEN_NAM and SAM, 0 for PHOM and 1 for POKER, mod 13: value 9
/// in SAM gives rank (2+2)%13 = 4 and CLUB. Any other game leaves Rank and Suit at defaults.
/// SpriteName joins the GameConfigs rank and suit sprite names.
/// </summary>
public class CCard
{
    public CCard(GameCode game_id, int value, int index)
    {
        this.Value = value;
        this.Index = index;
        this.Selected = false;

        if (game_id == GameCode.BA_CAY)
        {
            if (value == 100)
            {
                this.Rank = CardRank.ACE;
                this.Suit = CardSuit.DIAMOND;
            }
            else
            {
                this.Rank = (CardRank) ((value - 1)%9);
                int suit = (value - 1)/9;
                if (suit == 0)
                {
                    this.Suit = CardSuit.SPADE;
                }
                else if (suit == 1)
                {
                    this.Suit = CardSuit.CLUB;
                }
                else if (suit == 2)
                {
                    this.Suit = CardSuit.HEART;
                }
                else if (suit == 3)
                {
                    this.Suit = CardSuit.DIAMOND;
                }
            }
        }
        else if (game_id == GameCode.TIEN_LEN_MIEN_NAM)
        {
            this.Rank = (CardRank) ((value/4 + 2)%13);
            int suit = value%4;
            if (suit == 0)
            {
                this.Suit = CardSuit.SPADE;
            }
            else if (suit == 1)
            {
                this.Suit = CardSuit.CLUB;
            }
            else if (suit == 2)
            {
                this.Suit = CardSuit.DIAMOND;
            }
            else if (suit == 3)
            {
                this.Suit = CardSuit.HEART;
            }
        }
        else if (game_id == GameCode.SAM)
        {
            this.Rank = (CardRank) ((value/4 + 2)%13);
            int suit = value%4;
            if (suit == 0)
            {
                this.Suit = CardSuit.SPADE;
            }
            else if (suit == 1)
            {
                this.Suit = CardSuit.CLUB;
            }
            else if (suit == 2)
            {
                this.Suit = CardSuit.DIAMOND;
            }
            else if (suit == 3)
            {
                this.Suit = CardSuit.HEART;
            }
        }
        else if (game_id == GameCode.PHOM)
        {
            this.Rank = (CardRank) ((value/4)%13);
            int suit = value%4;
            if (suit == 0)
            {
                this.Suit = CardSuit.SPADE;
            }
            else if (suit == 1)
            {
                this.Suit = CardSuit.CLUB;
            }
            else if (suit == 2)
            {
                this.Suit = CardSuit.DIAMOND;
            }
            else if (suit == 3)
            {
                this.Suit = CardSuit.HEART;
            }
        }
        else if (game_id == GameCode.POKER)
        {
            this.Rank = (CardRank) ((value/4 + 1)%13);
            int suit = value%4;
            if (suit == 0)
            {
                this.Suit = CardSuit.SPADE;
            }
            else if (suit == 1)
            {
                this.Suit = CardSuit.CLUB;
            }
            else if (suit == 2)
            {
                this.Suit = CardSuit.DIAMOND;
            }
            else if (suit == 3)
            {
                this.Suit = CardSuit.HEART;
            }
        }
    }

    public int Id { get; set; }

    public int Index { get; set; }

    public int Value { get; set; }

    public CardRank Rank { get; set; }

    public CardSuit Suit { get; set; }

    public CardColor Color { get; set; }

    public string SpriteName
    {
        get { return GameConfigs.CardRankSprites[Rank] + "_" + GameConfigs.CardSuitSprites[Suit]; }
    }

    public bool Selected { get; set; }
}
