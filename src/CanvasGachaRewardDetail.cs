/*
 * Adds a drop-rate list to the reward item list: one coloured line per drop-table entry, with the
 * rarity looked up through GameManager.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyneTro
{
    public class CanvasGachaRewardDetail : BaseCanvasItemList
    {
        public TextMeshProUGUI dropRateText;
        public GachaSo gachaSo;

        public void SetDropRateText(GachaSo gachaSo)
        {
            string text = "";
            dropRateText.text = "";

            GameManager gameManager = GameManager.I;
            this.gachaSo = gachaSo;
            int i = 0;
            foreach (var item in this.gachaSo.dropTable)
            {
                RaritySo raritySo = gameManager.GetRaritySo(item.rarity);
                // N1 keeps one decimal place, so 12.345 shows as 12.3%.
                text += $"<color={raritySo.colorCode}>{raritySo.nameText.StringText}: {item.dropRate:N1}%</color>";
                if (i < gachaSo.dropTable.Count - 1)
                {
                    text += "\n";
                }
                i++;
            }

            dropRateText.text = text;
        }
    }
}
