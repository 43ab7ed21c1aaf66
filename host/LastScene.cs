/*
 * "LastScene" as its scene file would build it: every creature of the collection under
 * AnimalManager_last (each with its SpriteStudio root and parts, the melody notes among them),
 * LastSceneManager with the return button and the transition back to the collection.
 */
using System.Linq;
using System.Text;
using Library_SpriteStudio;
using UnityEngine;

namespace Host
{
    static class LastScene
    {
        public static void Build()
        {
            Kit.Add<Camera>("UICamera", null, 0, 0, "MainCamera").transform.localPosition = new Vector3(0, 0, -10);
            Transform ui = Kit.Obj("UIRoot").transform;
            Kit.Label("LastTitle", ui, "(last scene) Everyone you raised, dancing together", 0, 500);

            AnimalManager_last animals = Kit.Add<AnimalManager_last>("AnimalManager_last");
            int i = 0;
            foreach (Form f in Form.Collection)
            {
                CollecScene.Animal(f, animals.transform, -240 + 120 * (i % 5), 300 - 150 * (i / 5));
                i++;
            }

            LastSceneManager lsm = Kit.Add<LastSceneManager>("LastSceneManager");
            lsm.returnBtn = Kit.Button("ReturnButton", ui, "Back", lsm.CloseScene, 0, -500);
            SeScript se = lsm.returnBtn.gameObject.AddComponent<SeScript>();
            se.clip = Kit.Clip("button_se");
            EventDelegate.Add(lsm.returnBtn.onClick, se.PlaySE);
            lsm.toCollecSceneTransition = Kit.Add<EMTransition>("ToCollecTransition");
            lsm.toCollecSceneTransition.onTransitionComplete = lsm.LoadCollecScene;
        }

        /// <summary>The creatures of the last scene and what they play.</summary>
        public static void Describe(StringBuilder s)
        {
            AnimalManager_last animals = Object.FindObjectOfType<AnimalManager_last>();
            if (animals == null) return;
            var roots = animals.GetComponentsInChildren<SSController_Collec>().Select(a => a.GetComponentInChildren<Script_SpriteStudio_PartsRoot>()).ToList();
            s.AppendLine(string.Format("last scene: {0} creatures, {1} dancing, melody notes shown on {2}", roots.Count,
                roots.Count(r => r.AnimationCheckPlay() && r.AnimationNo == (int)AnimalManager_last.SS_AnimState_last.Sleep_Dance),
                roots.Count(r => r.GetComponentsInChildren<SpriteBase>().Any(p => p.name.Contains("Melody")))));
        }
    }
}
