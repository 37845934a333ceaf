/*
 * Fills one drop-rate row with the pet's rarity color, icon and rate; the rate is printed as given
 * with a percent sign, so 12.5 shows as 12.5%.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CyneTro
{
    public class UIItemPetDropRate : MonoBehaviour
    {
        public PetSo petSo;
        public Image frame;
        public Image petIcon;
        public TextMeshProUGUI dropRateText;

        public void Init(PetSo petSo, float dropRate)
        {
            this.petSo = petSo;
            frame.color = petSo.RaritySo.rarityColor;
            petIcon.sprite = petSo.icon;
            dropRateText.text = string.Format("{0}%", dropRate);
        }
    }
}
