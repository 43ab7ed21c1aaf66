/*
 * Tests the collection scene reached from the field's menu: restoring the page, the icons and the
 * detail panel, settings, the info panel, stars and completion, and the last scene. Most tests
 * enter through Enter, which plays the opening and lets a test change the save before the menu
 * button is clicked. Complete and OpenPresent write save records directly, so completion can be
 * reached without play. Restart starts CollecScene anew so that it reads the save again, and the
 * star and caution-mark tests depend on this.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    public class CollecTests
    {
        /// <summary>
        /// Nineteen creature numbers. "0_0" is the one the field starts with, and the same count
        /// shows up as "19 creatures" in the last scene.
        /// </summary>
        static readonly string[] Numbers = "0_0 1_0 1_1 1_2 2_0 2_1 2_2 3_0 3_1 3_2 4_0 4_1 4_2 5_0 5_1 5_2 6_0 6_1 6_2".Split(' ');

        /// <summary>Plays the opening, lets prepare change the save, then opens the collection with the field's menu button.</summary>
        static string Enter(Play p, Action prepare = null)
        {
            Field.Opening(p);
            // prepare runs after the opening, so its writes are made on top of what the opening
            // saved.
            if (prepare != null) prepare();
            return p.Do("click MenuButton", "wait 2", "show");
        }

        /// <summary>A present opened, written under SaveManager's key (SaveAnimalDetailData saves only the field's own creature).</summary>
        static void OpenPresent(string number)
        {
            // Stores a record with its present opened and friendship at 100.
            ES2.Save(new AnimalDetailSaveData { isOpenPresent = true, friendlyAmount = 100f }, SaveManager.Key_AnimalDetailData_ + number);
        }

        /// <summary>A whole collection, in the field: a clear, every silhouette and every present open.</summary>
        static void Complete()
        {
            Field.Save.SaveClearTimes();
            // 0_0 is skipped because its record comes from the field's live creature, which is
            // marked below.
            foreach (string n in Numbers.Skip(1)) OpenPresent(n);
            foreach (string n in Numbers) Field.Save.SaveOpenSilhouette(true, n);
            // The field saves its creature's record (SaveAnimalDetailData) as it closes.
            FieldSceneManager.Instance.animalMng.currentActiveAnimal.detailSaveData.isOpenPresent = true;
        }

        /// <summary>A new run of the app on the collection; returns what it printed and then showed.</summary>
        static string Restart(Play p)
        {
            // After Start, Started holds what the new run printed while starting up.
            p.Start("CollecScene");
            return p.Started + p.Do("wait 1", "show");
        }

        [Fact]
        public void StartCentresTheLastPageAndSendsTheView()
        {
            using (var p = new Play())
            {
                // A saved page index of 1 appears as "page 2 of 2", so the index is zero-based.
                string screen = Enter(p, () => Field.Save.SaveCollecPage(1));
                Assert.Contains("[Analytics] appview Collection", screen);
                Assert.Contains("collection: page 2 of 2, detail closed", screen);
                Assert.Contains("icons: 4_0 ??? (silhouette), 4_1 ??? (silhouette)", screen);
                Assert.Empty(p.Errors);
            }
        }

        [Fact]
        public void SeenIconsOpenTheirDetailWithGaugeOrPresent()
        {
            using (var p = Field.Grown(1))
            {
                Field.CollectForPresent(p);
                // After the present event, the evolved form 1_2 is named on the collection while
                // 1_0 and 1_1 stay silhouettes, and silhouettes have no button.
                p.Do("wait 17", "tap present", "click OK", "click OK", "wait 2");
                string screen = p.Do("click MenuButton", "wait 2", "show");
                Assert.Contains("icons: 0_0 Wise Amoeba, 1_0 ??? (silhouette), 1_1 ??? (silhouette), 1_2 Brave SeaBug", screen);
                Assert.DoesNotContain("[1_1_icon", screen);

                float friendly = Field.Save.LoadAnimalDetailData("0_0").friendlyAmount;
                Assert.True(friendly > 0);
                screen = p.Do("click Wise Amoeba", "wait 1", "show");
                // The gauge shows the saved friendship rounded to a whole percent.
                Assert.Contains("detail: 0_0_Amoeba_Inteli \"Wise Amoeba\", animation Idle, text \"(Collection) About the Wise Amoeba\", friendship gauge " + Math.Round(friendly) + "%", screen);

                screen = p.Do("click Close", "wait 1", "click Brave SeaBug", "wait 1", "show");
                Assert.Contains("detail: 1_2_SeaBug_Brave \"Brave SeaBug\", animation Idle, text \"(Collection) About the Brave SeaBug\", present 1_2_present_mini", screen);
            }
        }

        [Fact]
        public void ClosingTheDetailBringsTheIconsBack()
        {
            using (var p = new Play())
            {
                Enter(p);
                Assert.Contains("detail open", p.Do("click Wise Amoeba", "wait 1", "show"));
                string screen = p.Do("click Close", "wait 1", "show");
                Assert.Contains("[Mirilio] icons shown", screen);
                Assert.Contains("detail closed", screen);
                // Once the detail is closed, the icon and Back buttons are back on screen.
                Assert.Contains("buttons: [0_0_icon: Wise Amoeba] [BackButton: Back]", screen);
                Assert.Empty(p.Errors);
            }
        }

        [Fact]
        public void BackToTheFieldSavesThePageAndRestoresTheCreature()
        {
            using (var p = new Play())
            {
                Enter(p);
                // A left swipe moves to page index 1, which Back saves before it returns to the
                // field.
                string screen = p.Do("swipe left", "click Back", "wait 2", "show");
                Assert.Equal(1, Field.Save.LoadCollecPageAtClosed());
                Assert.Contains("scene: FieldScene", screen);
                Assert.Contains("state RegularGame", screen);
                Assert.Contains("creature: 0_0 \"Wise Amoeba\"", screen);
                Assert.Empty(p.Errors);
            }
        }

        [Fact]
        public void AllCompleteButtonLeadsToTheLastScene()
        {
            using (var p = new Play())
            {
                Field.Opening(p);
                // Before completion, the All complete button stays in the collection and sends no
                // last-scene event.
                string early = p.Do("click MenuButton", "click All complete", "wait 2", "show");
                Assert.Contains("scene: CollecScene", early);
                Assert.DoesNotContain("OpenLastScene", early);
                p.Do("click Back", "wait 2");

                // Complete writes to the save while the field is open. The menu button then leaves
                // the field and shows the collection as complete.
                Complete();
                string screen = p.Do("click MenuButton", "wait 2", "show");
                Assert.Contains("stars: hidden; all-complete button: shown", screen);
                Assert.Contains("AllCompleteCautionMark (pulsing)", screen);
                Assert.Contains("scene: LastScene", p.Do("click All complete", "wait 2", "show"));
                Assert.Empty(p.Errors);
            }
        }

        [Fact]
        public void InfoPanelOpensAndClosingHidesItsMarkForGood()
        {
            using (var p = new Play())
            {
                // A saved clear makes the info caution mark pulse.
                Assert.Contains("caution marks: InfoCautionMark (pulsing)", Enter(p, () => Field.Save.SaveClearTimes()));
                string screen = p.Do("click Info", "wait 1", "show");
                Assert.Contains("[Analytics] event User / Info_friendly / Open / 1", screen);
                Assert.Contains("label InfoTitle_en: (T56 info title) About friendship", screen);
                Assert.Contains("label InfoText_en: (T57 info text)", screen);

                screen = p.Do("click InfoCloseButton", "wait 1", "show");
                Assert.Contains("caution marks: none", screen);
                Assert.Contains("[InfoButton: Info]", screen);
                // The Info_friendly event is sent only on the first opening, and the mark stays
                // hidden after the field is entered and left again.
                Assert.DoesNotContain("Info_friendly", p.Do("click Info", "wait 1", "click InfoCloseButton", "wait 1"));
                Assert.Contains("caution marks: none", p.Do("click Back", "click MenuButton", "wait 2", "show"));
                Assert.Empty(p.Errors);
            }
        }

        [Fact]
        public void SettingsRenameVolumesAndToggle()
        {
            using (var p = new Play())
            {
                Enter(p);
                string screen = p.Do("click Settings", "wait 1", "show");
                // A fresh save starts with both volumes at 2 and the background animation on.
                Assert.Contains("settings: sound BGM 2, SE 2; background animation on", screen);
                Assert.Contains("label CurrentNameLabel: Pochi", screen);

                Assert.Contains("label SystemText: (T54 rename prompt)", p.Do("click Rename", "wait 3", "show"));
                // An empty name is rejected with the same error as at the first naming.
                Assert.Contains("label SystemText: (T3 name error)", p.Do("type", "wait 3", "show"));
                Assert.Contains("Change the name to Taro?", p.Do("type Taro", "wait 3", "show"));
                // No returns to the prompt, and Cancel keeps the old name in the save.
                Assert.Contains("label SystemText: (T54 rename prompt)", p.Do("click No", "wait 3", "show"));
                p.Do("click Cancel", "wait 1");
                Assert.Equal("Pochi", Field.Save.LoadAnimalName());
                screen = p.Do("click Rename", "wait 3", "type Jiro", "wait 3", "click Yes", "wait 1", "show");
                Assert.Contains("label CurrentNameLabel: Jiro", screen);
                Assert.Equal("Jiro", Field.Save.LoadAnimalName());

                // Two clicks up take BGM from 2 to 3, and three clicks down take SE from 2 to 0.
                // The volume stays at 0 on the third click, so 0 is the lowest value.
                screen = p.Do("click BgmUpButton", "click BgmUpButton", "click SeDownButton", "click SeDownButton", "click SeDownButton", "click AnimationToggle", "show");
                Assert.Contains("settings: sound BGM 3, SE 0; background animation off", screen);
                Assert.Contains("label BgmVolumeLabel: 3", screen);
                Assert.Contains("label SeVolumeLabel: 0", screen);
                Assert.Equal(3, Field.Save.LoadChangeBGM());
                Assert.Equal(0, Field.Save.LoadChangeSE());
                Assert.False(Field.Save.LoadBackAnimation());

                // The Instagram button opens a link and nothing more.
                Assert.Contains("[OpenURL] instagram://user?username=melvabex", p.Do("click Instagram"));
                // Closing the credits brings back the collection icons.
                Assert.Contains("buttons: [0_0_icon: Wise Amoeba]", p.Do("click CreditCloseButton", "wait 1", "show"));
                Assert.Empty(p.Errors);
            }
        }

        [Fact]
        public void ReviewOpensTheStoreAddress()
        {
            using (var p = new Play())
            {
                Enter(p);
                Assert.Contains("[OpenURL] https://store.example.com/ios/creature-game", p.Do("click Review"));
                Assert.Empty(p.Errors);
            }
        }

        [Fact]
        public void LastSceneDancesStopsTheMarkAndSendsItsEventOnce()
        {
            using (var p = new Play())
            {
                Enter(p, Complete);
                string screen = p.Do("click All complete", "wait 2", "show");
                // All nineteen creatures dance in the last scene, with melody notes shown on the
                // first.
                Assert.Contains("last scene: 19 creatures, 19 dancing, melody notes shown on 0", screen);
                Assert.Contains("[Analytics] event User / ClearStarNum / OpenLastScene!! / 1", screen);
                // Opening the last scene saves caution mark 1, so the pulsing mark is gone on the
                // way back.
                Assert.True(Field.Save.LoadCautionMark(1));

                screen = p.Do("click Back", "wait 2", "show");
                Assert.Contains("all-complete button: shown", screen);
                Assert.DoesNotContain("AllCompleteCautionMark", screen);
                // The OpenLastScene event is sent only the first time.
                Assert.DoesNotContain("OpenLastScene", p.Do("click All complete", "wait 2"));
                Assert.Empty(p.Errors);
            }
        }

        [Fact]
        public void ReturnLoadsTheCollection()
        {
            // Starts the run directly in LastScene, with no field or opening before it.
            using (var p = new Play("LastScene"))
            {
                Assert.Contains("scene: CollecScene", p.Do("click Back", "wait 2", "show"));
                Assert.Empty(p.Errors);
            }
        }

        [Fact]
        public void StarsAndCompletionFollowTheSave()
        {
            using (var p = new Play("CollecScene"))
            {
                string screen = p.Do("wait 1", "show");
                // On a fresh save there are no stars, no completion button and no info button, and
                // the caution label is shown instead.
                Assert.Contains("stars: hidden; all-complete button: none; caution marks: none", screen);
                Assert.Contains("label CautionLabel", screen);
                Assert.DoesNotContain("[InfoButton", screen);

                Field.Save.SaveClearTimes();
                screen = Restart(p);
                Assert.Contains("[Analytics] event User / ClearStarNum / Star1 / 1", screen);
                Assert.Contains("stars: gold, grey; all-complete button: none", screen);
                Assert.DoesNotContain("label CautionLabel", screen);
                // Each star event is sent once. A further restart without save changes sends none.
                Assert.DoesNotContain("ClearStarNum", Restart(p));

                // Every silhouette open on top of the clear gives the second star.
                foreach (string n in Numbers) Field.Save.SaveOpenSilhouette(true, n);
                screen = Restart(p);
                Assert.Contains("stars: gold, gold; all-complete button: none", screen);
                Assert.Contains("Star2", screen);
                Assert.DoesNotContain("Star1", screen);

                // Here 0_0 is included, because no field creature is running to save its own
                // record.
                foreach (string n in Numbers) OpenPresent(n);
                screen = Restart(p);
                Assert.Contains("stars: hidden; all-complete button: shown", screen);
                Assert.Contains("AllCompleteCautionMark (pulsing)", screen);
                Assert.Contains("Star3", screen);

                // With mark 1 saved, the button stays but its pulsing mark does not.
                Field.Save.SaveCautionMark(1);
                screen = Restart(p);
                Assert.Contains("all-complete button: shown", screen);
                Assert.DoesNotContain("AllCompleteCautionMark", screen);
                Assert.Empty(p.Errors);
            }
        }
    }
}
