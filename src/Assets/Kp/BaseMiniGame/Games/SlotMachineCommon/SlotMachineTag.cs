/*
 * Integer operation codes placed under key 103 of slot-machine messages; paired M_ and S_ names
 * can share one value, such as 512 for history.
 */
namespace Assets.Kp.BaseMiniGame.Games.SlotMachineCommon
{
    public class SlotMachineTag
    {
        public const int DEBUG = 999;
        public const int ERROR = 0;
        public const int ROLL = 1;
        public const int ChangeTypeMoney = 500;
		public const int CheckMoney = 501;
        public const int S_UPDATE_QUY_THUONG = 502;
        public const int M_HISTORY = 512;
        public const int S_HISTORY = 512;
        public const int M_RANKING = 513;
        public const int S_RANKING = 513;
        public const int S_JACKPOT_SLOT = 514;
        public const int M_JACKPOT_SLOT = 515;
        
    }
}
