/*
 * Exercises PuttOnly against the stubbed game: each test loads the plugin through Load, then
 * drives local and remote swings, pitch changes and the console command, and checks the ball's
 * recorded direction and putt flag, the golfer's pitch and the captured console text. Load undoes
 * the previous load's Harmony patches before running Awake again. The constructor points Console
 * at a fresh writer and makes a new golfer the local player, so output and player start clean for
 * every test.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using HarmonyLib;
using PuttOnly.Core;
using UnityEngine;
using Xunit;

// Patches, Plugin.Enabled, the local player and the console are shared by every test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PuttOnly.Tests
{
    public class PuttOnlyTests
    {
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own writer, ball and
        /// local golfer.
        /// </summary>
        private readonly StringWriter _output = new StringWriter();
        private readonly Hittable _ball = new Hittable();
        private readonly PlayerGolfer _local = new PlayerGolfer();

        public PuttOnlyTests()
        {
            Console.SetOut(_output);
            GameManager.LocalPlayerAsGolfer = _local;
        }

        /// <summary>Loads the mod as its loader does, after undoing an earlier load's patches.</summary>
        private static void Load()
        {
            // Without unpatching, patches from every earlier test's load would pile up on the same
            // methods.
            new Harmony(Plugin.GUID).UnpatchAll(Plugin.GUID);
            typeof(Plugin).GetMethod("Awake", Any).Invoke(new Plugin(), null);
        }

        /// <summary>
        /// Finds the one method whose name begins with UserCode_CmdHitWithGolfSwing; Single fails
        /// the test if there is none or more than one.
        /// </summary>
        private void Remote(Vector3 direction, PlayerGolfer hitter) =>
            typeof(Hittable).GetMethods(Any).Single(m => m.Name.StartsWith("UserCode_CmdHitWithGolfSwing"))
                .Invoke(_ball, new object[] { direction, false, hitter });

        private static void RunCommand(string line)
        {
            var command = typeof(Plugin).Assembly.GetTypes().SelectMany(t => t.GetMethods(Any))
                .Single(m => m.GetCustomAttribute<CCommandAttribute>()?.Name == "puttOnly");
            // A null line passes the parameter's default, the same way the example program treats
            // a bare command.
            command.Invoke(null, new[] { line ?? command.GetParameters()[0].DefaultValue });
        }

        private static void AssertVector(float x, float y, float z, Vector3 actual)
        {
            // Compares to four decimal places, since the flattened vectors come from float
            // division and square roots.
            Assert.Equal(x, actual.x, 4);
            Assert.Equal(y, actual.y, 4);
            Assert.Equal(z, actual.z, 4);
        }

        [Fact]
        public void Flatten_DropsTheVerticalAndFallsBackWhenNothingIsLeft()
        {
            // Worked: (3,5,4) loses y to give (3,0,4), length 5, so (0.6,0,0.8). (0,-2,0) has no
            // level part, so the second vector (2,7,0) is flattened to (1,0,0); when that is
            // vertical too, (0,0,1) is the fallback.
            Assert.Equal((0.6f, 0f, 0.8f), PuttDirection.Flatten(3f, 5f, 4f, 0f, 0f, 1f));
            Assert.Equal((1f, 0f, 0f), PuttDirection.Flatten(0f, -2f, 0f, 2f, 7f, 0f));
            Assert.Equal((0f, 0f, 1f), PuttDirection.Flatten(0f, 1f, 0f, 0f, -1f, 0f));
        }

        [Fact]
        public void LocalSwing_IsFlattenedToAPutt_AndOnlyAnUpwardOneIsLogged()
        {
            Load();

            _ball.HitWithGolfSwing(new Vector3(3f, 5f, 4f), false, _local);
            AssertVector(0.6f, 0f, 0.8f, _ball.LastDirection);
            Assert.True(_ball.LastIsPutt);
            // The 45 comes from asin(5/√50): the length is √(9+25+16) ≈ 7.07, and asin(0.707) is
            // 45 degrees.
            Assert.Contains("[Debug: PuttOnly] [PuttOnly] Flattened a 45 degree swing (local).", _output.ToString());

            _output.GetStringBuilder().Clear();
            // A downward swing flattens to the same direction but must write no log line.
            _ball.HitWithGolfSwing(new Vector3(3f, -5f, 4f), false, _local);
            AssertVector(0.6f, 0f, 0.8f, _ball.LastDirection);
            Assert.DoesNotContain("Flattened", _output.ToString());
        }

        [Fact]
        public void RemoteSwing_IsFlattened_AndStraightUpTakesTheHittersFacing()
        {
            Load();
            var other = new PlayerGolfer();
            other.transform.forward = new Vector3(1f, 0f, 0f);

            // (0,1,-2) flattens to (0,0,-1); the hitter's facing matters only when nothing level
            // is left, as with (0,1,0) next.
            Remote(new Vector3(0f, 1f, -2f), other);
            AssertVector(0f, 0f, -1f, _ball.LastDirection);
            Assert.True(_ball.LastIsPutt);

            Remote(new Vector3(0f, 1f, 0f), other);
            AssertVector(1f, 0f, 0f, _ball.LastDirection);
            Assert.Contains("(remote)", _output.ToString());
        }

        [Fact]
        public void Aim_IsHeldLevelOnlyWhileEnabled()
        {
            Load();
            _local.SetPitch(30f);
            // Pitch is held at 0 while the mod is on; once Enabled is false the same call keeps
            // 30.
            Assert.Equal(0f, _local.Pitch);

            Plugin.Enabled.Value = false;
            _local.SetPitch(30f);
            Assert.Equal(30f, _local.Pitch);
        }

        [Fact]
        public void ConsoleCommand_TurnsTheModOffAndOn_AndPrintsStateOrUsage()
        {
            Load();

            RunCommand("off");
            Assert.False(Plugin.Enabled.Value);
            _ball.HitWithGolfSwing(new Vector3(3f, 5f, 4f), false, _local);
            AssertVector(3f, 5f, 4f, _ball.LastDirection);
            Assert.False(_ball.LastIsPutt);
            Assert.Contains("[PuttOnly] Putting only is OFF.", _output.ToString());

            RunCommand("maybe");
            Assert.False(Plugin.Enabled.Value);
            Assert.Contains("Unknown argument. Use: puttOnly on", _output.ToString());

            _local.SetPitch(30f);
            // The argument is matched after trimming and regardless of case, and switching on also
            // levels the pitch set just before.
            RunCommand(" ON ");
            Assert.True(Plugin.Enabled.Value);
            Assert.Equal(0f, _local.Pitch);

            _output.GetStringBuilder().Clear();
            RunCommand(null);
            // A bare command only prints the current state and writes nothing else.
            Assert.Equal("[PuttOnly] Putting only is ON." + Environment.NewLine, _output.ToString());
        }

        [Fact]
        public void EnabledSetting_FalseInTheConfigFile_LoadsTheModOff()
        {
            var path = Path.Combine("BepInEx", "config", Plugin.GUID + ".cfg");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Written in the section and "key = value" layout that Bind reads; the file is deleted
            // right after Load so it can't reach other tests.
            File.WriteAllText(path, "[General]\n# Setting type: Boolean\nEnabled = false\n");
            try
            {
                Load();
            }
            finally
            {
                File.Delete(path);
            }

            // Load must have logged the setting as read from the file.
            Assert.Contains("Enabled=False", _output.ToString());
            _ball.HitWithGolfSwing(new Vector3(3f, 5f, 4f), false, _local);
            // The swing keeps its vertical part because the mod loaded switched off.
            AssertVector(3f, 5f, 4f, _ball.LastDirection);
        }
    }
}
