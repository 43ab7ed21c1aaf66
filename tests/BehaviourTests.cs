/*
 * Drives a creature through one growth and checks how it acts in the field, both on its own and
 * when touched: fetching items, sleeping, dancing and wandering, reacting to taps, anger once too
 * many taps come, chasing a held finger, and ad items. Every test starts from Field.Grown(1). Each
 * Play.Do advances game time, and the test reads the creature's state through the Field shortcuts
 * between those steps. Loops that wait for a behaviour have a fixed cap, so a behaviour that never
 * appears fails an assertion instead of hanging the run.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using State = AnimalManager.AnimalState;
using Scene = FieldSceneManager.SceneState;
using Anim = SSControllerScript.SS_AnimState;

namespace Tests
{
    public class BehaviourTests
    {
        [Fact]
        public void TheCreatureFetchesItemsAndSleepsDancesOrWandersOnItsOwn()
        {
            using (var p = Field.Grown(1))
            {
                var seen = new HashSet<State>();
                int placed = 0;
                // Takes 400 one-second samples. A rise in the active-item count across a sample
                // counts as one placement, so two drops inside the same second count only once.
                for (int i = 0; i < 400; i++)
                {
                    // itemList also holds inactive entries, so only entries with isActiveFlag
                    // count as items on the field.
                    int before = Field.Fsm.itemCache.itemList.Count(it => it.isActiveFlag);
                    p.Do("wait 1");
                    if (Field.Fsm.itemCache.itemList.Count(it => it.isActiveFlag) > before) placed++;
                    seen.Add(Field.State);
                }
                // Placements must show up in at least four separate samples.
                Assert.True(placed > 3);
                Assert.Contains(State.Move_HasItem, seen);
                // Any two of the four idle states will do, because which ones appear in 400
                // seconds depends on the creature's own choices.
                Assert.True(seen.Intersect(new[] { State.Sleep_NoItem, State.Dance_NoItem, State.FarAway, State.Around_NoItem }).Count() >= 2);
            }
        }

        [Fact]
        public void PokingMakesItReactAndTheChainLimitMakesItAngryUntilItCalmsDown()
        {
            using (var p = Field.Grown(1))
            {
                AnimalManager animals = Field.Fsm.animalMng;
                // The loop stops when the creature turns FarAway_Angry, or after 20 reactions so a
                // limit that is never reached cannot loop forever.
                int limit = animals.limitChaneReActionTimes, reactions = 0;
                string log = "";
                while (Field.State != State.FarAway_Angry && reactions < 20)
                {
                    // Waits for a calm state first, because the friendship and animation checks
                    // below only hold for a tap that lands on a calm creature.
                    Field.WaitFor(p, State.Move_NoItem, State.Around_NoItem, State.Stop_NoItem);
                    float before = Field.Animal.detailSaveData.friendlyAmount;
                    log += p.Do("tap animal");
                    // The angering tap exits before reactions++. With a limit of 5, four taps
                    // react and the fifth angers, which is why the result is compared with limit -
                    // 1.
                    if (Field.State == State.FarAway_Angry) break;
                    reactions++;
                    Assert.Contains((Anim)Field.Animal.SS_PartsRoot.AnimationNo, new[] { Anim.ReAction, Anim.ReAction2, Anim.ReAction3 });
                    // Each reacting tap raises friendship by exactly pt_reAction.
                    Assert.Equal(before + Field.Fsm.friendlyMng.pt_reAction, Field.Animal.detailSaveData.friendlyAmount);
                    // Lets the reaction play out before the next wait for a calm state.
                    p.Do("wait 1.8");
                }
                Assert.Equal(limit - 1, reactions);
                Assert.Contains("Angry!", log);
                Assert.Contains(", angry", p.Do("wait 1", "show"));
                // Waits out farawayAngry_Duration plus three seconds of margin, after which the
                // anger must have ended.
                p.Do("wait " + (animals.farawayAngry_Duration + 3));
                Assert.NotEqual(State.FarAway_Angry, Field.State);
            }
        }

        [Fact]
        public void ASleeperWakesAfterItsTapsDropsAnItemEachTapAndTooFastTapsAnger()
        {
            using (var p = Field.Grown(1))
            {
                while (Field.Fsm.itemCache.itemList.Count(i => i.isActiveFlag) > 10) p.Do("tap item", "wait 0.5");
                // With 3 as SleepRestart's first argument, the third tap wakes the creature, as
                // the asserts below check.
                Field.Animal.StartSleep(true);
                Field.Animal.SleepRestart(3, 60f);
                p.Do("wait 2");
                // Baseline for the count of items the creature has put down. Each tap on the
                // sleeper should add one to it.
                int put = Field.Fsm.itemCache.animalPutItemNum;
                p.Do("tap animal", "wait 2", "tap animal", "wait 2");
                Assert.Equal(State.Sleep_NoItem, Field.State);
                Assert.Equal(put + 2, Field.Fsm.itemCache.animalPutItemNum);
                p.Do("tap animal", "wait 2");
                Assert.NotEqual(State.Sleep_NoItem, Field.State);

                // Lets the woken creature settle before it is put back to sleep.
                p.Do("wait 10");
                Field.Animal.StartSleep(true);
                // 40 is far above the number of taps given here, so waking cannot end the sleep
                // before anger does.
                Field.Animal.SleepRestart(40, 60f);
                int limit = Field.Fsm.animalMng.limitTouchCountToAngry_Sleep;
                // Taps 1 to limit-1 come only 0.1 s apart and still leave it asleep. The limit-th
                // tap, below, turns it angry.
                for (int i = 1; i < limit; i++) p.Do("tap animal", "wait 0.1");
                Assert.Equal(State.Sleep_NoItem, Field.State);
                Assert.Contains("Angry!", p.Do("tap animal"));
                Assert.Equal(State.FarAway_Angry, Field.State);
            }
        }

        [Fact]
        public void HoldingAFingerStillMakesItChaseAndItStopsFiveSecondsAfterRelease()
        {
            using (var p = Field.Grown(1))
            {
                string log = "";
                // Up to ten tries. Each waits for a wandering state, then holds still at one
                // screen point for three seconds.
                for (int i = 0; i < 10 && Field.State != State.ChaseFinger_NoItem; i++)
                {
                    Field.WaitFor(p, State.Move_NoItem, State.Around_NoItem);
                    log = p.Do("hold 250,-450 3");
                }
                Assert.Contains("ChaseFinger", log);
                Assert.Equal(State.ChaseFinger_NoItem, Field.State);
                // Four seconds after the release it is still chasing, and by 5.5 seconds it has
                // stopped, so the stop falls about five seconds after release.
                p.Do("wait 4");
                Assert.Equal(State.ChaseFinger_NoItem, Field.State);
                p.Do("wait 1.5");
                Assert.NotEqual(State.ChaseFinger_NoItem, Field.State);
            }
        }

        [Fact]
        public void ADancerDropsItemsEveryTwoSecondsAndEveryFifthItemIsAnAd()
        {
            using (var p = Field.Grown(1))
            {
                ItemCache items = Field.Fsm.itemCache;
                while (items.itemList.Count(i => i.isActiveFlag) > 4) p.Do("tap item", "wait 0.5");
                p.Do("wait 2");
                int put = items.animalPutItemNum, ads = items.itemList.Count(i => i.isActiveFlag && i.isAd);
                // Starts a dance through StartSleep with the Sleep_Dance animation.
                Field.Animal.StartSleep(true, Anim.Sleep_Dance, 30f);
                // The first drop must come within 1.4 s, and a second within the next two seconds.
                p.Do("wait 1.4");
                int first = items.animalPutItemNum;
                p.Do("wait 2");
                Assert.True(first > put && items.animalPutItemNum > first);
                p.Do("wait 6");
                int dropped = items.animalPutItemNum - put;
                // Counts the drop numbers that fall on a multiple of interAdFreqency. For example,
                // with put 7, dropped 6 and a frequency of 5, the numbers are 8 to 13, only 10
                // qualifies, and exactly one new ad item is expected.
                int multiples = Enumerable.Range(put + 1, dropped).Count(n => n % items.interAdFreqency == 0);
                Assert.True(multiples > 0);
                Assert.Equal(ads + multiples, items.itemList.Count(i => i.isActiveFlag && i.isAd));
            }
        }

        [Fact]
        public void PickingAnAdItemGivesNoPointAndShowsTheInterstitialOnRelease()
        {
            using (var p = Field.Grown(1))
            {
                ItemCache items = Field.Fsm.itemCache;
                // Waits up to 60 × 5 s for an ad item to appear.
                for (int i = 0; i < 60 && !items.itemList.Any(it => it.isActiveFlag && it.isAd); i++) p.Do("wait 5");
                ItemScript ad = items.itemList.First(it => it.isActiveFlag && it.isAd);
                int points = Field.Fsm.totaltemPoints;
                // Taps at the ad item's startPos.
                string log = p.Do("tap " + ad.startPos.x + "," + ad.startPos.y);
                Assert.Contains("[AdMob] interstitial shown", log);
                Assert.False(ad.isActiveFlag);
                Assert.Equal(points, Field.Fsm.totaltemPoints);
            }
        }
    }
}
