/*
 * "FieldScene" as its scene file would build it: the managers with their references and tuning,
 * the game camera, the dialogue window with its button groups, the fill bar, the backgrounds, the
 * item prototype, one animal object per form, and every button, input and transition wired to the
 * handler the scripts leave for the scene. The objects are made in the order the scripts need
 * (FieldPositionCache before ItemCache, AnimalManager before FieldSceneManager).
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
    /// Builds the field scene's object tree in code, gives each script its references and tuning
    /// numbers, and lets a caller find or describe what is on screen. Build makes the camera first,
    /// because the position cache is computed from it. It then creates the sound clips, the NGUI
    /// dialogue and buttons, the fill bar, the logo, the backgrounds, the item cache, the touch
    /// manager and the animals. The question manager, the transitions and FieldSceneManager follow,
    /// and FieldSceneManager is handed the camera, managers and transitions made earlier. Helpers
    /// build the item prototype, each animal, the five background environments and the
    /// day/night-tinted sprites. Target and Describe look up the live FieldSceneManager to return a
    /// world object by keyword or lines of text about the field.
    /// </summary>
    static class FieldScene
    {
        /// <summary>Shows the debug button that erases the save (FieldSceneManager.debug_appearDeleatBtn).</summary>
        public static bool DebugDeleteButton;

        public static void Build()
        {
            BasicTextObj basicText = GameData.BasicText();
            ItemTextObj itemText = GameData.ItemText();

            Camera cam = Kit.Add<Camera>("GameCamera", null, 0, 0, "MainCamera");
            // The camera must be at z -10 before the position cache is filled, because
            // ViewportToWorldPoint uses its transform.
            cam.transform.localPosition = new Vector3(0, 0, -10);

            FieldPositionCache posCache = Kit.Add<FieldPositionCache>("FieldPositionCache");
            // Six points along viewport height 0.86, at x 0.15, 0.29, 0.43, 0.57, 0.71 and 0.85,
            // one world unit in front of the camera.
            for (int i = 0; i < 6; i++) posCache.sleepPosList_bird.Add(cam.ViewportToWorldPoint(new Vector3(0.15f + 0.14f * i, 0.86f, 1f)));
            // Viewport x -0.1 and 1.1 lie just outside the left and right edges of the screen.
            posCache.farAwayStartPos_L = cam.ViewportToWorldPoint(new Vector3(-0.1f, 0.78f, 1f));
            posCache.farAwayStartPos_R = cam.ViewportToWorldPoint(new Vector3(1.1f, 0.78f, 1f));

            SoundClips_Field clips = Kit.Add<SoundClips_Field>("SoundClips");
            // Every public field of SoundClips_Field is filled with the clip named after that
            // field. Adding a field therefore adds a lookup by that name.
            foreach (var f in typeof(SoundClips_Field).GetFields()) f.SetValue(clips, Kit.Clip(f.Name));

            FriendryPointMng friendly = Kit.Add<FriendryPointMng>("FriendryPointMng");

            // The NGUI side.
            GameObject uiroot = Kit.Obj("UIRoot");
            Transform ui = uiroot.transform;

            SystemTextBack textBack = Kit.TextBack(ui);
            InputParent_Area nameArea = Kit.NameArea(ui);
            // Passing true finds the input even while the name area is inactive. Its onSubmit is
            // wired to the question manager further down.
            UIInput nameInput = nameArea.GetComponentInChildren<UIInput>(true);

            InputParent_OkBtn okParent = Kit.Add<InputParent_OkBtn>("OkButtons", ui);
            okParent.Objects.Add(Kit.PopButton("OkButton", okParent.transform, "OK"));

            InputoParent_YesNo yesNoParent = Kit.Add<InputoParent_YesNo>("YesNoButtons", ui);
            yesNoParent.Objects.Add(Kit.PopButton("YesButton", yesNoParent.transform, "Yes"));
            yesNoParent.Objects.Add(Kit.PopButton("NoButton", yesNoParent.transform, "No"));

            InputParent_Choice choiceParent = Kit.Add<InputParent_Choice>("ChoiceButtons", ui);
            // Three choice buttons are made, each with a label that carries SelectQLabel, in the
            // order they are added to Objects.
            for (int i = 1; i <= 3; i++)
            {
                GameObject choice = Kit.PopButton("ChoiceButton" + i, choiceParent.transform, null);
                Kit.Label("ChoiceLabel" + i, choice.transform).gameObject.AddComponent<SelectQLabel>();
                choiceParent.Objects.Add(choice);
            }

            // The menu button gets its real onClick at the end of Build, once FieldSceneManager
            // exists.
            MenuBtnScript menuBtn = Kit.Button("MenuButton", ui, "Menu", null, 250, 500).gameObject.AddComponent<MenuBtnScript>();
            CallBtnScript movieBtn = Kit.Button("MovieAdButton", ui, "Call", null, -250, 500).gameObject.AddComponent<CallBtnScript>();
            // The lambda calls AllDelete on whatever save manager SuperManager holds at the moment
            // of the click.
            UIButton deleteBtn = Kit.Button("DeleteSaveButton", ui, "Delete save", () => SuperManager.Instance.saveMng.AllDelete(), 0, 540);

            WhistleScript whistle = Kit.Add<WhistleScript>("Whistle", ui);
            whistle.sprites = Kit.List(Kit.SpriteObj("whistle", whistle.transform), Kit.SpriteObj("whistle_note", whistle.transform));

            FriendlyCircle_Field circle = Kit.Add<FriendlyCircle_Field>("FriendlyCircle", ui, 0, 0, null, false);
            circle.circleSprite = Kit.UISprite("friendly_circle", circle.transform);

            FilbarScript fillBar = Kit.Add<UIWidget>("FillBar", ui, 0, 450).gameObject.AddComponent<FilbarScript>();
            fillBar.frontSprite = Kit.UISprite("fillbar_front_H", fillBar.transform);
            fillBar.backSprite = Kit.UISprite("fillbar_back", fillBar.transform);
            // The particle parent sits 200 to the left, half of the 400 sprite width set below.
            fillBar.ptcParentObj = Kit.Obj("FillBarPtcParent", fillBar.transform, -200, 0);
            fillBar.fillBarPtc = Kit.Particle("fillbar_ptc", fillBar.transform, false);
            fillBar.percentLbl_jp = Kit.Label("PercentLabel_jp", fillBar.transform, "", 0, -30);
            fillBar.percentLbl_en = Kit.Label("PercentLabel_en", fillBar.transform, "", 0, -30);
            fillBar.barPtcParent = Kit.Add<BarEmptyPtcParent>("BarEmptyPtc", ui);
            // Three empty-bar particles are made, with a delay of 0.1 set next.
            for (int i = 0; i < 3; i++) fillBar.barPtcParent.emptyPtcsList.Add(Kit.Particle("bar_empty_ptc" + i, fillBar.barPtcParent.transform));
            fillBar.barPtcParent.delay = 0.1f;
            fillBar.spriteWidth = 400;
            fillBar.fillSpeedParSecond = 2;
            fillBar.maxFriendColor = new Color(1, 0.5f, 0.5f, 1);

            LogoAnimScript logo = Kit.Add<LogoAnimScript>("Logo", ui, 0, 200);
            // The letters sit at x 0, 80 and 160, because i runs from 1 to 3.
            for (int i = 1; i <= 3; i++) logo.logoCList.Add(Kit.UISprite("logo_c" + i, logo.transform, -80 + 80 * i, 0));
            // Every letter starts transparent. Describe reports the logo as shown only once the
            // first letter's alpha rises above zero.
            foreach (UISprite c in logo.logoCList) c.alpha = 0;
            logo.interval = 0.2f;

            // Both sit in the dialogue window, which hides them as it closes.
            MyAppsLinkMng myApps = Kit.MyApps(textBack.transform, MyAppsLinkMng.AdPlace.CautionWindow);
            // The close button calls the app-link window's own close handler.
            Kit.Button("MyAppsClose", myApps.transform, "Close", myApps.ClowseWindow, 0, -120);

            UIButton stampBtn = Kit.Button("LineStampButton", textBack.transform, "Stamps", null, 0, -100);
            LineStampAdBtn lineStamp = stampBtn.gameObject.AddComponent<LineStampAdBtn>();
            lineStamp.stampUrl = "https://stamps.example.com/creature";
            // Set replaces onClick, so a click goes to PushBtn.
            EventDelegate.Set(stampBtn.onClick, lineStamp.PushBtn);

            GameObject presents = Kit.Obj("Presents", ui, 0, 100);
            // Each form's present sprite is named number + "present" and starts at zero scale, so
            // nothing shows until something scales it up.
            foreach (Form f in Form.All) Kit.UISprite(f.number + "present", presents.transform).transform.localScale = new Vector3(0, 0, 1);

            // The UI manager collects the dialogue window, the input groups, the buttons, the fill
            // bar and the labels made above.
            UIManagr uiMng = Kit.Add<UIManagr>("UIManager", ui);
            uiMng.systemTextBack = textBack;
            uiMng.systemTextBack_btm = textBack.frame_btm;
            uiMng.systemTextLbl = textBack.sysTextLbl;
            uiMng.Debug_deleteBtn = deleteBtn;
            uiMng.nameInputLbl = nameArea.lbl;
            uiMng.uiInputScript = nameInput;
            uiMng.inputParent_NameArea = nameArea;
            uiMng.inputParent_OkBtn = okParent;
            uiMng.inputParent_YesNoBtn = yesNoParent;
            uiMng.inputParent_ChoiceBtn = choiceParent;
            uiMng.menuBtnScript = menuBtn;
            uiMng.call_MovieAdBtn = movieBtn;
            uiMng.whistleSprite = whistle;
            uiMng.friendlyCircle_Field = circle;
            uiMng.fillBarScript = fillBar;
            uiMng.getItemNumLbl = Kit.Label("PointsLabel", ui, "0", -250, 450);
            uiMng.debug_FriendlyLbl = Kit.Label("FriendshipLabel", ui, "", 0, 0, false);
            uiMng.bornNameLbl_jp = Kit.Label("BornNameLabel_jp", ui, "", 0, 250);
            uiMng.bornNameLbl_en = Kit.Label("BornNameLabel_en", ui, "", 0, 250);
            uiMng.endingNameLbl_jp = Kit.Label("EndingNameLabel_jp", ui, "", 0, 250);
            uiMng.endingNameLbl_en = Kit.Label("EndingNameLabel_en", ui, "", 0, 250);
            uiMng.creditLbl = Kit.Label("CreditLabel", ui, "（クレジット）このゲームを作った人たち", 0, 0, false);
            uiMng.creditLbl_en = Kit.Label("CreditLabel_en", ui, "(Credits) The people who made this game", 0, 0, false);
            // The app-link window is passed as the UISprite on its own object.
            uiMng.myAppsFrame = myApps.GetComponent<UISprite>();
            uiMng.lineStampAdBtn = lineStamp;

            // The world.
            BackEnvironmentManager back = Kit.Add<BackEnvironmentManager>("Background");
            SpriteRenderer cover = Kit.SpriteObj("BackCover", back.transform, 0, 0, null, false);
            // The cover starts black and fully transparent.
            cover.color = new Color(0, 0, 0, 0);
            Kit.Set(back, "backCover", cover);
            back.backCover_over = Kit.SpriteObj("BackCoverOver", back.transform, 0, 0, null, false);
            back.groundFrontFlowerParent = Kit.Obj("GroundFrontFlowers", back.transform);
            Kit.SpriteObj("front_flower", back.groundFrontFlowerParent.transform, 0, -500);
            back.logoParent = logo;
            // Environments returns the five backgrounds in a fixed order, each already tagged with
            // its enum value.
            back.backEnvironmentList = Environments(back.transform);

            ParticleSystem snowFront = Kit.Particle("snow_front", back.transform);
            ParticleSystem snowBack = Kit.Particle("snow_back", back.transform);

            ItemCache itemCache = Kit.Add<ItemCache>("Items");
            itemCache.interAdFreqency = 5;
            // Each item kind gets a one-sprite list.
            itemCache.moneySpriteList = Kit.List(Kit.Sprite("money"));
            itemCache.chocoSpriteList = Kit.List(Kit.Sprite("choco"));
            itemCache.heartSpriteList = Kit.List(Kit.Sprite("heart"));
            itemCache.adSpriteList = Kit.List(Kit.Sprite("adPaper"));
            // The prototype is made only after the sprite lists are set, because it takes its
            // first sprite from moneySpriteList[0].
            itemCache.itemSprite = ItemPrototype(itemCache);

            TouchManager touch = Kit.Add<TouchManager>("TouchManager");
            touch.trailRender = Kit.Obj("TouchTrail", touch.transform);
            touch.touchPtc = Kit.Particle("touch_ptc", touch.transform);

            AnimalManager animalMng = Kit.Add<AnimalManager>("AnimalManager");
            animalMng.ssView = Kit.Obj("ssView", animalMng.transform);
            // One animal object is made per form, and all of them share the same presents parent.
            foreach (Form f in Form.All) Animal(f, animalMng.ssView.transform, presents);
            animalMng.lightSprite = Kit.SpriteObj("GrowLight", animalMng.transform, 0, 0, null, false);
            animalMng.lightSprite.gameObject.AddComponent<GrowLight>();
            Kit.SpriteObj("light_ray1", animalMng.lightSprite.transform);
            Kit.SpriteObj("light_ray2", animalMng.lightSprite.transform);
            animalMng.growthPtc = Kit.Particle("growth_ptc", animalMng.transform, true, 1);
            animalMng.growthPtc_ending = Kit.Particle("growth_ptc_ending", animalMng.transform, true, 1);
            animalMng.heartOpenPtc = Kit.Particle("heart_open_ptc", animalMng.transform, true, 1);
            animalMng.heart_present = Kit.SpriteObj("Hearts", animalMng.transform, 0, 0, null, false);
            animalMng.heart_present.gameObject.AddComponent<HeartScript>();
            Kit.Particle("heart_ptc", animalMng.heart_present.transform);
            // The present box starts at y 5000, far above the view, and Target("present") ignores
            // this box.
            animalMng.presentSprite = Kit.SpriteObj("PresentBox", animalMng.transform, 0, 5000, "Present");
            // It gets a 120 by 120 collider.
            animalMng.presentSprite.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(120, 120);
            animalMng.presentSprite.gameObject.AddComponent<PresentBoxScript>();
            animalMng.itemTextObj = itemText;
            animalMng.farawayAngry_Duration = 30f;
            animalMng.serchOdd = 333; animalMng.sleepOdd = 333; animalMng.farawayOdd = 331;
            animalMng.returnTimesFrequency = 3;
            animalMng.maxTouchInterval_Sleep = 1.5f;
            animalMng.limitTouchCountToAngry_Sleep = 6;
            animalMng.limitChaneReActionTimes = 5;
            animalMng.chaneReActon_Duration = 3f;
            // Each of these two groups of four values adds up to 1000.
            animalMng.sleepOdd_Full = 250; animalMng.farAwayOdd_Full = 250; animalMng.around_Full = 250; animalMng.danceOdd_Full = 250;
            animalMng.sleepOdd_Empty = 200; animalMng.smallAround_Empty = 300; animalMng.farAwayOdd_Empty = 200; animalMng.danceOdd_Empty = 300;
            animalMng.emptySubActionOdd = 30f;
            animalMng.MaxDanceDuraiton = 60f; animalMng.MinDanceDuraiton = 20f;

            Q_Manager qMng = Kit.Add<Q_Manager>("Q_Manager");
            qMng.gameObject.AddComponent<InputStringCheckClass>();
            qMng.uiMng = uiMng;
            // The answer list comes from the shared game data.
            qMng.AnswersList = GameData.AnswersList();
            qMng.frameTweenDuration = 0.3f;
            qMng.basicTextObj = basicText;
            qMng.itemTextObj = itemText;
            // In this scene, submitting the name input calls Q_Manager.SubmitName.
            EventDelegate.Set(nameInput.onSubmit, qMng.SubmitName);

            EMTransition toCollec = Kit.Add<EMTransition>("ToCollecTransition");
            EMTransition reload = Kit.Add<EMTransition>("ReloadTransition");
            MirilioIconManager mirilio = Kit.Add<MirilioIconManager>("MirilioIcons");

            FieldSceneManager fsm = Kit.Add<FieldSceneManager>("FieldSceneManager");
            // The debug flag is copied here, once, at build time.
            fsm.debug_appearDeleatBtn = DebugDeleteButton;
            fsm.gameCamera = cam;
            fsm.uiroot = uiroot;
            fsm.fieldPosCache = posCache;
            fsm.qMng = qMng;
            fsm.backEnvironmentMng = back;
            fsm.itemCache = itemCache;
            fsm.animalMng = animalMng;
            fsm.clips = clips;
            fsm.uiMng = uiMng;
            fsm.touchMng = touch;
            fsm.friendlyMng = friendly;
            fsm.snowPtc_front = snowFront;
            fsm.snowPtc_back = snowBack;
            fsm.mirilioIconMng = mirilio;
            fsm.toCollecSceneTransition = toCollec;
            fsm.reLoadTransition = reload;
            // The thresholds run 0, 5 and then rise by 25 each step up to 180.
            fsm.toNextItemPointNumList = Kit.List(0, 5, 30, 55, 80, 105, 130, 155, 180);
            // Each transition loads its scene only after its animation has completed, so the scene
            // change never cuts the animation short.
            toCollec.onTransitionComplete = fsm.LoadCollecScene;
            reload.onTransitionComplete = fsm.LoadFieldScene;
            // The menu button is wired last, because CloseScene belongs to FieldSceneManager,
            // which is created just above.
            EventDelegate.Set(menuBtn.GetComponent<UIButton>().onClick, fsm.CloseScene);
        }

        static SpriteRenderer ItemPrototype(ItemCache itemCache)
        {
            // isOriginal marks this object as the prototype.
            SpriteRenderer sr = Kit.SpriteObj("item", itemCache.transform, 0, 0, "Item", false);
            // The prototype starts with the money sprite at half scale and a 100 by 100 collider.
            sr.sprite = itemCache.moneySpriteList[0];
            sr.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            sr.gameObject.AddComponent<Rigidbody2D>();
            sr.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(100, 100);
            ItemScript item = sr.gameObject.AddComponent<ItemScript>();
            item.itemCache = itemCache;
            item.isOriginal = true;
            item.shadow = Kit.SpriteObj("shadow", sr.transform, 0, -40);
            item.pickptc = Kit.Particle("pick_ptc", sr.transform);
            return sr;
        }

        static SSControllerScript Animal(Form f, Transform parent, GameObject presents)
        {
            // Animals start at (0, -150), the same point that growingPos is set to below.
            GameObject go = Kit.Obj(f.number + "_" + f.gene + "_" + f.chara, parent, 0, -150, "ssController");
            go.AddComponent<BoxCollider2D>().size = new Vector2(160, 160);
            SSControllerScript ss = go.AddComponent<SSControllerScript>();
            Transform root = Kit.Add<Script_SpriteStudio_PartsRoot>("ss_root", go.transform).transform;
            foreach (string part in new[] { "part_body", "part_head", "part_face", "part_Melody" }) Kit.Add<SpriteBase>(part, root);
            Kit.SpriteObj("surprise", go.transform, 40, 90, "surprise");
            ss.redSurpriseSprite = Kit.SpriteObj("red_surprise", go.transform, 40, 90);
            ss.hobeniSprites = Kit.List(Kit.SpriteObj("hobeni", go.transform, 0, 20));
            SpriteRenderer hasItem = Kit.SpriteObj("has_item", go.transform, 0, 0, null, false);
            // The HasItemScript is stored through Kit.Set rather than a direct field assignment.
            Kit.Set(ss, "hasItemScript", hasItem.gameObject.AddComponent<HasItemScript>());
            ss.number = f.number;
            ss.generation = f.gene;
            ss.animalChara = f.chara;
            ss.environment = f.env;
            ss.presentParent = presents;
            // Each animal is given its own fresh save-data object.
            ss.detailSaveData = new AnimalDetailSaveData();
            ss.defaultScale = 1f;
            ss.defaultSpeed = 300f;
            ss.mustFlip = true;
            ss.growingPos = new Vector2(0, -150);
            ss.itemPosOffset = new Vector3(0, 60, 0);
            ss.hasItemLocalPos = new Vector3(0, 60, -1);
            ss.fingerChaseOffset = new Vector3(0, 80, 0);
            ss.presentGetEasy = 1f;
            ss.friendPtGetEasy = 1f;
            return ss;
        }

        static List<BackAnimManager> Environments(Transform parent)
        {
            var list = new List<BackAnimManager>();

            // Each environment is created through the same Kit.Add call with a false final
            // argument. Describe takes the first one whose object is active.
            BackAnimMng_underG underG = Kit.Add<BackAnimMng_underG>("Env_UnderGround", parent, 0, 0, null, false);
            underG.groundSprite = TimedSprite("underground", underG.transform);
            list.Add(underG);

            BackAnimMng_Sea sea = Kit.Add<BackAnimMng_Sea>("Env_Sea", parent, 0, 0, null, false);
            TimedSprite("sea_sky", sea.transform, 0, 300);
            sea.wavetop1 = Kit.SpriteObj("wavetop1", sea.transform, -100, 0);
            sea.wavetop2 = Kit.SpriteObj("wavetop2", sea.transform, 0, -20);
            sea.wavetop3 = Kit.SpriteObj("wavetop3", sea.transform, 100, -40);
            sea.wavetop1_far = Kit.SpriteObj("wavetop1_far", sea.transform, -100, 150);
            sea.wavetop2_far = Kit.SpriteObj("wavetop2_far", sea.transform, 0, 140);
            sea.wavetop3_far = Kit.SpriteObj("wavetop3_far", sea.transform, 100, 130);
            list.Add(sea);

            BackAnimMng_Rvr river = Kit.Add<BackAnimMng_Rvr>("Env_River", parent, 0, 0, null, false);
            TimedSprite("river_bank", river.transform, 0, 200);
            river.river1 = Kit.SpriteObj("river1", river.transform, 0, 0);
            // The two river strips start 640 apart. Each scrolls from x 640 to -640 at speed 40
            // and is given the other strip as a reference.
            river.river2 = Kit.SpriteObj("river2", river.transform, 640, 0);
            RiverWave wave1 = river.river1.gameObject.AddComponent<RiverWave>();
            RiverWave wave2 = river.river2.gameObject.AddComponent<RiverWave>();
            wave1.startPos = wave2.startPos = new Vector3(640, 0, 0);
            wave1.endPos = wave2.endPos = new Vector3(-640, 0, 0);
            wave1.speed = wave2.speed = 40f;
            wave1.otherRiver = river.river2.gameObject;
            wave2.otherRiver = river.river1.gameObject;
            DOTweenPath fish = Kit.SpriteObj("river_fish", river.transform, -200, -50).gameObject.AddComponent<DOTweenPath>();
            // The fish path runs between x -200 and 200 at height -50.
            fish.wps = Kit.List(new Vector3(-200, -50, 0), new Vector3(200, -50, 0));
            list.Add(river);

            BackAnimMng_Forest forest = Kit.Add<BackAnimMng_Forest>("Env_Forest", parent, 0, 0, null, false);
            TimedSprite("forest_sky", forest.transform, 0, 300);
            forest.tree_3thParents = Kit.List(Kit.SpriteObj("tree_far", forest.transform, -200, 200).gameObject);
            forest.tree_2thParents = Kit.List(Kit.SpriteObj("tree_mid", forest.transform, 200, 100).gameObject);
            forest.tree_1thParents = Kit.List(Kit.SpriteObj("tree_near", forest.transform, -250, 0).gameObject);
            CloudScript cloud = Kit.SpriteObj("forest_cloud", forest.transform, 0, 400).gameObject.AddComponent<CloudScript>();
            // The cloud moves at speed 20 and is sent back to x 500 on reaching x -500.
            cloud.Speed = 20f; cloud.endXpos = -500f; cloud.returnXpos = 500f;
            list.Add(forest);

            BackAnimMng_ground ground = Kit.Add<BackAnimMng_ground>("Env_Ground", parent, 0, 0, null, false);
            TimedSprite("ground_sky", ground.transform, 0, 300);
            ground.flower_2thParents = Kit.List(Kit.SpriteObj("flower_far", ground.transform, 150, 50).gameObject);
            ground.flower_1thParents = Kit.List(Kit.SpriteObj("flower_near", ground.transform, -150, -50).gameObject);
            CloudStream stream = Kit.SpriteObj("ground_cloud", ground.transform, 0, 420).gameObject.AddComponent<CloudStream>();
            stream.startXPos = 500f; stream.endXPos = -500f; stream.speed = 20f;
            list.Add(ground);

            // The enum values are set after all five objects are built. Describe prints the active
            // environment from this value.
            underG.backEnvironment = BackEnvironmentManager.EnvironmentEnum.UnderGround;
            sea.backEnvironment = BackEnvironmentManager.EnvironmentEnum.Sea;
            river.backEnvironment = BackEnvironmentManager.EnvironmentEnum.River;
            forest.backEnvironment = BackEnvironmentManager.EnvironmentEnum.Forest;
            ground.backEnvironment = BackEnvironmentManager.EnvironmentEnum.Ground;
            return list;
        }

        /// <summary>A sprite tinted for day or night (BackSprites).</summary>
        static SpriteRenderer TimedSprite(string name, Transform parent, float x = 0, float y = 0)
        {
            // The sprite is tinted white by day and a dark blue-grey at night.
            SpriteRenderer sr = Kit.SpriteObj(name, parent, x, y);
            BackSprites tint = sr.gameObject.AddComponent<BackSprites>();
            tint.datimeColor = new Color(1, 1, 1, 1);
            tint.nightColor = new Color(0.3f, 0.3f, 0.5f, 1);
            return sr;
        }

        /// <summary>The world object `tap` and `hold` aim at: the creature, an item on the field, the present box, or any object by name.</summary>
        public static GameObject Target(string name)
        {
            FieldSceneManager fsm = UnityEngine.Object.FindObjectOfType<FieldSceneManager>();
            if (fsm == null) return null;
            // Returns null while no animal is current.
            if (name == "animal") return fsm.animalMng.currentActiveAnimal == null ? null : fsm.animalMng.currentActiveAnimal.gameObject;
            if (name == "item")
            {
                // Picks the first active item on the field that is not already being collected.
                ItemScript item = fsm.itemCache.itemList.FirstOrDefault(i => i.isActiveFlag && i.gameObject.activeInHierarchy && !i.isGetTweening);
                return item == null ? null : item.gameObject;
            }
            if (name == "present")
            {
                // Finds any other active object that carries PresentBoxScript, leaving out the
                // animal manager's own box.
                return EngineLoop.Objects().FirstOrDefault(o => o.activeInHierarchy && o.GetComponent<PresentBoxScript>() != null && o != fsm.animalMng.presentSprite.gameObject);
            }
            return null;
        }

        /// <summary>What the player sees on the field.</summary>
        public static void Describe(StringBuilder s)
        {
            FieldSceneManager fsm = UnityEngine.Object.FindObjectOfType<FieldSceneManager>();
            if (fsm == null) return;
            SoundManager sound = SoundManager.Instance;
            BackEnvironmentManager back = fsm.backEnvironmentMng;
            // The shown background is the first environment whose object is active.
            BackAnimManager env = back.backEnvironmentList.FirstOrDefault(e => e.gameObject.activeSelf);
            s.AppendLine(string.Format("field: {0}, state {1}, BGM {2} (volume {3}), SE volume {4}",
                fsm.dayNight, fsm.currentSceneState, sound.currentBGM == null ? "none" : sound.currentBGM.name, sound.volumeLevel_BGM, sound.volumeLevel_SE));
            s.AppendLine(string.Format("background: {0}{1}, cover {2}, logo {3}, snow {4}",
                env == null ? "none" : env.backEnvironment.ToString(), back.isBackAnimationStop ? " (animated)" : " (still)",
                back.isCoverVisible ? "on" : "off", back.logoParent.logoCList[0].alpha > 0 ? "shown" : "hidden", fsm.snowPtc_front.isPlaying ? "falling" : "none"));
            SSControllerScript animal = fsm.animalMng.currentActiveAnimal;
            // The creature line is written only while the current animal is active in the
            // hierarchy.
            if (animal != null && animal.gameObject.activeInHierarchy)
            {
                s.AppendLine(string.Format("creature: {0} \"{1}\" ({2}, {3}), {4}, animation {5}{6}, at {7}, friendship {8}%{9}",
                    animal.number, animal.nickName, animal.generation, animal.animalChara, fsm.animalMng.currentAnimalState,
                    (SSControllerScript.SS_AnimState)animal.SS_PartsRoot.AnimationNo, animal.SS_PartsRoot.AnimationCheckPlay() ? "" : " (stopped)",
                    (Vector2)animal.transform.position, Math.Round(animal.detailSaveData.friendlyAmount, 1), animal.isAngryStating ? ", angry" : ""));
            }
            var items = fsm.itemCache.itemList.Where(i => i.isActiveFlag && i.gameObject.activeInHierarchy).ToList();
            s.AppendLine(string.Format("items on the field: {0}{1}", items.Count,
                items.Count == 0 ? "" : " (" + string.Join(", ", items.GroupBy(i => i.GetComponent<SpriteRenderer>().sprite.name).Select(g => g.Key + " x" + g.Count())) + ")"));
            FilbarScript bar = fsm.uiMng.fillBarScript;
            // Bar fill is printed as a percentage together with the front sprite's name, or as
            // hidden while the bar is inactive.
            s.AppendLine(string.Format("points: {0}, to next growth {1}, bar {2}", fsm.totaltemPoints, fsm.NeedPoinToNextGrowth(),
                bar.gameObject.activeInHierarchy ? Math.Round(bar.frontSprite.fillAmount * 100) + "% (" + bar.frontSprite.spriteName + ")" : "hidden"));
            // A sign is listed only if it exists, is visible and has at least one renderer with
            // alpha above 0.01. A null present target is dropped.
            var signs = new Dictionary<string, GameObject> { { "whistle", fsm.uiMng.whistleSprite.gameObject }, { "hearts", fsm.animalMng.heart_present.gameObject }, { "present box", Target("present") } }
                .Where(e => e.Value != null && Game.Visible(e.Value) && e.Value.GetComponentsInChildren<SpriteRenderer>().Any(r => r.color.a > 0.01f));
            s.AppendLine("also shown: " + (signs.Any() ? string.Join(", ", signs.Select(e => e.Key)) : "none"));
        }
    }
}
