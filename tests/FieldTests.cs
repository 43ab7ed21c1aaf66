/*
 * Checks the field from first boot to free play: the services started at boot, the day or night
 * look, the naming rules, what the first answer changes, the amoeba's birth, points from items,
 * leaving through the menu, the background, and the debug save delete. Each test makes its own
 * Play. Most then walk the opening through Field.Opening, or clicks that follow the same order. A
 * few change the save, quit and call Start, so the next run reads it back.
 */
using System.Linq;
using Xunit;
using State = AnimalManager.AnimalState;
using Scene = FieldSceneManager.SceneState;

namespace Tests
{
    public class FieldTests
    {
        [Fact]
        public void BootOnAFreshSaveStartsTheOpeningUnderTheCoverWithAdsAndAnalytics()
        {
            using (var p = new Play())
            {
                // Started holds the output printed while the first run booted.
                Assert.Contains("[AdMob] interstitial requested", p.Started);
                Assert.Contains("[UnityAds] initialized", p.Started);
                Assert.Contains("[Analytics] session start", p.Started);
                Assert.Contains("[Analytics] appview Field", p.Started);
                string screen = p.Do("wait 3", "show");
                // Night counts as after 19:59 or before 04:00, read from the local clock.
                bool night = System.DateTime.Now.Hour > 19 || System.DateTime.Now.Hour < 4;
                Assert.Contains(night ? "field: Night" : "field: Day", screen);
                Assert.Contains(night ? "BGM nightBGM" : "BGM normalBGM", screen);
                Assert.Contains("cover on, logo shown", screen);
                Assert.Contains("state Opening", screen);
                Assert.Contains("label PointsLabel: 0", screen);
            }
        }

        [Fact]
        public void NamingRejectsEmptyAndSymbolNamesAndNoAsksAgain()
        {
            using (var p = new Play())
            {
                p.Do("click OK", "click OK");
                Assert.Contains("(T3 name error)", p.Do("type", "wait 3", "show"));
                Assert.Contains("(T3 name error)", p.Do("type Pochi!", "wait 3", "show"));
                // A space inside the name is accepted and shown in the confirmation.
                Assert.Contains("(T4 name confirm) Is [b]Po chi [/b] the name?", p.Do("type Po chi", "wait 3", "show"));
                Assert.Contains("(T2 name prompt)", p.Do("click No", "wait 3", "show"));
                // After No, the save still holds the "NotName" value a fresh save starts with.
                Assert.Equal("NotName", Field.Save.LoadAnimalName());
                // A name made of kana and a digit is accepted.
                p.Do("type ポチ2", "click Yes");
                Assert.Equal("ポチ2", Field.Save.LoadAnimalName());
                Assert.Empty(p.Errors);
            }
        }

        [Theory]
        [InlineData("Money", Q_Manager.Chara.Inteli, "money", "fillbar_front_M")]
        [InlineData("Chocolate", Q_Manager.Chara.Trust, "choco", "fillbar_front_C")]
        public void TheFirstAnswerSetsTheItemsAndTheBarColourAndIsSaved(string treasure, Q_Manager.Chara chara, string sprite, string bar)
        {
            using (var p = new Play())
            {
                Field.Opening(p, "Pochi", treasure);
                Assert.Equal(chara, Field.Save.LoadAnswer(Q_Manager.Q_enum.ToAmoeba).chara);
                Assert.Single(Field.Save.LoadAnswerList());
                Assert.True(Field.Save.LoadDoneOpening());
                // Twenty seconds gives items time to appear, so their sprite and the bar colour
                // can be checked.
                string screen = p.Do("wait 20", "show");
                Assert.Contains("(" + bar + ")", screen);
                Assert.Contains(sprite + " x", screen);
                Assert.Empty(p.Errors);
            }
        }

        [Fact]
        public void TheAmoebaIsBornWithItsNameAndTheOpeningEndsInFreePlay()
        {
            using (var p = new Play())
            {
                p.Do("click OK", "click OK", "type Pochi", "click Yes", "click OK", "click Love", "click Yes", "click OK", "click OK");
                string born = p.Do("click OK", "show");
                Assert.Contains("creature: 0_0 \"Wise Amoeba\"", born);
                // The amoeba needs 5 points to grow. That is why one point later reads "to next
                // growth 4, bar 20%" (1 of 5).
                Assert.Contains("to next growth 5", born);
                Assert.Contains("label BornNameLabel_en: Wise Amoeba", born);
                Assert.Contains("background: UnderGround", born);
                Assert.True(Field.Save.LoadOpenSilhouette("0_0"));
                // The opening counts as done only after the OKs that follow the birth.
                Assert.False(Field.Save.LoadDoneOpening());
                p.Do("click OK", "click OK", "click OK", "click OK", "wait 2");
                Assert.True(Field.Save.LoadDoneOpening());
                Assert.Contains("[MenuButton: Menu]", p.Show());
                Assert.Equal(Scene.RegularGame, Field.Fsm.currentSceneState);
            }
        }

        [Fact]
        public void TouchingAnItemAddsAPointFillsTheBarAndSavesThePoints()
        {
            using (var p = new Play())
            {
                Field.Opening(p);
                Field.Fill(p);
                string screen = p.Do("tap item", "wait 2", "show");
                Assert.Contains("points: 1, to next growth 4, bar 20%", screen);
                Assert.Contains("label PointsLabel: 1", screen);
                Assert.Equal(1, Field.Save.LoadGetItemsPoint());
            }
        }
        [Fact]
        public void TheMenuButtonSavesTheFieldAndOpensTheCollection()
        {
            using (var p = new Play())
            {
                Field.Opening(p);
                p.Do("click MenuButton", "wait 0.2");
                // 0.2 s after the click the field is still loaded, because the collection loads in
                // the background and takes longer.
                Assert.Equal("FieldScene", UnityEngine.EngineLoop.SceneName);
                Assert.Contains("scene: CollecScene", p.Do("wait 2", "show"));
                // Leaving through the menu saves RegularGame as the scene state to come back to.
                Assert.Equal(Scene.RegularGame, ES2.Load<Scene>(SaveManager.Key_QuitSceneState));
                Assert.True(SuperManager.Instance.LoadSecondInBackGround() < 5);
                Assert.Equal(FieldSceneManager.GrowthGeneEnum.Amoeba, Field.Save.LoadCurrentAnimalData().growthGene);
                Assert.Empty(p.Errors);
            }
        }

        [Fact]
        public void TheBackgroundFollowsTheFormTheClockAndTheAnimationSetting()
        {
            using (var p = Field.Grown(1))
            {
                Assert.Contains("background: Sea (animated), cover off", p.Show());
                BackSprites sky = Field.Fsm.backEnvironmentMng.GetComponentsInChildren<BackSprites>().First();
                bool night = Field.Fsm.dayNight == FieldSceneManager.DayNightEnum.Night;
                // The first sky sprite is tinted with the night or daytime colour that matches the
                // field's dayNight value.
                Assert.Equal(night ? sky.nightColor : sky.datimeColor, sky.GetComponent<UnityEngine.SpriteRenderer>().color);

                // Turns the background animation off and starts a new run, so the field reads the
                // setting back when it starts.
                Field.Save.SaveBackeAnimation(false);
                p.Do("quit");
                p.Start();
                Assert.Contains("background: Sea (still), cover off, logo hidden", p.Do("wait 1", "show"));
            }
        }

        [Fact]
        public void TheDebugDeleteButtonErasesTheSave()
        {
            // debugDelete: true makes DeleteSaveButton available.
            using (var p = new Play(debugDelete: true))
            {
                Field.Opening(p);
                p.Do("click DeleteSaveButton", "quit");
                Assert.False(Field.Save.LoadDoneOpening());
                // After the delete, the name reads as "NotName", the same as on a fresh save, and
                // the next run begins the opening again.
                Assert.Equal("NotName", Field.Save.LoadAnimalName());
                p.Start();
                Assert.Contains("(T0 opening 1)", p.Do("wait 3", "show"));
            }
        }
    }
}
