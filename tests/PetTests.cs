// [pets] jobs: pet gacha at the area's pet shop; pet list with equip, unequip, merge and followers; the merge rule.
using System.Linq;
using CyneTro;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks pets from start to finish in gameplay. It covers the pet gacha canvas reached by walking
/// to the shop and pressing E, the pet list with equip, unequip and merge, the follower objects
/// under the player's Pets child, and PetManager's merge rule called directly. Pets are added with
/// PetManager.GetNewPet, and the order of allPetData's values is what the list buttons and the
/// assertions depend on. Damage totals are read both from the list's Total text and from
/// GameplayManager.Dmg.
/// </summary>
public class PetTests
{
    const string List = "CanvasHUD/CanvasPetList/";
    static PetSo Pet(string id) => (PetSo)Game.Content.petDb.baseItemList[id];
    static Transform Followers => GameplayScene.Player.transform.Find("Pets");

    [Fact]
    public void PetShopShowsRatesAndPricesAndGivesTheDrawnPets()
    {
        WorldTests.ToGameplay();
        GameplayScene.Player.transform.position = new Vector3(8, 0, 8);
        Play.Run("wait 0.1");
        Play.Run("key E");
        var shown = Play.Show();
        // Rate rows are clones told apart by #2 and #3 suffixes, and their frame colours follow
        // the rarity table in the same order.
        foreach (var row in new[] { "(Clone)/Rate \"70%\"", "(Clone)#2/Rate \"25%\"", "(Clone)#3/Rate \"5%\"" }) Assert.Contains("Rates/PetRate" + row, shown);
        var colors = new[] { RarityType.BASIC, RarityType.RARE, RarityType.LEGENDARY }.Select(r => (Color)Game.Content.rarities[r].rarityColor);
        Assert.Equal(colors, Play.Find("CanvasHUD/CanvasPetGacha/Rates").GetComponentsInChildren<UIItemPetDropRate>().Select(r => r.frame.color));
        Assert.Contains("Gacha1x \"<sprite name=MONEY> x20\"", shown);
        Assert.Contains("Gacha10x \"<sprite name=MONEY> x200\"", shown);
        // Worked example: starting money is 100 (80 after one 20 pull), so the 10x pull at 200 is
        // refused and the gem converter opens without giving a pet. Then 80 + 120 = 200 pays
        // exactly for 10x, leaving 0 money and 11 pets.
        Play.Run("click CanvasHUD/CanvasPetGacha/Gacha10x");
        Assert.Contains("GemConverter/Message \"<color=red>Not Enough Money!</color>\"", Play.Show());
        Assert.Empty(PetManager.I.allPetData);
        Play.Run("click UIManager/GemConverter/Close");
        Play.Run("click CanvasHUD/CanvasPetGacha/Gacha1x");
        Assert.Equal(80, CurrencyManager.I.GetCurValAmount(CurrencyType.MONEY));
        Assert.True(Play.Find("UIManager/RewardSo/Single").activeSelf);
        Assert.Single(PetManager.I.allPetData);
        CurrencyManager.I.IncreaseCurrency(CurrencyType.MONEY, 120);
        Play.Run("click CanvasHUD/CanvasPetGacha/Gacha10x");
        Assert.Equal(0, CurrencyManager.I.GetCurValAmount(CurrencyType.MONEY));
        Assert.Equal(10, Play.Find("UIManager/RewardSo/Multiple/List").transform.childCount);
        Assert.Equal(11, PetManager.I.allPetData.Count);
    }

    [Fact]
    public void PetListEquipsUnequipsMergesAndSpawnsFollowers()
    {
        WorldTests.ToGameplay();
        foreach (var id in new[] { "PET_AYAM", "PET_AYAM", "PET_AYAM", "PET_KUCING" }) PetManager.I.GetNewPet(Pet(id));
        Play.Run("click CanvasHUD/Pets");
        // Three AYAM and one KUCING give four buttons. Each button shows its own pet's effect: x2
        // for AYAM and x3 for KUCING.
        Assert.Equal(new[] { "x2", "x2", "x2", "x3" }, Play.Find(List + "List").GetComponentsInChildren<PetBtn>().Select(b => b.effectText.text));
        Play.Run("click " + List + "List/PetBtn(Clone)");
        var shown = Play.Show();
        foreach (var t in new[] { "Name \"Ayam\"", "Tier \"Baby\"", "Effect \"Dmg x2\"", "Rarity \"BASIC\"", "Equip \"Equip\"" }) Assert.Contains("Detail/" + t, shown);
        Play.Run("click " + List + "Detail/Equip");
        Assert.Contains("Total \"Dmg x2\"", Play.Show());
        Assert.Contains("PetBtn(Clone)/Equipped/Text \"Equipped\"", Play.Show());
        // One follower sits straight behind at z -6. With two, they split to x -3 and x 3 at z -3.
        Assert.Equal(new Vector3(0, 0, -6), Followers.GetChild(0).position);
        Play.Run("click " + List + "List/PetBtn(Clone)#4");
        Play.Run("click " + List + "Detail/Equip");
        Assert.Contains("Total \"Dmg x5\"", Play.Show());
        // Worked example: AYAM x2 plus KUCING x3 gives Dmg x5, so Dmg() is 10 + 5 * 5 = 35.
        Assert.Equal(10 + 5 * 5, GameplayManager.I.Dmg());
        Assert.Equal(new[] { new Vector3(-3, 0, -3), new Vector3(3, 0, -3) }, Followers.Cast<Transform>().Select(f => f.position));

        Play.Run("click " + List + "List/PetBtn(Clone)");
        Play.Run("click " + List + "Detail/Merge");
        Assert.Contains("MergePanel/Text \"Merge Pet into <color=purple>Teen</color> <color=#00FF00>3</color>/3\"", Play.Show());
        Play.Run("click " + List + "Detail/MergePanel/Confirm");
        // Merging the equipped AYAM with its two copies leaves two buttons. The total rises to x7,
        // so the teen pet counts x4 (7 - 3).
        Assert.Equal(2, Play.Find(List + "List").transform.childCount);
        Assert.Contains("Total \"Dmg x7\"", Play.Show());
        Play.Run("click " + List + "List/PetBtn(Clone)");
        Assert.Contains("Detail/Tier \"Teen\"", Play.Show());
        Play.Run("click " + List + "Detail/Unequip");
        shown = Play.Show();
        Assert.Contains("Total \"Dmg x3\"", shown);
        Assert.DoesNotContain("List/PetBtn(Clone)/Equipped", shown);
        Assert.Contains("List/PetBtn(Clone)#2/Equipped/Text \"Equipped\"", shown);
        Assert.Contains("Detail/Equip \"Equip\"", Play.Show());
        Assert.Equal(10 + 5 * 3, GameplayManager.I.Dmg());
        // Unequipping the teen leaves only KUCING equipped, now the second button: x3, Dmg 10 + 5
        // * 3 = 25, and one follower.
        Assert.Equal(1, Followers.childCount);
    }

    [Fact]
    public void MergeUsesOtherPetsOfSameIdAndTierOnly()
    {
        WorldTests.ToGameplay();
        foreach (var id in new[] { "PET_AYAM", "PET_KUCING", "PET_AYAM", "PET_AYAM", "PET_AYAM", "PET_AYAM" }) PetManager.I.GetNewPet(Pet(id));
        var pets = PetManager.I.allPetData.Values.ToList();
        pets[2].petMergeType = PetMergeType.TEEN;
        PetManager.I.OnEquipPet(pets[3]);
        PetManager.I.OnMergePet(pets[0]);
        // Pets 0, 2, 3, 4 and 5 are AYAM, with pet 2 made TEEN and pet 3 equipped. Merging pet 0
        // uses up pets 3 and 4, the first two other baby AYAM, even though pet 3 is equipped,
        // which also removes it from the equipped list. It leaves the TEEN pet 2 and pet 5.
        Assert.Equal(new[] { pets[0], pets[1], pets[2], pets[5] }, PetManager.I.allPetData.Values);
        Assert.Equal(PetMergeType.TEEN, pets[0].petMergeType);
        Assert.Empty(PetManager.I.allEquippedPet);
        // One other TEEN Ayam where two are needed: nothing is used up and the tier stays.
        PetManager.I.OnMergePet(pets[0]);
        Assert.Equal(new[] { pets[0], pets[1], pets[2], pets[5] }, PetManager.I.allPetData.Values);
        Assert.Equal(PetMergeType.TEEN, pets[0].petMergeType);
    }

    [Fact]
    public void AdultRefusesToMerge()
    {
        // Three identical pets are otherwise enough to merge, so the refusal comes from the ADULT
        // tier alone: a popup appears and nothing changes.
        WorldTests.ToGameplay();
        for (int i = 0; i < 3; i++) PetManager.I.GetNewPet(Pet("PET_NAGA"));
        var adult = PetManager.I.allPetData.Values.First();
        adult.petMergeType = PetMergeType.ADULT;
        PetManager.I.OnMergePet(adult);
        Assert.Contains("AutoPopup/Text \"Pet reached max merge tier\"", Play.Show());
        Assert.Equal(3, PetManager.I.allPetData.Count);
        Assert.Equal(PetMergeType.ADULT, adult.petMergeType);
    }
}
