using System.Linq;
using Xunit;

namespace Tests
{
    public class OpeningTests
    {
        /// <summary>The opening from the first start: intro, name, first question, birth, tutorial, free play.</summary>
        public static void PlayOpening(Play p, string name = "Pochi", string treasure = "Love")
        {
            p.Do("click OK", "click OK", "type " + name, "click Yes", "click OK", "click " + treasure, "click Yes", "click OK", "click OK");
            p.Do("click OK", "click OK", "click OK", "click OK", "click OK", "wait 1");
        }

        [Fact]
        public void OpeningPlaysToFreePlayAndANewRunResumesTheCreature()
        {
            using (var p = new Play())
            {
                Assert.Contains("(T0 opening 1)", p.Do("wait 3", "show"));
                PlayOpening(p);
                string screen = p.Show();
                Assert.Contains("state RegularGame", screen);
                Assert.Contains("creature: 0_0 \"Wise Amoeba\"", screen);
                Assert.Contains("[MenuButton: Menu]", screen);
                Assert.Equal("Pochi", SuperManager.Instance.saveMng.LoadAnimalName());
                Assert.Equal(Q_Manager.Chara.Brave, SuperManager.Instance.saveMng.LoadAnswer(Q_Manager.Q_enum.ToAmoeba).chara);

                p.Do("wait 20");
                Assert.Contains("heart x", p.Show());

                p.Do("quit");
                p.Start();
                p.Do("wait 1");
                screen = p.Show();
                Assert.Contains("state RegularGame", screen);
                Assert.Contains("creature: 0_0", screen);
                Assert.Empty(p.Errors);
            }
        }
    }
}
