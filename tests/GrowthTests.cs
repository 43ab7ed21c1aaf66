/*
 * Plays the creature game through scripted commands and checks what it shows, its scene state and
 * its saves at each growth step. The steps covered are answering the growth question, declining to
 * grow, receiving a present, choosing the last form's chara, the ending with its credits, and the
 * menu that follows the ending. Each test builds its session with Field.Grown and wraps it in
 * using, so Dispose deletes the temporary save folder and resets the engine loop before the next
 * test. Tests never run at the same time, because the Play file turns off test parallelization for
 * the whole assembly.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Gene = FieldSceneManager.GrowthGeneEnum;
using Chara = Q_Manager.Chara;
using Q = Q_Manager.Q_enum;
using Scene = FieldSceneManager.SceneState;

namespace Tests
{
    public class GrowthTests
    {
        [Fact]
        public void AFullBarOpensTheGrowthQuestionAndTheAnswerMakesTheNextForm()
        {
            // After growing, the new form is shown as "1_1", while the growth count is read from
            // the "0_0" detail record, the form held before the question.
            using (var p = Field.Grown(0))
            {
                Field.CollectUntilFull(p);
                // A full bar alone moves the scene state to Question, before any answer is given.
                Assert.Equal(Scene.Question, Field.Fsm.currentSceneState);
                Field.Grow(p, "Q1 Ask a friend");
                string screen = p.Show();
                Assert.Contains("creature: 1_1 \"Kind SeaBug\" (SeaBug, Trust)", screen);
                Assert.Contains("background: Sea", screen);
                Assert.Contains("state RegularGame", screen);
                // The answer is stored under the question for the form being grown into, ToSeaBug,
                // and its chara becomes the new form's chara.
                Assert.Equal(Chara.Trust, Field.Save.LoadAnswer(Q.ToSeaBug).chara);
                SaveAnimalObj saved = Field.Save.LoadCurrentAnimalData();
                Assert.Equal(Gene.SeaBug, saved.growthGene);
                Assert.Equal(Chara.Trust, saved.animalChara);
                // Growing also opens the silhouette of the new form's id.
                Assert.True(Field.Save.LoadOpenSilhouette("1_1"));
                Assert.Equal(1, Field.Save.LoadAnimalDetailData("0_0").growthNum);
            }
        }

        [Fact]
        public void DecliningGrowthEmptiesTheBarAndRaisesFriendshipAndTheGrowthCount()
        {
            using (var p = Field.Grown(1))
            {
                Field.CollectUntilFull(p);
                // The friendship value is read before declining, so the check below can show that
                // exactly one pt_doneGrowth was added.
                float friendship = Field.Animal.detailSaveData.friendlyAmount;
                // Declining takes three clicks: OK, then Stay, then Yes to confirm.
                p.Do("click OK", "click Stay", "click Yes", "wait 1");
                Assert.Equal(Scene.Loved, Field.Fsm.currentSceneState);
                Assert.Contains("also shown: hearts", p.Show());
                Assert.Contains("(T17 loved 1)", p.Do("wait 3", "show"));
                p.Do("click OK", "click OK", "wait 3");
                Assert.Equal(Scene.RegularGame, Field.Fsm.currentSceneState);
                // The form is still SeaBug after declining, yet the growth count below still rises
                // to 1.
                Assert.Equal(Gene.SeaBug, Field.Animal.generation);
                Assert.Equal(5, Field.Fsm.totaltemPoints);
                // Assert.Equal on floats compares exactly, so this holds only if nothing else
                // changed friendlyAmount during the scene.
                Assert.Equal(friendship + Field.Fsm.friendlyMng.pt_doneGrowth, Field.Animal.detailSaveData.friendlyAmount);
                Assert.Equal(1, Field.Animal.detailSaveData.growthNum);
            }
        }

        [Fact]
        public void AFriendlyCreatureBringsAPresentThatOpensOnATapAndIsSaved()
        {
            using (var p = Field.Grown(1))
            {
                Field.CollectForPresent(p);
                p.Do("wait 2");
                Assert.Equal(Scene.PresentEvent, Field.Fsm.currentSceneState);
                // The present box appears only after a further 15 seconds of waiting.
                Assert.Contains("also shown: present box", p.Do("wait 15", "show"));
                string opened = p.Do("tap present", "wait 2", "show");
                Assert.Contains("Got_Present", opened);
                Assert.Contains("(T27 got present) It brought you [b] Brave SeaBug's gift [/b]!", opened);
                // Opening the present sets isOpenPresent on the "1_2" detail record and saves it.
                Assert.True(Field.Save.LoadAnimalDetailData("1_2").isOpenPresent);
                // After the present, the flow goes on to the lead-in for the next growth question.
                Assert.Contains("(T22 question lead)", p.Do("click OK", "click OK", "wait 2", "show"));
                Assert.Contains("Q2 Think it over", p.Do("click OK", "wait 2", "show"));
            }
        }

        [Fact]
        public void TheLastFormsCharaIsTheMostChosenOneOrOnATieTheLastAnswers()
        {
            using (var p = Field.Grown(0))
            {
                AnimalManager animals = Field.Fsm.animalMng;
                animals.currentActiveAnimal = animals.AnimalWithGeneration(Gene.Bird);
                // Each key gives the charas of seven saved answers, in question order, and maps to
                // the expected result. Arrays compare by reference, so the three keys stay
                // distinct. Case one counts Trust 3, Brave 2 and Inteli 2, so Trust wins. Case two
                // is a tie at Brave 3 and Inteli 3, and the last answer, Inteli, breaks it. Case
                // three is the same tie, but its last answer is Trust, which is not one of the
                // tied charas.
                var answers = new Dictionary<Chara[], Chara>
                {
                    { new[] { Chara.Trust, Chara.Trust, Chara.Trust, Chara.Brave, Chara.Inteli, Chara.Brave, Chara.Inteli }, Chara.Trust },
                    { new[] { Chara.Brave, Chara.Brave, Chara.Inteli, Chara.Inteli, Chara.Trust, Chara.Brave, Chara.Inteli }, Chara.Inteli },
                    { new[] { Chara.Brave, Chara.Brave, Chara.Inteli, Chara.Inteli, Chara.Brave, Chara.Inteli, Chara.Trust }, Chara.Nothing },
                };
                foreach (var pair in answers)
                {
                    Field.Save.SaveClearTimes();
                    // Index q is cast to Q_enum, so the answers fill the first seven questions of
                    // the enum.
                    for (int q = 0; q < pair.Key.Length; q++) Field.Save.SaveAnswer((Q)q, new Answer { answer = "a", answer_en = "a", chara = pair.Key[q] });
                    // A new AnimalManager component is added for each case rather than reusing
                    // animals.
                    Chara top = Field.Fsm.gameObject.AddComponent<AnimalManager>().TopManyChara();
                    // Chara.Nothing marks the case with no expected winner, where either tied
                    // chara is accepted.
                    if (pair.Value == Chara.Nothing) Assert.Contains(top, new[] { Chara.Brave, Chara.Inteli });
                    else Assert.Equal(pair.Value, top);
                }
            }
        }

        [Fact]
        public void TheEndingBearsYouWalksEveryPastFormAcrossAndRollsTheCredits()
        {
            using (var p = Field.Grown(6))
            {
                Field.PresentToEnding(p);
                string born = p.Do("click OK", "wait 25", "show");
                Assert.Contains("creature: 7_1 \"Brave You\" (You, Brave)", born);
                Assert.Contains("state Ending", born);
                p.Do("click OK", "click OK", "click OK", "click OK", "click OK");
                var names = new HashSet<string>();
                string screen = "";
                // Polls one second at a time, up to 150 steps, until the after-credits text
                // appears.
                for (int s = 0; s < 150 && !screen.Contains("(T35 after credits)"); s++)
                {
                    screen = p.Do("wait 1", "show");
                    // Substring(26) drops the 26-character prefix "label EndingNameLabel_en: " and
                    // keeps the name; the HashSet drops repeats.
                    foreach (string line in screen.Split('\n').Where(l => l.StartsWith("label EndingNameLabel_en: "))) names.Add(line.Substring(26));
                }
                Assert.Contains("BGM endingBGM", screen);
                Assert.Contains("label CreditLabel_en:", screen);
                // Both sides are sorted, so the check ignores the order in which the seven past
                // forms were walked across.
                Assert.Equal(new[] { "Wise Amoeba", "Brave SeaBug", "Brave Fish", "Brave Amphibian", "Brave Reptile", "Brave Bird", "Brave Animal" }.OrderBy(n => n), names.OrderBy(n => n));
                // Three more OK clicks after the credits reach the menu that offers a new game.
                Assert.Contains("[ChoiceButton2: Start a new game]", p.Do("click OK", "click OK", "click OK", "wait 3", "show"));
            }
        }

        [Fact]
        public void AfterTheEndingReviewOpensTheStoreReplayPlaysItAgainAndANewGameRaisesTheGoals()
        {
            using (var p = Field.Grown(6))
            {
                Field.PresentToEnding(p);
                Field.EndingToQuestion(p);
                // Choosing a review and confirming it opens the store page.
                string review = p.Do("click Write a review", "click Yes", "wait 3");
                Assert.Contains("[OpenURL] https://store.example.com/ios/creature-game", review);
                // The review button is still offered after the store page has been opened.
                Assert.Contains("[ChoiceButton1: Write a review]", p.Show());

                p.Do("click Watch the ending again", "click Yes", "wait 3");
                // Replaying puts the scene state back to Ending, so EndingToQuestion can be run a
                // second time.
                Assert.Contains("(T29 light)", p.Do("wait 3", "show"));
                Assert.Equal(Scene.Ending, Field.Fsm.currentSceneState);
                Field.EndingToQuestion(p);

                p.Do("click Start a new game", "click Yes", "wait 5");
                // Starting a new game counts one clear, resets the collected item points to 0 and
                // restarts the opening.
                Assert.Equal(1, Field.Save.LoadClearTimes());
                Assert.Contains("(T0 opening 1)", p.Show());
                Assert.Equal(new[] { 0, 5, 34, 63, 92, 120, 149, 178, 207 }, Field.Fsm.toNextItemPointNumList);
                Assert.Equal(0, Field.Save.LoadGetItemsPoint());
            }
        }
    }
}
