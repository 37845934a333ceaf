using UnityEngine;

namespace CyneTro
{
    /// <summary>
    /// Lists the rewards just given, one item card each, using the shared item list.
    /// </summary>
    public class CanvasRewardGetPopup : BaseCanvasItemList
    {
        public void Init(BaseItemData rewardData)
        {
            Init(new BaseItemData[] { rewardData });
        }

        public void Init(BaseItemData[] rewardDatas)
        {
            base.Init(rewardDatas);
        }
    }
}
