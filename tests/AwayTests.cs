/*
 * xUnit tests of what happens across a quit, or across a pause spent away. Each test drives a Play
 * session through text commands such as "wait", "tap animal", "pause", "away N", "resume", "quit"
 * and "click". It then checks the creature's state, friendship, taps, item flags or on-screen text
 * through the Field helpers. Every session sits in a using block, so it is disposed at the end of
 * its test. A quit followed by p.Start() begins a new run whose values are compared with those
 * saved at the quit.
 */
using System.Linq;
using Xunit;
using State = AnimalManager.AnimalState;
using Scene = FieldSceneManager.SceneState;

namespace Tests
{
    public class AwayTests
    {
        [Fact]
        public void QuittingSavesTheFieldAndANewRunSoonAfterRestoresIt()
        {
            using (var p = Field.Grown(1))
            {
                Field.Animal.StartSleep(true);
                p.Do("wait 1", "tap animal", "wait 2", "tap animal", "wait 2");
                // Records the numbers of items that are active, carried or being dropped before
                // the quit. After the restart each of these must be active again, so an item held
                // or mid-drop is not lost.
                int[] items = Field.Fsm.itemCache.itemList.Where(i => i.isActiveFlag || i.isCarrying || i.isDoroping).Select(i => i.itemNum).ToArray();
                UnityEngine.Vector3 at = Field.Animal.transform.position;
                // Taps still needed, worked as returnTapNum minus touches already made; for
                // example, 5 needed with 2 made leaves 3. The save must hold this remainder, and
                // the new run must start returnTapNum from it.
                int tapsLeft = Field.Animal.returnTapNum - Field.Fsm.animalMng.animaltouchNum;
                float friendship = Field.Animal.detailSaveData.friendlyAmount;
                p.Do("quit");

                SaveAnimalObj saved = Field.Save.LoadCurrentAnimalData();
                Assert.Equal(State.Sleep_NoItem, saved.animaState);
                Assert.Equal(at, saved.currenPos);
                Assert.Equal(tapsLeft, Field.Save.LoadReturnTapNum());
                Assert.Equal(items, Field.Save.LoadFullItemNumList());
                Assert.Equal(friendship, Field.Save.LoadAnimalDetailData("1_2").friendlyAmount);

                p.Start();
                p.Do("wait 1");
                Assert.Equal(State.Sleep_NoItem, Field.State);
                Assert.Equal(at, Field.Animal.transform.position);
                Assert.Equal(tapsLeft, Field.Animal.returnTapNum);
                // Friendship rises once by pt_ResumeOpen on the new run, on top of the value saved
                // at the quit.
                Assert.Equal(friendship + Field.Fsm.friendlyMng.pt_ResumeOpen, Field.Animal.detailSaveData.friendlyAmount);
                Assert.True(items.All(n => Field.Fsm.itemCache.itemList[n].isActiveFlag));
            }
        }

        /// <summary>
        /// Each row gives the minutes away, the expected state and the number of whole two-hour
        /// spans in that time: 5 gives 0, 125 gives 1 (120 plus 5), and 600 gives 5.
        /// </summary>
        [Theory]
        [InlineData(5, State.Sleep_NoItem, 0)]
        [InlineData(125, State.Dance_NoItem, 1)]
        [InlineData(600, State.Dance_NoItem, 5)]
        public void TheTimeAwayDecidesWhatTheCreatureDoesOnResume(int minutes, State expected, int twoHours)
        {
            using (var p = Field.Grown(1))
            {
                Field.Animal.StartSleep(true);
                p.Do("wait 1", "pause");
                float friendship = Field.Animal.detailSaveData.friendlyAmount;
                p.Do("away " + minutes, "resume", "wait 1");
                Assert.Equal(expected, Field.State);
                FriendryPointMng pt = Field.Fsm.friendlyMng;
                float danced = expected == State.Dance_NoItem ? pt.pt_lookDance : 0f;
                // Expected friendship is the value at the pause, plus pt_ResumeOpen, plus
                // pt_Close_2Hour per two-hour span, plus pt_lookDance when dancing. For 125
                // minutes that is one pt_Close_2Hour and one pt_lookDance.
                Assert.Equal(friendship + pt.pt_ResumeOpen + twoHours * pt.pt_Close_2Hour + danced, Field.Animal.detailSaveData.friendlyAmount);
                // Longer absences get further checks: 600 minutes or more must leave the dance at
                // MaxDanceDuraiton, and 60 or more must leave every item active.
                if (minutes >= 600) Assert.Equal(Field.Fsm.animalMng.MaxDanceDuraiton, Field.Animal.returnDuration);
                if (minutes >= 60) Assert.Equal(Field.Fsm.itemCache.itemList.Count, Field.Fsm.itemCache.itemList.Count(i => i.isActiveFlag));
            }
        }

        [Fact]
        public void TimeAwayAsTheCreaturePicksUpAnItemPutsTheItemDownWithoutHoldingIt()
        {
            using (var p = new Play())
            {
                Field.Opening(p);
                Field.SkipLectures();
                // Steps the game in 0.1-second waits, at most 3000 of them (300 seconds of game
                // time), until the creature is carrying an item.
                for (int i = 0; i < 3000 && Field.State != State.Move_HasItem; i++) p.Do("wait 0.1");
                ItemScript item = Field.Animal.nextPutItem;
                p.Do("pause", "away 45", "resume", "wait 5");
                Assert.Empty(p.Errors);
                Assert.True(item.isActiveFlag);
                // The item carried at the pause must end up active in the field, and the held-item
                // object must be hidden.
                Assert.False(Field.Animal.hasItemPrefab.gameObject.activeSelf);
            }
        }

        [Fact]
        public void ClearsRaiseTheGrowthGoals()
        {
            using (var p = new Play())
            {
                Field.Save.SaveClearTimes();
                Field.Save.SaveClearTimes();
                p.Start();
                // Two clears are recorded before the session starts, and the growth goals read at
                // start must equal this list.
                Assert.Equal(new[] { 0, 6, 39, 71, 104, 136, 169, 201, 233 }, Field.Fsm.toNextItemPointNumList);
            }
        }
        [Theory]
        [InlineData("question", "(T14 grow question)")]
        [InlineData("loved", "(T17 loved 1)")]
        [InlineData("present", "(T26 present event)")]
        [InlineData("growing", "(T47 born)")]
        [InlineData("angry", null)]
        public void AnEventInterruptedByQuittingResumesOnTheNextRun(string interrupted, string text)
        {
            using (var p = Field.Grown(1))
            {
                // The angry case waits until the creature moves or wanders without an item. It
                // then starts the far-away anger and lets it run 10 seconds before the quit.
                if (interrupted == "angry")
                {
                    Field.WaitFor(p, State.Move_NoItem, State.Around_NoItem);
                    Field.Animal.StartAngry_FarAway(true);
                    p.Do("wait 10");
                }
                else
                {
                    // Other cases collect toward the present or until full, to bring on an event.
                    // The loved and growing cases then click through dialogs, so the quit lands in
                    // a later step.
                    if (interrupted == "present") Field.CollectForPresent(p);
                    else Field.CollectUntilFull(p);
                    p.Do("wait 2");
                    if (interrupted == "loved") p.Do("click OK", "click Stay", "click Yes", "wait 1");
                    if (interrupted == "growing") p.Do("click OK", "click Evolve", "click Yes", "click OK", "click Q2 Think it over", "click Yes", "wait 3");
                }
                p.Do("quit");
                p.Start();
                // After the restart, 5 seconds pass and the shown screen text must contain the
                // event's text. The angry case instead checks the state and that
                // farawayAngry_Progress is above 5.
                string screen = p.Do("wait 5", "show");
                if (interrupted == "angry")
                {
                    Assert.Equal(State.FarAway_Angry, Field.State);
                    Assert.True(Field.Fsm.animalMng.farawayAngry_Progress > 5);
                }
                else Assert.Contains(text, screen);
            }
        }
    }
}
