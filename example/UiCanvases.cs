// The shared canvases UIManager holds (Boot scene), and the HUD and menu parts of the shared UI jobs.
using CyneTro;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Build;

static class UiCanvases
{
    /// <summary>
    /// Set by Build and read by BuildHud, so Build must run first; otherwise the HUD's Shop button
    /// gets a null target.
    /// </summary>
    public static GameObject PremiumShop { get; private set; }

    /// <summary>
    /// Creates an inactive canvas with a CanvasGroup under the given parent. Its Close button calls
    /// DisableGameObject on the canvas's own PopUpUITag.
    /// </summary>
    static T Popup<T>(string name, Transform parent) where T : Component
    {
        var c = Ui<T>(name, parent, false);
        c.gameObject.AddComponent<CanvasGroup>();
        var tag = c.gameObject.AddComponent<PopUpUITag>();
        Button(c.transform, "Close", "Close", tag, "DisableGameObject");
        return c;
    }

    /// <summary>A reward card prefab: name, amount, icon and rarity frame; tapping it opens the item detail.</summary>
    public static RewardItemCardUI RewardCard() => Host.Asset(() =>
    {
        // The card's name, amount, icon and frame are all children of the card. The Detail button
        // calls OpenItemDetail on the card itself.
        var card = Ui<RewardItemCardUI>("RewardCard");
        card.itemNameText = Text(card.transform, "Name");
        card.itemAmountText = Text(card.transform, "Amount");
        card.itemIcon = Ui<Image>("Icon", card.transform);
        card.itemFrame = Ui<Image>("Frame", card.transform);
        Button(card.transform, "Detail", "Detail", card, "OpenItemDetail");
        return card;
    });

    /// <summary>
    /// Creates each shared popup under the UIManager and stores it in the field that UIManager or
    /// another manager reads.
    /// </summary>
    public static void Build(UIManager ui, Content c)
    {
        var t = ui.transform;
        // The gem converter also gets a CanvasLockPlayer.
        var converter = Popup<CanvasGemConverter>("GemConverter", t);
        converter.messageText = Text(converter.transform, "Message");
        converter.curGetValueText = Text(converter.transform, "Get");
        converter.gemPriceText = Text(converter.transform, "Price");
        Button(converter.transform, "Buy", "Buy", converter, "OnBuyConvert");
        converter.gameObject.AddComponent<CanvasLockPlayer>();
        ui.gemConverterUI = converter;

        var detail = Popup<CanvasItemDetail>("ItemDetail", t);
        detail.itemNameText = Text(detail.transform, "Name");
        detail.itemDescText = Text(detail.transform, "Description");
        detail.rarityText = Text(detail.transform, "Rarity");
        detail.itemIcon = Ui<Image>("Icon", detail.transform);
        detail.itemFrame = Ui<Image>("Frame", detail.transform);
        ui.canvasItemDetail = detail;

        var got = Popup<CanvasRewardGetPopup>("RewardGetPopup", t);
        Text(got.transform, "Title", "Reward!");
        got.itemParent = Ui("Items", got.transform).transform;
        // Reward-get entries use the shared reward card prefab.
        got.itemPrefab = RewardCard();
        ui.canvasRewardGetPopup = got;

        // Unlike the others, this popup is built without Popup: it has no CanvasGroup, no
        // PopUpUITag and no Close button.
        var auto = Ui<CanvasPopupAutoDissapear>("AutoPopup", t, false);
        auto.text = Text(auto.transform, "Text");
        ui.canvasPopupAutoDissapear = auto;

        var rating = Popup<CanvasRating5Star>("Rating", t);
        Text(rating.transform, "Message", "Suka gamenya? Kasih bintang 5!");
        // Rating gives 20 gems.
        rating.gemReward = new BaseItemData(c.currencies[CurrencyType.GEM], 20);
        Button(rating.transform, "Rate", "Rate 5 Stars", rating, "Rate");
        ui.canvasRating5Star = rating;

        var reward = Popup<CanvasReward>("RewardSo", t);
        reward.singleRwdGo = Ui("Single", reward.transform);
        reward.rewardIcon = Ui<Image>("Icon", reward.singleRwdGo.transform);
        reward.multipleRwdGo = Ui("Multiple", reward.transform);
        reward.rwdListParent = Ui("List", reward.multipleRwdGo.transform).transform;
        // Each entry in the multiple-reward list is a bare Image object.
        reward.multipleRwdItemPrefab = Host.Asset(() => Ui<Image>("RewardIcon").gameObject);
        ui.canvasRewardItemSo = reward;

        var recharge = Popup<CanvasRechargeEnergy>("RechargeEnergy", t);
        recharge.priceText = Text(recharge.transform, "Price");
        var timer = recharge.gameObject.AddComponent<TimerRechargeEnergyText>();
        timer.timerText = Text(recharge.transform, "NextEnergy");
        timer.timerTextGo = timer.timerText.gameObject;
        Button(recharge.transform, "PayGem", "Refill", recharge, "OnPayGem");
        Button(recharge.transform, "WatchAd", "Watch Ad", recharge, "OnWatchAd");
        // EnergyManager is given the popup's game object, not the component.
        Object.FindObjectOfType<EnergyManager>(true).canvasRechargeEnergy = recharge.gameObject;

        var shop = Popup<CanvasPremiumShop>("PremiumShop", t);
        PremiumShop = shop.gameObject;
        shop.hasOverrideStart = true;
        shop.packNameText = Text(shop.transform, "PackName");
        shop.premiumContent = Ui("PremiumContent", shop.transform);
        shop.gemPackContent = Ui("GemPackContent", shop.transform);
        shop.itemPackContent = Ui("ItemPackContent", shop.transform);
        shop.freeGemAdContent = Ui("FreeGemAdContent", shop.transform);
        // Only the premium, gem and item panels get the "Belum ada paket." placeholder; the
        // free-gem ad panel gets none.
        foreach (var panel in new[] { shop.premiumContent, shop.gemPackContent, shop.itemPackContent })
            Text(panel.transform, "Empty", "Belum ada paket.");
        shop.premiumContentBtn = Button(shop.transform, "PremiumTab", "Premium", shop, "OnPremiumClick");
        shop.gemPackContentBtn = Button(shop.transform, "GemTab", "Gem", shop, "OnGemClick");
        shop.itemPackContentBtn = Button(shop.transform, "ItemTab", "Item", shop, "OnItemClick");
        shop.freeGemAdBtn = Button(shop.transform, "FreeGemTab", "Free Gem", shop, "OnFreeGemAdClick");
        // Opening the shop locks the player and pauses time; the shop also carries a
        // DisableHUDTag.
        shop.gameObject.AddComponent<CanvasLockPlayer>().pauseTime = true;
        shop.gameObject.AddComponent<DisableHUDTag>();
        var currencies = Object.FindObjectOfType<CurrencyManager>(true);
        // When onOpenGemShop fires, the shop is first activated and then switched to the gem tab.
        Wire(currencies.onOpenGemShop, shop.gameObject, "SetActive", true);
        Wire(currencies.onOpenGemShop, shop, "OnGemClick", null);
    }

    /// <summary>The HUD's currency bar and shop button (Gameplay scene).</summary>
    public static void BuildHud(Transform hud, Content c)
    {
        // The currency bar is created under the HUD and tagged with a HUDTag.
        var bar = Ui("CurrencyBar", hud);
        bar.AddComponent<HUDTag>();
        // Each currency gets a button with a CurrencyUI on it. Its icon is the button's own Image,
        // and its amount goes in an "Amount" text inside the button.
        foreach (var type in new[] { CurrencyType.MONEY, CurrencyType.GEM, CurrencyType.ENERGY })
        {
            var b = Button(bar.transform, type.ToString(), null);
            var cur = b.gameObject.AddComponent<CurrencyUI>();
            cur.currencySo = c.currencies[type];
            cur.currencyIcon = b.GetComponent<Image>();
            cur.currencyAmountText = Text(b.transform, "Amount");
            // Only the gem button opens the gem shop, through an OpenGemShopUtility added to it.
            if (type == CurrencyType.GEM) Wire(b.onClick, b.gameObject.AddComponent<OpenGemShopUtility>(), "OpenGemShop");
        }
        // The Shop button shows the premium shop and then selects its premium tab.
        var shop = Button(hud, "Shop", "Shop", PremiumShop, "SetActive", true);
        Wire(shop.onClick, PremiumShop.GetComponent<CanvasPremiumShop>(), "OnPremiumClick", null);
        shop.gameObject.AddComponent<HUDTag>();
    }

    /// <summary>Redeem code, pre-registration reward and rating on the main menu.</summary>
    public static void BuildMenu(Transform menu, Content c)
    {
        // The redeem canvas starts inactive. The "RedeemCodeButton" on the menu shows it, and its
        // Close button hides it.
        var redeem = Ui<CanvasRedeemCode>("RedeemCode", menu, false);
        // One active code and one expired code, each rewarding 100 gems.
        redeem.activeCodes.Add(new RedeemCodeData { codeText = "HADIAH100", rewardData = new[] { new BaseItemData(c.currencies[CurrencyType.GEM], 100) } });
        redeem.expiredCodes.Add(new RedeemCodeData { codeText = "LAMA2024", rewardData = new[] { new BaseItemData(c.currencies[CurrencyType.GEM], 100) } });
        // Separate messages for a code already used, an expired code and an invalid code.
        redeem.codeHasRedeemedText = Str("Kode sudah dipakai.");
        redeem.codeExpiredText = Str("Kode sudah kadaluarsa.");
        redeem.codeInvalidText = Str("Kode tidak valid.");
        redeem.successRedeemSfx = c.claimSfx;
        var input = Ui<TMP_InputField>("Code", redeem.transform);
        // Every change to the input field's text calls OnTypeCode.
        Wire(input.onValueChanged, redeem, "OnTypeCode");
        Button(redeem.transform, "Redeem", "Redeem", redeem, "OnRedeemCode");
        Button(redeem.transform, "Close", "Close", redeem.gameObject, "SetActive", false);
        Button(menu, "RedeemCodeButton", "Redeem Code", redeem.gameObject, "SetActive", true);

        var preRegist = Button(menu, "PreRegistReward", "Pre-Registration Reward");
        var reward = preRegist.gameObject.AddComponent<ItemRewardUtility>();
        // The pre-registration reward is 50 gems plus 500 money, claimed by clicking the button;
        // the button also gets a ButtonPreRegist.
        reward.rewardDatas = new[] { new BaseItemData(c.currencies[CurrencyType.GEM], 50), new BaseItemData(c.currencies[CurrencyType.MONEY], 500) };
        Wire(preRegist.onClick, reward, "OnClaimReward");
        preRegist.gameObject.AddComponent<ButtonPreRegist>();

        // Rate Us calls ShowRating5Star on the UIManager found in the scene, including an inactive
        // one.
        Button(menu, "Rate", "Rate Us", Object.FindObjectOfType<UIManager>(true), "ShowRating5Star");
    }
}
