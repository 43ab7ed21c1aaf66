/*
 * The creature's forms as the scenes place them: one animal object per form, named by its number
 * "G_C" (G the generation less one, C the column of the text tables), with its generation, chara
 * and background environment. The column that stands for each chara changes from one generation
 * to the next, as Q_Manager.WriteText_BornAfter reads the born texts.
 */
using System.Collections.Generic;
using System.Linq;
using Gene = FieldSceneManager.GrowthGeneEnum;
using Chara = Q_Manager.Chara;
using Env = BackEnvironmentManager.EnvironmentEnum;

namespace Host
{
    class Form
    {
        public string number;
        public Gene gene;
        public Chara chara;
        public Env env;

        static Form F(string number, Gene gene, Chara chara, Env env) { return new Form { number = number, gene = gene, chara = chara, env = env }; }

        /// <summary>Every form the field holds: an amoeba for each chara (only the wise one is ever born), three of each later form, and You.</summary>
        public static readonly List<Form> All = new List<Form>
        {
            F("0_0", Gene.Amoeba, Chara.Inteli, Env.UnderGround), F("0_1", Gene.Amoeba, Chara.Brave, Env.UnderGround), F("0_2", Gene.Amoeba, Chara.Trust, Env.UnderGround),
            F("1_0", Gene.SeaBug, Chara.Inteli, Env.Sea), F("1_1", Gene.SeaBug, Chara.Trust, Env.Sea), F("1_2", Gene.SeaBug, Chara.Brave, Env.Sea),
            F("2_0", Gene.Fish, Chara.Trust, Env.River), F("2_1", Gene.Fish, Chara.Inteli, Env.River), F("2_2", Gene.Fish, Chara.Brave, Env.River),
            F("3_0", Gene.Amphibian, Chara.Brave, Env.River), F("3_1", Gene.Amphibian, Chara.Trust, Env.River), F("3_2", Gene.Amphibian, Chara.Inteli, Env.River),
            F("4_0", Gene.Reptile, Chara.Inteli, Env.Forest), F("4_1", Gene.Reptile, Chara.Trust, Env.Forest), F("4_2", Gene.Reptile, Chara.Brave, Env.Forest),
            F("5_0", Gene.Bird, Chara.Inteli, Env.Forest), F("5_1", Gene.Bird, Chara.Trust, Env.Forest), F("5_2", Gene.Bird, Chara.Brave, Env.Forest),
            F("6_0", Gene.Animal, Chara.Inteli, Env.Ground), F("6_1", Gene.Animal, Chara.Brave, Env.Ground), F("6_2", Gene.Animal, Chara.Trust, Env.Ground),
            F("7_0", Gene.You, Chara.Inteli, Env.Ground), F("7_1", Gene.You, Chara.Brave, Env.Ground), F("7_2", Gene.You, Chara.Trust, Env.Ground),
        };

        /// <summary>The forms the collection and the last scene show: every form that can be born on the way to the ending.</summary>
        public static IEnumerable<Form> Collection
        {
            get { return All.Where(f => f.gene != Gene.You && (f.gene != Gene.Amoeba || f.chara == Chara.Inteli)); }
        }
    }
}
