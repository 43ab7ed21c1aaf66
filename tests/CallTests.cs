/*
 * Covers the button that appears after the creature is tapped while it is away or angry. For an
 * away creature, it calls it back with a movie ad that rewards friendship and items. For an angry
 * creature, it opens an explanation offering other apps and, after a clear, stamps. Also checks
 * that the dance and sleep-drop lectures open only once. CallButtonAfterFourTaps is the shared
 * step that brings the button up before each click on MovieAdButton.
 */
using System.Linq;
using Xunit;
using State = AnimalManager.AnimalState;
using Scene = FieldSceneManager.SceneState;

namespace Tests
{
    /// <summary>The movie-ad button, the angry explanation and the one-time lectures.</summary>
    public class CallTests
    {
        /// <summary>
        /// Taps four times half a second apart, then shows the screen. It returns every step's
        /// output joined together, so a match may come from any tap as well as from the final
        /// screen.
        /// </summary>
        static string CallButtonAfterFourTaps(Play p)
        {
            p.Do("wait 1");
            string log = "";
            for (int i = 0; i < 4; i++) log += p.Do("tap animal", "wait 0.5");
            return log + p.Do("wait 1", "show");
        }

        [Fact]
        public void TheMovieAdCallsTheFarCreatureBackAndItsEndRewardsTheField()
        {
            using (var p = Field.Grown(1))
            {
                Field.WaitFor(p, State.Move_NoItem, State.Around_NoItem);
                Field.Animal.StartMoveFarAround(true, false, true);
                // WaitFor gives up after a minute and returns false, so the test fails here if the
                // creature never gets far away.
                Assert.True(Field.WaitFor(p, State.FarAway));
                Assert.Contains("[MovieAdButton: Call]", CallButtonAfterFourTaps(p));
                Assert.Contains("(T39 movie question)", p.Do("click MovieAdButton", "wait 3", "show"));
                Assert.Equal(Scene.AdCallQuestion, Field.Fsm.currentSceneState);
                // Answering Later returns to RegularGame and leaves the creature away, so the
                // button can be brought up again below.
                p.Do("click Later", "wait 2");
                Assert.Equal(State.FarAway, Field.State);
                Assert.Equal(Scene.RegularGame, Field.Fsm.currentSceneState);

                Assert.Contains("[MovieAdButton: Call]", CallButtonAfterFourTaps(p));
                float friendship = Field.Animal.detailSaveData.friendlyAmount;
                string log = p.Do("click MovieAdButton", "click Yes", "wait 1");
                // The flag stays set while the movie plays and is cleared once the video has
                // finished, as checked after the ten-second wait.
                Assert.True(SuperManager.Instance.playMovieAdFlag);
                Assert.Contains("also shown: whistle", p.Show());
                log += p.Do("wait 10");
                Assert.Contains("[UnityAds] video", log);
                Assert.False(SuperManager.Instance.playMovieAdFlag);
                Assert.Equal(Scene.RegularGame, Field.Fsm.currentSceneState);
                // The comparison uses three decimal places because friendship is a float.
                Assert.Equal(friendship + Field.Fsm.friendlyMng.pt_returnMovie, Field.Animal.detailSaveData.friendlyAmount, 3);
                // At least ten items must be on the field once the reward is given.
                Assert.True(Field.Fsm.itemCache.itemList.Count(i => i.isActiveFlag) >= 10);
            }
        }

        [Fact]
        public void TheButtonOnAnAngryCreatureExplainsAndOffersTheOtherAppsAndTheStamps()
        {
            using (var p = Field.Grown(1))
            {
                Field.WaitFor(p, State.Move_NoItem, State.Around_NoItem);
                Field.Animal.StartAngry_FarAway(true);
                p.Do("wait 3");
                Assert.Contains("[MovieAdButton: Call]", CallButtonAfterFourTaps(p));
                string screen = p.Do("click MovieAdButton", "wait 3", "show");
                Assert.Contains("(T40 angry)", screen);
                Assert.Contains("[MyApp1: Other app 1]", screen);
                string link = p.Do("click MyApp1");
                Assert.Contains("[OpenURL] https://apps.example.com/ios/other-app-1", link);
                Assert.Contains("[Analytics] event 自社広告iOS / FieldScene", link);
                // Closing the explanation removes the app buttons and returns to RegularGame.
                Assert.DoesNotContain("[MyApp", p.Do("click OK", "wait 2", "show"));
                Assert.Equal(Scene.RegularGame, Field.Fsm.currentSceneState);

                // With a clear saved, the explanation also offers the stamps button. The anger is
                // cancelled and started again so the panel is built anew under the changed save.
                Field.Save.SaveClearTimes();
                Field.Animal.CancelAngry(false);
                Field.Animal.StartAngry_FarAway(true);
                p.Do("wait 3");
                CallButtonAfterFourTaps(p);
                Assert.Contains("[LineStampButton: Stamps]", p.Do("click MovieAdButton", "wait 3", "show"));
                Assert.Contains("[OpenURL] https://stamps.example.com/creature", p.Do("click LineStampButton"));
            }
        }

        [Fact]
        public void TheFirstDanceAfterTimeAwayAndTheFirstSleepDropEachOpenTheirLectureOnce()
        {
            // lectures: true leaves out SkipLectures, so both lectures can open.
            using (var p = Field.Grown(1, lectures: true))
            {
                // 125 seconds away makes the creature dance on return, and that first dance opens
                // its lecture under the AdCallQuestion scene state.
                p.Do("pause", "away 125", "resume", "wait 2");
                Assert.Equal(Scene.AdCallQuestion, Field.Fsm.currentSceneState);
                Assert.Contains("(T41 dance lecture)", p.Show());
                p.Do("click OK", "wait 2");
                Assert.True(Field.Save.LoadDoneLecture("Key_Lecture_FirstDance"));
                Assert.Equal(State.Dance_NoItem, Field.State);
                // A second return after time away must not open the lecture again.
                p.Do("pause", "away 125", "resume", "wait 2");
                Assert.Equal(Scene.RegularGame, Field.Fsm.currentSceneState);

                // After the creature searches off screen, the loop waits until its collider is
                // enabled again, meaning it can be tapped.
                Field.Animal.StartSerchItemOutScreen();
                p.Do("wait 5");
                while (!Field.Animal.GetComponent<UnityEngine.Collider2D>().enabled) p.Do("wait 0.5");
                Field.Animal.StartSleep(true);
                // 30 is far above the one tap used, so the tap drops an item without waking the
                // creature.
                Field.Animal.SleepRestart(30, 60f);
                while (Field.Fsm.itemCache.itemList.Count(i => i.isActiveFlag) > 10) p.Do("tap item", "wait 0.5");
                p.Do("wait 1", "tap animal", "wait 5");
                Assert.Contains("(T49 sleep drop 1)", p.Show());
                // Two OKs close the lecture and save it as done. The next sleep tap must not open
                // it again.
                p.Do("click OK", "click OK", "wait 2");
                Assert.True(Field.Save.LoadDoneLecture("Key_Lecture_SleepDrop"));
                Assert.Equal(Scene.RegularGame, Field.Fsm.currentSceneState);
                p.Do("tap animal", "wait 2");
                Assert.DoesNotContain("(T49", p.Show());
            }
        }
    }
}
