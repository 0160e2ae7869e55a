/*
 * Loads the plug-in assembly, picks the first type carrying BepInPlugin, creates it and runs its
 * private Awake, then reads commands from standard input until end of stream before running
 * OnDestroy. "join" builds a Pawn and runs its start hooks, "frame" runs one OnGUI, "dead"
 * forwards a death-state change and "count" prints what DeathCounterManager reports. The pawns
 * dictionary, keyed by net id, is the only state carried from line to line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BepInEx;
using TMPro;
using UnityEngine;
using YAPYAP;

namespace Telberel.Example
{
    /// <summary>
    /// Does the host's part: loads the plug-in as the loader does, then plays the game's events read
    /// from standard input, one a line.
    /// </summary>
    public static class Program
    {
        private static object plugin;

        /// <summary>
        /// Finds an instance non-public method by name and invokes it with no arguments; a misspelt
        /// name gives a null MethodInfo and the Invoke call throws.
        /// </summary>
        private static void Call(string method)
        {
            plugin.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugin, null);
        }

        public static void Main()
        {
            // First throws if no type in the assembly carries the attribute.
            Type type = Assembly.Load("TelberelDeathCounter").GetTypes().First(t => t.GetCustomAttribute<BepInPlugin>() != null);
            BepInPlugin info = type.GetCustomAttribute<BepInPlugin>();
            Console.WriteLine($"Loading [{info.Name} {info.Version}]");
            plugin = Activator.CreateInstance(type);
            Call("Awake");

            var pawns = new Dictionary<int, Pawn>();
            string line;
            // ReadLine gives null only at end of input, which ends the loop and leads to
            // OnDestroy.
            while ((line = Console.ReadLine()) != null)
            {
                string[] args = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (args.Length == 0) continue;

                if (args[0] == "join")
                {
                    // The line reads "join <id> <name> [local] [font]", and next indexes the first
                    // optional token: "join 1 Alice local GameFont" sets local, moves next to 4
                    // and takes GameFont; "join 2 Bob GameFont" takes the font from index 3.
                    int next = 3;
                    var pawn = new Pawn { PlayerNetId = int.Parse(args[1]), PlayerName = args[2] };
                    pawn.isLocalPlayer = args.Length > next && args[next] == "local";
                    if (pawn.isLocalPlayer) next++;
                    if (args.Length > next)
                    {
                        // Without a font token View stays unset.
                        var asset = new TMP_FontAsset { sourceFontFile = new Font { name = args[next] } };
                        pawn.View = new PawnView { PlayerNameText = new TMP_Text { font = asset } };
                    }
                    // A repeated id replaces the earlier pawn.
                    pawns[pawn.PlayerNetId] = pawn;
                    pawn.OnStartClient();
                    if (pawn.isLocalPlayer) pawn.OnStartAuthority();
                }
                else if (args[0] == "frame")
                {
                    Call("OnGUI");
                }
                else if (args[0] != "dead" && args[0] != "count")
                {
                    Console.WriteLine($"Unknown command: {args[0]}");
                }
                else if (!pawns.TryGetValue(int.Parse(args[1]), out Pawn pawn))
                {
                    // Unknown commands are rejected before args[1] is parsed, but a dead or count
                    // line with a missing or non-numeric id still throws.
                    Console.WriteLine($"Unknown pawn: {args[1]}");
                }
                else if (args[0] == "dead")
                {
                    // The line reads "dead <id> <old> <new>".
                    pawn.OnIsDeadChanged(bool.Parse(args[2]), bool.Parse(args[3]));
                }
                else
                {
                    Console.WriteLine($"{pawn.PlayerName}: {DeathCounterManager.GetDeathCount(pawn)} deaths");
                }
            }

            Call("OnDestroy");
        }
    }
}
