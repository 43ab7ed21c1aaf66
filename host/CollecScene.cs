/*
 * "CollecScene" as its scene file would build it: ColleSceneManager and the panels of
 * UIManager_Collec (title with the stars, the scroll view whose UICenterOnChild holds two pages of
 * CollecSprite icons, the arrows, the menu buttons), the detail window (the animals of
 * AnimalManager_Clc, the detail texts, the name labels, PresentMng_Collec's gauge and mini
 * presents), InfoPnlScript, the settings window of CreditManager with its input parents, system
 * text and name input, MyAppsLinkMng and the transitions, each button wired to the handler the
 * scripts leave for the scene. The icons are made before AnimalManager_Clc, whose Start reads
 * what CollecSprite.Start sets, and before UIManager_Collec, whose Start switches them off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DG.Tweening;
using Library_SpriteStudio;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Builds the collection scene's object tree in code, hands each script the references and
    /// tuning it reads, and can describe the running scene as text. Build makes the camera and UI
    /// root, then the scene manager and its two transitions, the paged icon grid, the detail
    /// window, the menu, the info window and the settings window. Last, it gives most buttons a
    /// click sound. Settings and Animal are helpers that Build calls, and Animal is public so
    /// another scene can reuse it. Describe finds the live ColleSceneManager and reads back the
    /// page, icons, stars, caution marks, detail window and volumes, one line per topic.
    /// </summary>
    static class CollecScene
    {
        /// <summary>How many icons a page of the collection holds.</summary>
        const int PerPage = 10;

        public static void Build()
        {
            // Fetched once because both the info window and the settings window are given the same
            // object.
            BasicTextObj basicText = GameData.BasicText();
            // Materialised so that the icons, the detail texts, the mini presents and the animals
            // are all made in one order and can be indexed by i.
            List<Form> forms = Form.Collection.ToList();

            // Unity cameras look along +z, so placing this one at z = -10 puts the UI, which sits
            // at z = 0, in front of it.
            Kit.Add<Camera>("UICamera", null, 0, 0, "MainCamera").transform.localPosition = new Vector3(0, 0, -10);
            // Every panel below is parented here, so the whole UI lives under one root.
            Transform ui = Kit.Obj("UIRoot").transform;

            ColleSceneManager csm = Kit.Add<ColleSceneManager>("ColleSceneManager");
            csm.itemTextObj = GameData.ItemText();
            csm.inactivSpriteColor = new Color(0.2f, 0.2f, 0.2f, 1f);
            csm.mirilioIconMng = Kit.Add<MirilioIconManager>("MirilioIcons");
            csm.toFieldTransition = Kit.Add<EMTransition>("ToFieldTransition");
            csm.toLastTransition = Kit.Add<EMTransition>("ToLastTransition");
            // The scene changes only after each transition's animation has completed, because the
            // load calls are hooked to its completion.
            csm.toFieldTransition.onTransitionComplete = csm.LoadFieldScene;
            csm.toLastTransition.onTransitionComplete = csm.LoadLastScene;

            UIPanel title = Kit.Add<UIPanel>("TitlePanel", ui, 0, 500);
            Kit.Label("TitleLabel", title.transform, "Collection");
            var stars = Kit.List(Kit.UISprite("Star1", title.transform, -40, -60), Kit.UISprite("Star2", title.transform, 40, -60));
            // Both stars start grey, and Describe reports a star as gold only once its sprite name
            // is "Star_Gold".
            foreach (UISprite star in stars) star.spriteName = "Star_Gray";
            UILabel cautionLbl = Kit.Label("CautionLabel", title.transform, "(collection) Reach the ending once to collect the stars.", 0, -60);

            // The pages of icons: the scroll view's UICenterOnChild centres one page at a time.
            UIScrollView scrollView = Kit.Add<UIScrollView>("ScrollView", ui);
            // The pages are made children of this object so that it can centre one page at a time.
            UICenterOnChild grid = Kit.Add<UICenterOnChild>("Grid", scrollView.transform);
            // This frame is made before the icons because every icon is given it as its
            // textParent.
            UISprite textParent = Kit.UISprite("DetailTextFrame", ui, 0, -150);
            Transform page = null;
            // The page variable is still null before the loop, but i = 0 always has slot 0, so a
            // page exists before the first icon needs one.
            for (int i = 0; i < forms.Count; i++)
            {
                // The form at index 13, for example, goes to slot 3 on the second page.
                int slot = i % PerPage;
                // Each new page is placed 640 to the right of the one before, so page 2 sits at x
                // 640 and page 3 at x 1280.
                if (slot == 0) page = Kit.Obj("Page" + (i / PerPage + 1), grid.transform, 640 * (i / PerPage)).transform;
                // Icons sit in three columns 200 apart and rows 150 apart. Slot 3 lands at (-200,
                // 150), and slot 9 sits alone in a fourth row at (-200, -150). Its name starts
                // with the form number, and Describe later reads that prefix back.
                UIButton btn = Kit.Button(forms[i].number + "_icon", page, null, null, -200 + 200 * (slot % 3), 300 - 150 * (slot / 3));
                CollecSprite icon = btn.gameObject.AddComponent<CollecSprite>();
                // Both name labels share one spot under the icon, 60 below its centre.
                Kit.Set(icon, "nameLbl_jp", Kit.Label(forms[i].number + "_name_jp", btn.transform, "", 0, -60));
                Kit.Set(icon, "nameLbl_en", Kit.Label(forms[i].number + "_name_en", btn.transform, "", 0, -60));
                // All icons share this one detail text frame.
                icon.textParent = textParent;
            }
            UIPanel arrows = Kit.Add<UIPanel>("ArrowPanel", ui);
            // The two arrows sit at x -290 and 290, one on each side of the page.
            Kit.UISprite("arrow_left", arrows.transform, -290, 0);
            Kit.UISprite("arrow_right", arrows.transform, 290, 0);

            // The detail window, uncovered when the pages scroll up.
            foreach (Form f in forms)
            {
                // Each form gets a pair of text labels under the shared frame, made in the same
                // order as its icon.
                Kit.Label(f.number + "_text", textParent.transform);
                Kit.Label(f.number + "_en_text", textParent.transform);
            }
            UILabel detailName_jp = Kit.Label("DetailName_jp", ui, "", 0, 250);
            UILabel detailName_en = Kit.Label("DetailName_en", ui, "", 0, 250);
            UIButton detailClose = Kit.Button("CloseDetailButton", ui, "Close", csm.CloseDetail, 250, 350);

            // The present manager sits at (200, 50) in the detail window. Its gauge and its mini
            // present sprites are made as children of it.
            csm.presentMng = Kit.Add<PresentMng_Collec>("DetailPresent", ui, 200, 50);
            csm.presentMng.friendlycircle = Kit.Add<FriendlyCircle_Field>("FriendlyCircle", csm.presentMng.transform, 0, 0, null, false);
            csm.presentMng.friendlycircle.circleSprite = Kit.UISprite("friendly_circle", csm.presentMng.friendlycircle.transform);
            // One mini present is made per form. Describe reports the first active one whenever
            // the gauge is inactive.
            foreach (Form f in forms) csm.presentMng.presentMiniSpriteList.Add(Kit.UISprite(f.number + "_present_mini", csm.presentMng.transform, 0, 0, false));

            csm.animalMng = Kit.Add<AnimalManager_Clc>("DetailAnimals", ui, 0, 80);
            // One animal is made per form under DetailAnimals, and Describe takes the first active
            // one as the animal on show.
            foreach (Form f in forms) Animal(f, csm.animalMng.transform, 0, 0);

            // The menu.
            UIPanel menu = Kit.Add<UIPanel>("MenuPanel", ui, 0, -500);
            UIButton back = Kit.Button("BackButton", menu.transform, "Back", csm.CloseScene_toField, -250, 0);
            // The settings and info buttons get no handler yet. Their windows are built further
            // down, and their onClick is set there.
            UIButton settings = Kit.Button("SettingsButton", menu.transform, "Settings", null, -125, 0);
            UIButton infoBtn = Kit.Button("InfoButton", menu.transform, "Info", null, 0, 0);
            CautionMarkScript infoMark = Kit.UISprite("InfoCautionMark", infoBtn.transform, 30, 30).gameObject.AddComponent<CautionMarkScript>();
            infoMark.cautionNumber = 2;
            UIButton review = Kit.Button("ReviewButton", menu.transform, "Review", csm.GotoReview, 125, 0);
            UIButton allComplete = Kit.Button("AllCompleteButton", menu.transform, "All complete", csm.CloseScene_toLast, 250, 0);
            CautionMarkScript allMark = Kit.UISprite("AllCompleteCautionMark", allComplete.transform, 30, 30).gameObject.AddComponent<CautionMarkScript>();
            allMark.cautionNumber = 1;

            // UIManager_Collec is made after the icons and the animal manager, and
            // PageCircleArrowCtr shares its object.
            UIManager_Collec uiMng = Kit.Add<UIManager_Collec>("UIManager", ui);
            uiMng.gameObject.AddComponent<PageCircleArrowCtr>();
            uiMng.scrollView = scrollView;
            uiMng.titlePnl = title;
            uiMng.menuPnl = menu;
            uiMng.centerOnChild = grid;
            uiMng.ArrowPnl = arrows;
            Kit.Set(uiMng, "nameLbl_Detail_jp", detailName_jp);
            Kit.Set(uiMng, "nameLbl_Detail_en", detailName_en);
            uiMng.detailCloseBtn = detailClose;
            uiMng.cautionLbl = cautionLbl;
            // This list holds both stars; Describe reads their visibility and sprite names from
            // it.
            uiMng.StarsList = stars;
            uiMng.allcomBtm = allComplete;
            uiMng.cautionMark_allcomp = allMark;
            // Sets how far the pages scroll up to uncover the detail window.
            uiMng.scrollUpDistance = 1275f;
            // Describe reaches every UI panel through this one reference.
            csm.uiMng_clc = uiMng;

            InfoPnlScript info = Kit.Add<InfoPnlScript>("InfoPanel", ui);
            info.backSprite = Kit.UISprite("InfoBack", info.transform);
            info.frameSprite = Kit.UISprite("InfoFrame", info.transform);
            Transform infoFrame = info.frameSprite.transform;
            info.titeleLbl_jp = Kit.Label("InfoTitle_jp", infoFrame, "", 0, 200);
            info.titeleLbl_en = Kit.Label("InfoTitle_en", infoFrame, "", 0, 200);
            info.textLbl_jp = Kit.Label("InfoText_jp", infoFrame);
            info.textLbl_en = Kit.Label("InfoText_en", infoFrame);
            Kit.Button("InfoCloseButton", infoFrame, "Close", info.CloseCreditFrame, 0, -200);
            info.basicTextObj = basicText;
            info.infoOpenBtn = infoBtn;
            info.cautionMark = infoMark;
            // EventDelegate.Set replaces whatever onClick held, so the Info button now opens the
            // info frame.
            EventDelegate.Set(infoBtn.onClick, info.OpenCreditFrame);

            CreditManager credit = Settings(ui, basicText, csm);
            // The settings window's CreditManager is only known once Settings returns, so the
            // Settings button is wired here.
            EventDelegate.Set(settings.onClick, credit.OpenCreditFrame);

            MyAppsLinkMng myApps = Kit.MyApps(ui, MyAppsLinkMng.AdPlace.CollectionScene);

            // Every button but the icons (whose onClick CollecSprite replaces) clicks with a sound.
            foreach (UIButton b in new[] { back, settings, infoBtn, review, allComplete, detailClose }.Concat(info.frameSprite.GetComponentsInChildren<UIButton>(true)).Concat(credit.GetComponentsInChildren<UIButton>(true)))
            {
                SeScript se = b.gameObject.AddComponent<SeScript>();
                se.clip = Kit.Clip("button_se");
                // EventDelegate.Add appends to onClick, so each button keeps its existing handler
                // and also plays the clip.
                EventDelegate.Add(b.onClick, se.PlaySE);
            }
        }

        /// <summary>The settings (credit) window: name, volumes, the animation toggle, Instagram, and the rename dialogue.</summary>
        static CreditManager Settings(Transform ui, BasicTextObj basicText, ColleSceneManager csm)
        {
            // InputStringCheckClass is added to the same object as the window, so it travels with
            // it.
            CreditManager credit = Kit.Add<CreditManager>("CreditWindow", ui);
            credit.gameObject.AddComponent<InputStringCheckClass>();
            credit.basicTextObj = basicText;
            credit.backSprite = Kit.UISprite("CreditBack", credit.transform);
            credit.frameSprite = Kit.UISprite("CreditFrame", credit.transform);
            Transform frame = credit.frameSprite.transform;
            Kit.Label("CreditText", frame, "(credits) The people who made this game", 0, 400);
            credit.currentNameLbl = Kit.Label("CurrentNameLabel", frame, "", 0, 300);
            // Rename opens the name window. The name typed there is submitted through SubmitName,
            // which is wired further down.
            Kit.Button("RenameButton", frame, "Rename", credit.OpenNameWindow, 200, 300);
            credit.bgmLbl = Kit.Label("BgmVolumeLabel", frame, "", 0, 150);
            Kit.Button("BgmDownButton", frame, "BGM -", credit.VolumeDown_Bgm, -150, 150);
            Kit.Button("BgmUpButton", frame, "BGM +", credit.VolumeUp_Bgm, 150, 150);
            credit.seLbl = Kit.Label("SeVolumeLabel", frame, "", 0, 50);
            Kit.Button("SeDownButton", frame, "SE -", credit.VolumeDown_Se, -150, 50);
            // The handler is bound exactly as the manager names it.
            Kit.Button("SeUpButton", frame, "SE +", credit.VolumeUp_BSe, 150, 50);
            // The toggle is added to the button's own object. Describe reads its value to report
            // whether the background animation is on or off.
            credit.animToggleBtn = Kit.Button("AnimationToggle", frame, "Background animation", null, 0, -50).gameObject.AddComponent<UIToggle>();
            EventDelegate.Set(credit.animToggleBtn.onChange, credit.ToggleAnimation);
            // The Instagram button calls the scene manager's handler rather than the credit
            // manager's.
            credit.instaBtm = Kit.Button("InstagramButton", frame, "Instagram", csm.OpenInstagram, 0, -150);
            Kit.Button("CreditCloseButton", frame, "Close", credit.CloseCreditFrame, 0, -300);

            credit.nameInputBack = Kit.UISprite("NameInputBack", credit.transform);
            credit.systemTextBack = Kit.TextBack(credit.transform);
            // The label and its typewriter effect are taken from the prefab-like object that
            // Kit.TextBack returns, so the three references belong to the same window.
            credit.systemTextLbl = credit.systemTextBack.sysTextLbl;
            credit.systemTypeWriter = credit.systemTextLbl.GetComponent<TypewriterEffect>();

            InputParent_Area nameArea = Kit.NameArea(credit.transform);
            credit.nameInputAreaParent = nameArea;
            credit.nameInputLbl = nameArea.lbl;
            // Passing true lets the search find the input even while the name area is inactive.
            // Submitting it then calls CreditManager.SubmitName.
            EventDelegate.Set(nameArea.GetComponentInChildren<UIInput>(true).onSubmit, credit.SubmitName);

            // The OK, Yes/No and Cancel groups each hold their buttons in Objects, in the order
            // they are added here.
            credit.okBtnParent = Kit.Add<InputParent_OkBtn>("OkButtons", credit.transform);
            credit.okBtnParent.Objects.Add(Kit.PopButton("OkButton", credit.okBtnParent.transform, "OK"));
            credit.yesNoBtnParent = Kit.Add<InputoParent_YesNo>("YesNoButtons", credit.transform);
            credit.yesNoBtnParent.Objects.Add(Kit.PopButton("YesButton", credit.yesNoBtnParent.transform, "Yes"));
            credit.yesNoBtnParent.Objects.Add(Kit.PopButton("NoButton", credit.yesNoBtnParent.transform, "No"));
            credit.cancelBtnParent = Kit.Add<InputParent_Cancel>("CancelButtons", credit.transform);
            credit.cancelBtnParent.Objects.Add(Kit.PopButton("CancelButton", credit.cancelBtnParent.transform, "Cancel"));
            return credit;
        }

        /// <summary>A creature of the collection or the last scene: named by its number, with its SpriteStudio root and parts.</summary>
        public static SSController_Collec Animal(Form f, Transform parent, float x, float y)
        {
            // The object's name joins number, gene and chara with underscores.
            SSController_Collec ss = Kit.Add<SSController_Collec>(f.number + "_" + f.gene + "_" + f.chara, parent, x, y);
            Transform root = Kit.Add<Script_SpriteStudio_PartsRoot>("ss_root", ss.transform).transform;
            // The root gets these four part objects, and they begin empty.
            foreach (string part in new[] { "part_body", "part_head", "part_face", "part_Melody" }) Kit.Add<SpriteBase>(part, root);
            // As the prefab is set: the root plays its first animation (Idle) over and over from the start.
            root.GetComponent<Script_SpriteStudio_PartsRoot>().AnimationPlay((int)SSControllerScript.SS_AnimState.Idle, 0);
            return ss;
        }

        /// <summary>The collection as the player sees it: page, icons, stars, marks, the detail and settings windows.</summary>
        public static void Describe(StringBuilder s)
        {
            // Describe returns without writing anything when no collection scene is loaded.
            ColleSceneManager csm = UnityEngine.Object.FindObjectOfType<ColleSceneManager>();
            if (csm == null) return;
            UIManager_Collec ui = csm.uiMng_clc;
            Transform pages = ui.centerOnChild.transform;
            // This can be null while nothing is centred. The lookup below then yields 0, which is
            // why the page is printed as "-".
            GameObject page = ui.centerOnChild.centeredObject;
            int index = Enumerable.Range(0, pages.childCount).FirstOrDefault(i => pages.GetChild(i).gameObject == page);
            // If the third child is centred, for example, this reads "page 3 of" followed by the
            // total child count.
            s.AppendLine(string.Format("collection: page {0} of {1}, detail {2}", page == null ? "-" : (index + 1).ToString(), pages.childCount, ui.isWindowOpen ? "open" : "closed"));
            if (page != null)
            {
                // Only icons on the centred page are listed. Each entry takes the first three
                // characters of the icon's name, then its label text, and is marked as a
                // silhouette when isUse is false.
                s.AppendLine("icons: " + string.Join(", ", page.GetComponentsInChildren<CollecSprite>().Select(c =>
                    c.name.Substring(0, 3) + " " + (c.nameLbl == null ? "" : c.nameLbl.text) + (c.isUse ? "" : " (silhouette)"))));
            }
            // Inactive stars are left out, and when none are active the stars are reported as
            // hidden.
            var stars = ui.StarsList.Where(st => st.gameObject.activeInHierarchy).Select(st => st.spriteName == "Star_Gold" ? "gold" : "grey").ToList();
            // Every active object that carries a CautionMarkScript is listed. It is tagged as
            // pulsing while DOTween has a tween running on its transform.
            var marks = EngineLoop.Objects().Where(o => o.activeInHierarchy && o.GetComponent<CautionMarkScript>() != null)
                .Select(o => o.name + (DOTween.IsTweening(o.transform) ? " (pulsing)" : "")).ToList();
            s.AppendLine(string.Format("stars: {0}; all-complete button: {1}; caution marks: {2}", stars.Count == 0 ? "hidden" : string.Join(", ", stars),
                ui.allcomBtm.gameObject.activeInHierarchy ? "shown" : "none", marks.Count == 0 ? "none" : string.Join(", ", marks)));
            if (ui.isWindowOpen)
            {
                // The shown animal, its icon and its mini present are each found as the first
                // entry whose object is active.
                SSController_Collec animal = csm.animalMng.animalSSList.FirstOrDefault(a => a.gameObject.activeSelf);
                CollecSprite icon = csm.animalMng.collecSpriteList.FirstOrDefault(c => c.ditailTextLbl.gameObject.activeSelf);
                UISprite mini = csm.presentMng.presentMiniSpriteList.FirstOrDefault(sp => sp.gameObject.activeSelf);
                FriendlyCircle_Field gauge = csm.presentMng.friendlycircle;
                // The animation is printed as the Idle/etc. state its number maps to. A gauge fill
                // of 0.456 is printed as 46%.
                s.AppendLine(string.Format("detail: {0} \"{1}\", animation {2}, text \"{3}\", {4}", animal == null ? "none" : animal.name, ui.nameLbl_Detail.text,
                    animal == null ? "none" : (SSControllerScript.SS_AnimState)animal.SS_PartsRoot.AnimationNo + (animal.SS_PartsRoot.AnimationCheckPlay() ? "" : " (stopped)"),
                    icon == null ? "" : icon.ditailTextLbl.text,
                    gauge.gameObject.activeSelf ? "friendship gauge " + Math.Round(gauge.circleSprite.fillAmount * 100) + "%" : mini != null ? "present " + mini.spriteName : "no present"));
            }
            // The settings line is written only while a CreditManager exists, and the volumes come
            // from the shared SoundManager.
            CreditManager credit = UnityEngine.Object.FindObjectOfType<CreditManager>();
            if (credit != null)
            {
                s.AppendLine(string.Format("settings: sound BGM {0}, SE {1}; background animation {2}",
                    SoundManager.Instance.volumeLevel_BGM, SoundManager.Instance.volumeLevel_SE, credit.animToggleBtn.value ? "on" : "off"));
            }
        }
    }
}
