/*
 * Plays the opening from a fresh save, then checks the free-play screen, the saved name and
 * answer, and that hearts appear after waiting. The test then quits and calls Start, which begins
 * a new run on the same save folder. The creature must resume in free play with no exception
 * logged during either run.
 */
using System.Linq;
using Xunit;

namespace Tests
{
    public class OpeningTests
    {
        [Fact]
        public void OpeningPlaysToFreePlayAndANewRunResumesTheCreature()
        {
            using (var p = new Play())
            {
                Assert.Contains("(T0 opening 1)", p.Do("wait 3", "show"));
                Field.Opening(p);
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
