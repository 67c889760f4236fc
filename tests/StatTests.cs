/*
 * Tests the player's stats on the shared test scene. Each test loads the scene, then drives
 * health, satiety and endurance through their setters and damage calls. It advances time with Run
 * and checks values, UI bars and player state.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class StatTests : SceneTest
{
    [Fact]
    public void DamageKillsOnceAndDeathLosesTheGame()
    {
        Load();
        var health = Ability<Health>();
        // A 30-point hit leaves 70 of 100, so ApplyDamage returns false and the bar fill is 70/100
        // = 0.7.
        Assert.False(health.ApplyDamage(30, true));
        Assert.Equal(70f, health.Value);
        Assert.Equal(0.7f, health.statBar.FillAmount, 3);
        Assert.True(scene.ui.damageFader.color.a > 0);
        // This 70-point hit reaches zero and returns true, and the next hit returns false, so a
        // kill is reported only once.
        Assert.True(health.ApplyDamage(70, true));
        Assert.False(health.ApplyDamage(10, true));
        Assert.False(Ability<WallMoveAbility>().activated);
        Assert.Equal(RigidbodyConstraints.FreezeAll, player.rb.constraints);
        Assert.True(scene.gameManager.losePanel.activeSelf);
        Assert.Contains("win", GBNHZshow.Instance.shown);
    }

    [Fact]
    public void ResurrectionBringsBackHealthAndAbilities()
    {
        Load();
        var health = Ability<Health>();
        health.ApplyDamage(500, true);
        health.Resurrect();
        Assert.Equal(100f, health.Value);
        Assert.True(Ability<WallMoveAbility>().active);
        Assert.Equal(RigidbodyConstraints.FreezeRotation, player.rb.constraints);
    }

    [Fact]
    public void PoisonTicksAndANewPoisonReplacesTheOld()
    {
        Load();
        var health = Ability<Health>();
        health.PoisonDamage(10, 1, 5);
        Run(2.1f);
        Assert.Equal(90f, health.Value, 1);
        // The second poison replaces the first, so over 4 more seconds health only drops from 90
        // to 88.
        health.PoisonDamage(2, 1, 1);
        Run(4);
        Assert.Equal(88f, health.Value, 1);
    }

    [Fact]
    public void EmptySatietyStarves()
    {
        Load();
        Ability<Satiety>().Value = -5;
        // Negative satiety is clamped to zero.
        Assert.Equal(0f, Ability<Satiety>().Value);
        Run(1);
        Assert.True(Ability<Health>().Value < 100);
    }

    [Fact]
    public void LowEnduranceHalvesSpeedUntilItRecovers()
    {
        Load();
        var endurance = Ability<Endurance>();
        var move = Ability<MoveAbility>();
        endurance.Value = 10;
        // Endurance drops from 10 to 5, which is expected to halve the move speed.
        endurance.Value = 5;
        Assert.Equal(0.5f, move.speedMultiplyer);
        Run(1);
        Assert.True(endurance.Value > 12);
        // Holding the vertical axis makes the player move, which spends endurance instead of
        // recovering it.
        CrossPlatformInputManager.SetAxis("Vertical", 1);
        float before = endurance.Value;
        Run(1);
        Assert.True(endurance.Value < before);
        endurance.Value = 100;
        Assert.Equal(1f, move.speedMultiplyer);
    }

    [Fact]
    public void StatBarFollowsTheValueAndBlinksWhenLow()
    {
        Load();
        var bar = Ability<Health>().statBar;
        Ability<Health>().Value = 20;
        Run(1);
        // At 20 of 100 health, the bar width is expected to be 40.
        Assert.Equal(40f, bar.bar.rectTransform.sizeDelta.x, 0);
        Assert.True(bar.fader.color.a < 1);

        // Turning the bar off and on checks that blinking still starts at low health after
        // re-enabling.
        bar.gameObject.SetActive(false);
        bar.gameObject.SetActive(true);
        Ability<Health>().Value = 15;
        Run(0.05f);
        Assert.True(bar.fader.color.a < 1);
    }
}
