/*
 * Component holding a weighted drop-rate setting for dropping rewards.
 */
using UnityEngine;

namespace CyneTro
{
    public class DropReward : MonoBehaviour
    {
        public WeightedObjDropRate dropRate;
        
        
        public void DoDropReward()
        {
            
        }
    }
}
