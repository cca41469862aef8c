/*
 * Runs Program's Begin and Command as the console would and checks the state lines they return, so
 * each expected string depends on the exact State format.
 */
using Xunit;

// Each test begins the start's own scene, with the level saved as the level menu would.
public class LevelManagerTests {

    [Fact]
    public void GunClickBeginsTheSavedLevel()
    {
        Program.Begin(new[] { "S1", "A", "2", "3,4,2", "1,0,0" });
        // Enemies left 9 is the sum of the waves 3, 4 and 2, and level 2 starts the player at (2,
        // 0, 0).
        Assert.Equal("gun 0: levels shown 01000000, wave 1/3, waves shown 100, enemies left 9, alerted 0, player at (2, 0, 0), level complete no", Program.Command("gun 0"));
        // 2.9 s is 145 frames and the player has not moved; 0.1 s more reaches 150 frames, or 3 s,
        // and the first wave point (2, 0, 10).
        Assert.Contains("player at (2, 0, 0),", Program.Command("wait 2.9"));
        Assert.Contains("player at (2, 0, 10),", Program.Command("wait 0.1"));
    }

    [Fact]
    public void KillsBringTheNextWaveThenCompleteTheLevel()
    {
        Program.Begin(new[] { "S1", "A", "3", "1,2", "0,1" });
        Program.Command("gun 1");
        Assert.Contains("wave 1/2, waves shown 10, enemies left 2,", Program.Command("kill"));
        Assert.Contains("wave 1/2,", Program.Command("wait 1.9"));
        Assert.Contains("wave 2/2, waves shown 11, enemies left 2, alerted 0, player at (3, 0, 20), level complete no", Program.Command("wait 0.1"));
        // Alerted 3 counts the one enemy of wave 1 and the two of wave 2.
        Assert.Contains("alerted 3,", Program.Command("wait 2"));
        Program.Command("kill");
        Assert.EndsWith("enemies left 0, alerted 3, player at (3, 0, 20), level complete yes", Program.Command("kill"));
    }

    [Fact]
    public void NKeyStartsTheNextWaveAtOnce()
    {
        Program.Begin(new[] { "S1", "A", "1", "2,2", "0,0" });
        Program.Command("gun 0");
        Assert.Contains("wave 2/2, waves shown 11,", Program.Command("key N"));
        // Each N press is expected to step on one wave, even past the last of two.
        Assert.Contains("wave 3/2, waves shown 11,", Program.Command("key N"));
    }

    [Fact]
    public void HelicopterLevelsCarryThePlayer()
    {
        Program.Begin(new[] { "S1", "A", "5", "1,1", "0,1" });
        Assert.EndsWith("player at (0, 20, 0) in helicopter, level complete no", Program.Command("gun 0"));
        Assert.Same(Program.Manager.TotalLevel[4].Level.heliWaypoints, Program.Manager.heliWaypointTracker.circuit);
        Program.Command("kill");
        Assert.Contains("wave 2/2, waves shown 11, enemies left 1, alerted 0, player at (0, 20, 0) in helicopter", Program.Command("wait 2"));
        Assert.Contains("alerted 2,", Program.Command("wait 2"));
        Program.Begin(new[] { "S1", "A", "4", "1", "0" });
        // A second Begin on level 4 expects the new helicopter hidden.
        Assert.False(Program.Manager.helicopterParent.gameObject.activeSelf);
    }
}
