/*
 * Runs the plug-in under xUnit against the stubs: the constructor sends Console output into a
 * StringWriter and calls Awake, and Dispose calls OnDestroy. Join spawns a pawn the way the
 * example does, and Frame returns only the lines one OnGUI call writes. The tests check the
 * Harmony postfixes, the font message, which death transitions count, the two HUD labels' layout
 * and the cleanup.
 */
using System;
using System.IO;
using System.Reflection;
using HarmonyLib;
using TMPro;
using UnityEngine;
using Xunit;
using YAPYAP;

namespace Telberel.Tests
{
    // The plug-in, its patches and the manager are process-wide: each test loads the plug-in as
    // Unity does and unloads it afterwards.
    public class DeathCounterTests : IDisposable
    {
        /// <summary>
        /// xUnit builds the class anew for each test, so each test gets a new plug-in instance.
        /// </summary>
        private readonly TelberelDeathCounterPlugin plugin = new TelberelDeathCounterPlugin();
        private readonly StringWriter output = new StringWriter();

        public DeathCounterTests()
        {
            // Redirected before Awake so any line Awake logs is captured too; the stub Debug.Log
            // writes to Console.
            Console.SetOut(output);
            Call("Awake");
        }

        public void Dispose()
        {
            Call("OnDestroy");
        }

        private void Call(string method)
        {
            typeof(TelberelDeathCounterPlugin).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugin, null);
        }

        private static Pawn Join(int id, string name, bool local, string font = null)
        {
            var pawn = new Pawn { PlayerNetId = id, PlayerName = name, isLocalPlayer = local };
            if (font != null)
            {
                var asset = new TMP_FontAsset { sourceFontFile = new Font { name = font } };
                pawn.View = new PawnView { PlayerNameText = new TMP_Text { font = asset } };
            }
            pawn.OnStartClient();
            if (local) pawn.OnStartAuthority();
            return pawn;
        }

        private string[] Frame()
        {
            // Clearing first drops earlier log lines, so only this frame's labels are split out.
            output.GetStringBuilder().Clear();
            Call("OnGUI");
            return output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void AwakePatchesThePawnHooks()
        {
            foreach (string name in new[] { "OnStartClient", "OnStartAuthority", "OnIsDeadChanged" })
                Assert.Single(Harmony.GetPatchInfo(typeof(Pawn).GetMethod(name)).Postfixes);
        }

        [Fact]
        public void SpawningRegistersTheLocalPawnAndItsFont()
        {
            Pawn pawn = Join(1, "Alice", true, "GameFont");
            pawn.OnIsDeadChanged(false, true);
            // Starting the same pawn again leaves its count at 1.
            pawn.OnStartClient();

            Assert.Contains("Police du jeu récupérée : GameFont", output.ToString());
            Assert.Equal(1, DeathCounterManager.GetDeathCount(pawn));
            Assert.All(Frame(), label => Assert.Contains("\"Deaths: 1\" ", label));
        }

        [Fact]
        public void OnlyTheLocalPlayersNewDeathsCount()
        {
            // The empty name shows up in the log as "Player". Only the false-to-true change of the
            // local pawn counts: true to true, true to false and the non-local pawn add nothing.
            Pawn pawn = Join(1, "", true);
            Pawn other = Join(2, "Bob", false);
            pawn.OnIsDeadChanged(false, true);
            pawn.OnIsDeadChanged(true, true);
            pawn.OnIsDeadChanged(true, false);
            other.OnIsDeadChanged(false, true);

            Assert.Contains("[Telberel] Player - mort n°1", output.ToString());
            Assert.DoesNotContain("mort n°2", output.ToString());
            Assert.Equal(1, DeathCounterManager.GetDeathCount(pawn));
            Assert.Equal(0, DeathCounterManager.GetDeathCount(other));
        }

        [Fact]
        public void TheHudDrawsTheShadowThenTheText()
        {
            // No local pawn yet, so nothing is drawn.
            Assert.Empty(Frame());
            // With width 1000 the 400-wide label is centred at x = (1000 - 400) / 2 = 300; the
            // black shadow is drawn first, 2 to the right and 2 lower. Screen.width is static and
            // is not reset, so later tests see 1000.
            Screen.width = 1000;
            Join(1, "Alice", true, "GameFont").OnIsDeadChanged(false, true);

            Assert.Equal(new[]
            {
                "[GUI] (x:302, y:20, width:400, height:50) \"Deaths: 1\" RGBA(0, 0, 0, 1) GameFont size 28",
                "[GUI] (x:300, y:18, width:400, height:50) \"Deaths: 1\" RGBA(1, 1, 1, 1) GameFont size 28",
            }, Frame());
            // A second local pawn without a font still draws with GameFont, so the font found
            // earlier is kept.
            Join(2, "Alice", true);
            Assert.All(Frame(), label => Assert.EndsWith("GameFont size 28", label));
        }

        [Fact]
        public void GetDeathCountReadsAPlayersCount()
        {
            Pawn pawn = Join(1, "Alice", true);
            pawn.OnIsDeadChanged(false, true);
            // Both calls count: only the old and new flags matter, not whether the pawn was
            // already dead.
            pawn.OnIsDeadChanged(false, true);

            Assert.Equal(2, DeathCounterManager.GetDeathCount(pawn));
            // An unknown id and a null pawn both give 0.
            Assert.Equal(0, DeathCounterManager.GetDeathCount(new Pawn { PlayerNetId = 3 }));
            Assert.Equal(0, DeathCounterManager.GetDeathCount(null));
        }

        [Fact]
        public void OnDestroyRemovesThePatchesAndEmptiesTheCounts()
        {
            Pawn pawn = Join(1, "Alice", true);
            pawn.OnIsDeadChanged(false, true);
            // Dispose calls OnDestroy a second time after this test.
            Call("OnDestroy");
            pawn.OnIsDeadChanged(false, true);

            Assert.Equal(0, DeathCounterManager.GetDeathCount(pawn));
            // The Harmony id the plug-in patches under.
            Assert.False(Harmony.HasAnyPatches("Telberel.DeathCounter"));
            Assert.Empty(Frame());
        }
    }
}
