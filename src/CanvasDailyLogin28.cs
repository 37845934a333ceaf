/*
 * Runs a 28-day daily login canvas: once 28 rewards are claimed, it restarts the cycle from zero
 * before the base class enables it.
 */
using UnityEngine;

namespace CyneTro
{
    public class CanvasDailyLogin28 : CanvasBaseDailyLogin
    {
        public BaseItemDatas editorRewardData;
        public int startingRowIndex;
        public int rowSkipAmount; //row amount -1

        public override void OnEnable()
        {
            if (DailyLogin28DClaimedAmount>=28)
            { 
                DailyLogin28DClaimedAmount = 0;
                ClaimableDailyLogin28D = -1;
            }
            
            base.OnEnable();
        }
    }
}
