/*
 * Ways through the field that several tests take: the opening, filling the field with time away,
 * collecting items until the bar is full, and answering a growth.
 */
using System.Linq;
using UnityEngine;

namespace Tests
{
    static class Field
    {
        public static FieldSceneManager Fsm { get { return FieldSceneManager.Instance; } }
        public static SSControllerScript Animal { get { return Fsm.animalMng.currentActiveAnimal; } }
        public static AnimalManager.AnimalState State { get { return Fsm.animalMng.currentAnimalState; } }
        public static SaveManager Save { get { return SuperManager.Instance.saveMng; } }

        public static void Opening(Play p, string name = "Pochi", string treasure = "Love")
        {
            p.Do("click OK", "click OK", "type " + name, "click Yes", "click OK", "click " + treasure, "click Yes", "click OK", "click OK");
            p.Do("click OK", "click OK", "click OK", "click OK", "click OK", "wait 1");
        }

        /// <summary>The lectures count as seen, so they don't open in the way of another test.</summary>
        public static void SkipLectures()
        {
            Save.SaveDoneLecture("Key_Lecture_FirstDance");
            Save.SaveDoneLecture("Key_Lecture_SleepDrop");
        }

        /// <summary>Waits (up to a minute) until the creature is in one of the states.</summary>
        public static bool WaitFor(Play p, params AnimalManager.AnimalState[] states)
        {
            for (int i = 0; i < 120 && !states.Contains(State); i++) p.Do("wait 0.5");
            return states.Contains(State);
        }

        /// <summary>Time away puts items on the field.</summary>
        public static void Fill(Play p) { p.Do("pause", "away 45", "resume", "wait 1"); }

        /// <summary>Touches items until the bar is full and the growth window opens (or until only `leave` points are missing).</summary>
        public static void CollectUntilFull(Play p, int leave = 0)
        {
            for (int i = 0; i < 100 && Fsm.currentSceneState == FieldSceneManager.SceneState.RegularGame && Fsm.NeedPoinToNextGrowth() > leave; i++)
            {
                if (!Fsm.itemCache.itemList.Any(it => it.isActiveFlag)) p.Do("wait 2");
                if (!Fsm.itemCache.itemList.Any(it => it.isActiveFlag)) Fill(p);
                p.Do("tap item");
            }
        }

        /// <summary>A new game played to free play with the given form (the answers after the first pick it).</summary>
        public static Play Grown(int growths, string answer = "Jump right in", string treasure = "Love", bool lectures = false)
        {
            var p = new Play();
            Opening(p, "Pochi", treasure);
            if (!lectures) SkipLectures();
            for (int q = 1; q <= growths; q++)
            {
                CollectUntilFull(p);
                Grow(p, "Q" + q + " " + answer);
            }
            return p;
        }

        /// <summary>Fills the bar with the creature at full friendship, so the present event begins.</summary>
        public static void CollectForPresent(Play p)
        {
            CollectUntilFull(p, 1);
            Fsm.animalMng.AddFriendtyPoint(100f);
            CollectUntilFull(p);
        }

        /// <summary>From the last form with a full bar: the present, then the ending's first text.</summary>
        public static void PresentToEnding(Play p)
        {
            CollectUntilFull(p);
            p.Do("wait 15", "tap present", "click OK", "click OK", "click OK");
        }

        /// <summary>From the ending's first text: You is born, the texts, the walk and the credits, up to the question after the ending.</summary>
        public static void EndingToQuestion(Play p)
        {
            p.Do("click OK", "wait 25", "click OK", "click OK", "click OK", "click OK", "click OK");
            for (int s = 0; s < 150 && !p.Show().Contains("(T35 after credits)"); s++) p.Do("wait 1");
            p.Do("click OK");
            if (Save.LoadClearTimes() == 0) p.Do("click OK", "click OK");
            p.Do("wait 3");
        }

        /// <summary>From a full bar with no present: lets it evolve with the answer given, to free play in its new form.</summary>
        public static void Grow(Play p, string answer)
        {
            bool amoeba = Animal.generation == FieldSceneManager.GrowthGeneEnum.Amoeba;
            p.Do("click OK", "click Evolve", "click Yes");
            if (amoeba) p.Do("click OK", "click OK");
            p.Do("click OK", "click " + answer, "click Yes");
            if (Animal.generation == FieldSceneManager.GrowthGeneEnum.Bird) p.Do("click OK");
            p.Do("click OK", "click OK", "wait 3");
        }
    }
}
