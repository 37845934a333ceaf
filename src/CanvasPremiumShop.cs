/*
 * Switches the premium shop between four tabs. Every tab button routes to InitializeContentShop,
 * which hides all four content roots, shows the chosen one and sets the pack title. Awake stores
 * this instance in a static field, and Start opens the premium tab unless hasOverrideStart is set.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace CyneTro
{
    public class CanvasPremiumShop : MonoBehaviour
    {
        /// <summary>
        /// Holds whichever shop ran Awake last.
        /// </summary>
        public static CanvasPremiumShop Instance;


        public GameObject premiumContent;
        public GameObject gemPackContent;
        public GameObject itemPackContent;
        public GameObject freeGemAdContent;

        public PremiumContentType curPremiumContentType;

        /// <summary>
        /// When true, Start leaves the tab selection alone.
        /// </summary>
        public bool hasOverrideStart;

        public Button premiumContentBtn;
        public Button gemPackContentBtn;
        public Button itemPackContentBtn;
        public Button freeGemAdBtn;

        public TextMeshProUGUI packNameText;

        private void Awake()
        {
            Instance = this;
        }
        // Start is called before the first frame update
        void Start()
        {
            if(hasOverrideStart == false)
            {
                OnPremiumClick();
            }
        }

        public void InitializeContentShop(PremiumContentType premiumContentType)
        {
            // Hiding every root first leaves only the chosen tab visible. An unlisted type leaves
            // all four hidden and the title unchanged.
            premiumContent.SetActive(false);
            gemPackContent.SetActive(false);
            itemPackContent.SetActive(false);
            freeGemAdContent.SetActive(false);
            switch (premiumContentType)
            {
                case PremiumContentType.PREMIUM:
                    premiumContent.SetActive(true);

                    packNameText.text = "Premium Pack";
                    break;
                case PremiumContentType.GEM:
                    gemPackContent.SetActive(true);
                    
                    packNameText.text = "Gem Pack";
                    break;
                case PremiumContentType.ITEM:
                    itemPackContent.SetActive(true);

                    packNameText.text = "Equipment Pack";
                    break;
                case PremiumContentType.GEM_FREE_AD:
                    freeGemAdContent.SetActive(true);
                    packNameText.text = "FREE GEM";
                    break;
                default:
                    break;
            }
        }

        public void OnPremiumClick()
        {
            InitializeContentShop(PremiumContentType.PREMIUM);
        }

        public void OnGemClick()
        {
            InitializeContentShop(PremiumContentType.GEM);
        }

        public void OnFreeGemAdClick()
        {
            InitializeContentShop(PremiumContentType.GEM_FREE_AD);
        }

        public void OnItemClick()
        {
            InitializeContentShop(PremiumContentType.ITEM);
        }
    }
}
