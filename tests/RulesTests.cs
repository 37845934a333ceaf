// Rules the jobs rest on, tested directly.
using System.Collections.Generic;
using System.Linq;
using CyneTro;
using Xunit;

public class RulesTests
{
    [Fact]
    public void WeightedRarityFollowsWeightsAndNeverPicksZeroWeight()
    {
        var table = new List<WeightedRarityDrop>
        {
            new WeightedRarityDrop { rarity = RarityType.BASIC, dropRate = 70 },
            new WeightedRarityDrop { rarity = RarityType.EPIC, dropRate = 0 },
            new WeightedRarityDrop { rarity = RarityType.RARE, dropRate = 30 },
        };
        // Twenty thousand draws give a stable ratio: BASIC carries weight 70 of a total 100, so
        // about 14000 hits are expected and the 0.67 to 0.73 band allows three points either way.
        // The EPIC entry has weight 0 and must never be drawn.
        var draws = Enumerable.Range(0, 20000).Select(_ => UtilityCode.GetRarityWeighted(table)).ToList();
        Assert.DoesNotContain(RarityType.EPIC, draws);
        Assert.InRange(draws.Count(r => r == RarityType.BASIC) / 20000.0, 0.67, 0.73);
    }
}
