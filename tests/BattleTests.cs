using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleTests : SceneTest
{
    [Fact]
    public void TheSavedSeasonPicksTheMapAndShowsOnlyItsDecorations()
    {
        string[] seasons = { "Spring", "Summer", "Autumn", "Winter" };
        // "Monsoon" is not among the seasons. The map should then get no sprite, giving an
        // expected name of null, and should show no decoration.
        foreach (var season in seasons.Append("Monsoon"))
        {
            // Each SetString also rewrites PlayerPrefs.txt, so the season stays saved after the
            // test.
            PlayerPrefs.SetString("Season", season);
            Load("Game");
            Assert.Equal(seasons.Contains(season) ? season.ToLower() : null, Get<Image>("BigMap").sprite?.name);
            foreach (var other in seasons)
            {
                Assert.Equal(other == season, Shown(other.ToLower() + "Tree"));
                Assert.Equal(other == season, Shown(other.ToLower() + "Rock"));
            }
        }
    }

    [Fact]
    public void TheCrateStopsOnTheFloorAndOpensWhenThePlayerLeavesIt()
    {
        Load("Game");
        var crate = Get<Fall>("Crate");
        var collider = crate.GetComponent<Collider2D>();
        // The player's contact and leaving the floor come before any landing. Neither makes the
        // crate static nor opens it.
        Engine.Touch(collider, Get<Collider2D>("Player"), true);
        Engine.Touch(collider, Get<Collider2D>("Floor"), false);
        Assert.Equal(RigidbodyType2D.Dynamic, crate.GetComponent<Rigidbody2D>().bodyType);
        Assert.False(Shown("Armor"));

        Engine.Touch(collider, Get<Collider2D>("Floor"), true);
        Assert.Equal(RigidbodyType2D.Static, crate.GetComponent<Rigidbody2D>().bodyType);
        Assert.True(collider.isTrigger);
        Assert.False(Shown("Parachute"));

        Engine.Touch(collider, Get<Collider2D>("Player"), false);
        Assert.True(Shown("Armor") && Shown("Kit"));
        Assert.False(collider.enabled);
        Assert.Equal(0, crate.GetComponent<SpriteRenderer>().color.a);
        // A roll of 5 shows neither weapon, as the next test checks.
        Assert.True(Shown("M249") || Shown("AWM") || crate.xiangzi == 5);
    }

    [Fact]
    public void TheWeaponShownAlwaysMatchesTheRollAndNeitherShowsOnFive()
    {
        var rolls = new HashSet<int>();
        // Suppose each roll from 1 to 10 is equally likely. A given roll is then missed in all 300
        // loads with chance 0.9^300, about 2e-14, so the full set below is near certain.
        for (int n = 0; n < 300; n++)
        {
            Load("Game");
            // The player leaves a crate that never landed, and it still opens.
            Engine.Touch(Get<Collider2D>("Crate"), Get<Collider2D>("Player"), false);
            int roll = Get<Fall>("Crate").xiangzi;
            rolls.Add(roll);
            Assert.Equal(roll < 5, Shown("M249"));
            Assert.Equal(roll > 5, Shown("AWM"));
        }
        Assert.Equal(Enumerable.Range(1, 10), rolls.OrderBy(roll => roll));
    }

    [Fact]
    public void RagdollLegsStayWithinNinetyDegreesAndDamageFreezesTheBodyAfterTwoAndAHalfSeconds()
    {
        Load("Game");
        var ragdoll = Get<DeadScript>("Ragdoll");
        // Rotations past ±90 are clamped: 120 becomes 90 and -135 becomes -90. The later 45 is
        // within range and stays 45.
        ragdoll.Legs[0].rotation = 120;
        ragdoll.Legs[1].rotation = -135;
        Run(0.1f);
        Assert.Equal(90, ragdoll.Legs[0].rotation);
        Assert.Equal(-90, ragdoll.Legs[1].rotation);
        ragdoll.Legs[1].rotation = 45;
        Run(0.1f);
        Assert.Equal(45, ragdoll.Legs[1].rotation);

        ragdoll.Damage(-200);
        Assert.Equal(new Vector2(-200, 3000), ragdoll.rBody.totalForce);
        // After 2.3 seconds the body is still dynamic. After 0.3 more, 2.6 in all and past 2.5,
        // every part is a static trigger.
        Run(2.3f);
        Assert.Equal(RigidbodyType2D.Dynamic, ragdoll.rBody.bodyType);
        Run(0.3f);
        for (int i = 0; i < ragdoll.transform.childCount; i++)
        {
            Assert.True(ragdoll.transform.GetChild(i).GetComponent<Collider2D>().isTrigger);
            Assert.Equal(RigidbodyType2D.Static, ragdoll.transform.GetChild(i).GetComponent<Rigidbody2D>().bodyType);
        }
    }
}
