/*
 * Runs the sample scene and checks its demos through the printed screen: tweened cube positions
 * over time, inventory equipping and slot swapping, and the wall and mediation demo buttons. Play
 * records only logged exceptions, so the inventory test adds its own handler for warnings. Every
 * random item comes from the generator seeded in Play.Start, which keeps repeated runs alike.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SamplesTests
    {
        [Fact]
        public void DOTweenSamplesSwingTheCubesAndPlayTheSequenceFourYoyoLoops()
        {
            using (var p = new Play("Samples"))
            {
                Assert.Contains("at 1 s: cubeA (-1, 2, 0), cubeB (-1, 2, 0), target (1, 2, 0) rotation (0, 135, 0) scale y 1\n", p.Do("wait 0.97", "show"));
                Assert.Contains("at 2 s: cubeA (1, 0, 0), cubeB (1, 0, 0), target (2, 2, 0) rotation (0, 135, 0) scale y 0.2\n", p.Do("wait 1", "show"));
                // The sequence is back where it began after 8 s and stays there; the cubes go on.
                Assert.Contains("at 9 s: cubeA (-1, 2, 0), cubeB (-1, 2, 0), target (-2, 0, 0) rotation (0, 0, 0) scale y 1\n", p.Do("wait 7", "show"));
                Assert.Empty(p.Errors);
            }
        }

        /// <summary>
        /// First throws when no line starts with the prefix, which fails the test instead of
        /// returning null.
        /// </summary>
        static string Line(string screen, string start)
        {
            return screen.Split('\n').First(l => l.StartsWith(start));
        }

        [Fact]
        public void InventoryEquipsItsIdsAndRandomItemsAndSlotsSwapWithTheHand()
        {
            // The handler must be added before Play is built, because the unresolved-ID warning is
            // logged while the scene starts.
            var warnings = new List<string>();
            LogCallback record = (message, stack, type) => { if (type == LogType.Warning) warnings.Add(message); };
            Application.logMessageReceived += record;
            // finally removes the handler even when an assertion fails, so later tests do not keep
            // collecting warnings.
            try
            {
                using (var p = new Play("Samples"))
                {
                    Assert.Equal(new[] { "Can't resolve the item ID of 99" }, warnings);
                    string equipped = Line(p.Show(), "equipped:");
                    Assert.Matches(@"^equipped: Weapon \w+ Sword lv \d+ \(SwordModel\(Clone\)\), Shield \w+ Buckler lv \d+ \(BucklerModel\(Clone\)\), Body none$", equipped);
                    // Each of the two clicks must change the equipped line, comparing each result
                    // with the one before it.
                    for (int click = 0; click < 2; click++)
                    {
                        string next = Line(p.Do("click RandomItemButton", "show"), "equipped:");
                        Assert.NotEqual(equipped, next);
                        equipped = next;
                    }

                    // Groups[1] is the item name between the quotes of the WeaponSlot label.
                    string weapon = Regex.Match(p.Show(), "WeaponSlot \"([^\"]+)\"").Groups[1].Value;
                    Assert.StartsWith("equipped: Weapon " + weapon + " lv ", equipped);
                    // Clicking a filled slot moves its item into the hand and leaves the slot
                    // empty.
                    string screen = p.Do("click WeaponSlot", "show");
                    Assert.Contains("equipped: Weapon none, ", screen);
                    Assert.Contains("slots: WeaponSlot empty, ", screen);
                    Assert.Contains("in hand: " + weapon + "\n", screen);
                    // Clicking an empty storage slot puts the held item there and empties the
                    // hand.
                    screen = p.Do("click StorageSlot0", "show");
                    Assert.Contains("StorageSlot0 \"" + weapon + "\" icon_", screen);
                    Assert.Contains("in hand: none\n", screen);
                    Assert.Empty(p.Errors);
                }
            }
            finally { Application.logMessageReceived -= record; }
        }

        [Fact]
        public void MirilioWallStartsItsMediationAndTheDemoButtonsCallTheWall()
        {
            using (var p = new Play("Samples"))
            {
                Assert.Contains("[Mirilio] wall mediation started with media code SAMPLE-MEDIA-0001", p.Started);
                // Do joins the output of both clicks, so exact equality checks both messages,
                // their order and that nothing else was printed.
                Assert.Equal("[Mirilio] wall shown\n[Mirilio] mediation wall shown\n", p.Do("click MirilioWall", "click MirilioMediation"));
            }
        }
    }
}
