/*
 * Generates a hundred bosses at difficulty 1 and checks that each has a name, starts at full HP,
 * and has HP and damage modifier in fixed ranges; then checks that each race's generated name
 * starts with a capital and that orc names run 4 to 12 letters.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests
{
    [Fact]
    public void a_generated_boss_has_a_name_full_hp_and_stats_from_difficulty()
    {
        FaseMaster.SetStageDifficulty(1f);
        for (int i = 0; i < 100; i++)
        {
            var boss = new GameObject().AddComponent<Boss>();
            boss.GenerateBoss();
            Assert.False(string.IsNullOrEmpty(boss.GetName()));
            Assert.Equal(boss.GetHPMax(), boss.GetHP());
            Assert.InRange(boss.GetHPMax(), 4, 11);         // 4 + 2×difficulty + roll, titles add, flying demons lose 2
            Assert.InRange(boss.GetDamageMod(), 1.01f, 2.5f);
        }
        foreach (var race in new System.Func<string>[] { NameGenerator.Imperial, NameGenerator.Orc, NameGenerator.Demon, NameGenerator.Drow })
            Assert.True(char.IsUpper(race()[0]));
        Assert.All(Enumerable.Range(0, 50).Select(i => NameGenerator.Orc()), name => Assert.InRange(name.Length, 4, 12));
    }
}
