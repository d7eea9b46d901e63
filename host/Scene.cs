// The scene that Unity would load and the prefabs it would find under Resources. Scenes and prefabs
// are engine assets, so they are made here in code, with blank placeholder art and plain inspector
// values; every field that a script touches is set.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Scene
{
    /// <summary>
    /// Amplitude of the bread's swing: the level clips move it between y = 2 and y = -2.
    /// </summary>
    public const float SwingHeight = 2f;

    public static void Build()
    {
        Engine.Build(() =>
        {
            new GameObject("GameManager").AddComponent<GameManager>();
            // UI Root is a root object with Camera as its child; the camera's transform parents
            // the background and the movie panel.
            Transform camera = Node("Camera", Node("UI Root", null).transform).transform;

            // Created inactive so the UIManager component's fields below are filled before
            // SetActive(true) wakes it, since Unity runs Awake on an inactive object only when it
            // is activated.
            GameObject ui = Node("UIManager", null, false);
            UIManager uiManager = ui.AddComponent<UIManager>();
            // Three placeholder background sprites that carry only names.
            uiManager.mBGArr = new[] { new Sprite { name = "bg0" }, new Sprite { name = "bg1" }, new Sprite { name = "bg2" } };
            uiManager.mBG = Node("Background", camera).AddComponent<UI2DSprite>();
            // Tips() both builds the tips object and registers it as prefabs/Tips, so this field
            // and the registered prefab are one and the same object.
            uiManager.mTips = Tips();
            ui.SetActive(true);

            new GameObject("SDKManager").AddComponent<SDKManager>();
            GameObject share = new GameObject("ShareManager");
            share.AddComponent<cn.sharesdk.unity3d.ShareSDK>();
            share.AddComponent<ShareManager>();

            // Same inactive-then-activate order as UIManager: the audio source and the six named
            // placeholder clips are in place before the object wakes.
            GameObject music = Node("MusicManager", null, false);
            MusicManager musicManager = music.AddComponent<MusicManager>();
            musicManager.mAudioSource = music.AddComponent<AudioSource>();
            musicManager.mHitWallAudioClip = new AudioClip { name = "hit_wall" };
            musicManager.mBreadRecordClip = new AudioClip { name = "bread_record" };
            musicManager.mLifeAddClip = new AudioClip { name = "life_add" };
            musicManager.mLifeReduceClip = new AudioClip { name = "life_reduce" };
            musicManager.mShootClip = new AudioClip { name = "shoot" };
            musicManager.mStartClip = new AudioClip { name = "game_start" };
            music.SetActive(true);

            new GameObject("UserDataManager").AddComponent<UserDataManager>();

            GameObject movie = Node("MoviePanel", camera, false);
            MoviePanel moviePanel = movie.AddComponent<MoviePanel>();
            moviePanel.mMovieAnimator = movie.AddComponent<Animator>();
            // Indexing the controller creates a clip on first use, so these lines define the two
            // states and give each 2 s instead of the default 1 s.
            moviePanel.mMovieAnimator.runtimeAnimatorController["game_start"].length = 2f;
            moviePanel.mMovieAnimator.runtimeAnimatorController["over"].length = 2f;
            // Played before the object is activated, so the panel starts in game_start at time 0.
            moviePanel.mMovieAnimator.Play("game_start");
            movie.SetActive(true);

            // The remaining prefabs are registered by path; prefabs/Tips is registered inside
            // Tips(), and prefabs/dog_ani inside Dog(), which GamePanel() calls.
            Resources.Register("prefabs/dog_aniStart", DogAniStart());
            Resources.Register("Panel/StartPanel", StartPanel());
            Resources.Register("Panel/SelectLevelPanel", SelectLevelPanel());
            Resources.Register("Panel/GamePanel", GamePanel());
            Resources.Register("Panel/RevivePanel", RevivePanel());
            Resources.Register("Panel/AccountPanel", AccountPanel());
            Resources.Register("Panel/GetRewardPanel", GetRewardPanel());
            Resources.Register("Panel/SkinPanel", SkinPanel());
        });
    }

    /// <summary>
    /// A null parent leaves the object at the root; objects start active unless the caller passes
    /// false.
    /// </summary>
    static GameObject Node(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    static UILabel Label(string name, Transform parent, string text = "")
    {
        UILabel label = Node(name, parent).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    static UISprite Sprite(string name, Transform parent, bool active = true)
    {
        return Node(name, parent, active).AddComponent<UISprite>();
    }

    static GameObject Tips()
    {
        GameObject root = Node("Tips", null);
        Tips tips = root.AddComponent<Tips>();
        tips.mBG = root.AddComponent<UISprite>();
        tips.mTipsLabel = Label("Label", root.transform);
        // The two positions Tips is given: (0, -100, 0) and the origin.
        tips.mOringinalPos = new Vector3(0, -100, 0);
        tips.mTargetPos = Vector3.zero;
        Resources.Register("prefabs/Tips", root);
        return root;
    }

    static GameObject DogAniStart()
    {
        GameObject root = Node("dog_aniStart", null);
        // Looping lets the start animation's time wrap instead of stopping at its end.
        root.AddComponent<Animator>().runtimeAnimatorController["btn_start_idle"].loop = true;
        return root;
    }

    static GameObject StartPanel()
    {
        GameObject root = Node("StartPanel", null);
        StartPanel panel = root.AddComponent<StartPanel>();
        // The start animation's parent is a child of the panel root.
        panel.mAniParentTra = Node("Ani", root.transform).transform;
        panel.mBestRecordLabel = Label("BestLevel", root.transform);
        panel.mBestScoreLabel = Label("BestScore", root.transform);
        panel.mSkinLock = Sprite("SkinLock", root.transform).gameObject;
        panel.mScoreModeLock = Sprite("ScoreModeLock", root.transform).gameObject;
        UILabel coin = Label("Coin", root.transform);
        // The coin label carries its own ConUnit, whose label field points back at that same
        // label.
        coin.gameObject.AddComponent<ConUnit>().mCoinLabel = coin;
        return root;
    }

    static GameObject SelectLevelPanel()
    {
        GameObject root = Node("SelectLevelPanel", null);
        SelectLevelPanel panel = root.AddComponent<SelectLevelPanel>();
        // Five level buttons, each with a level label, a price label and an outline; the three
        // lists are appended to, not assigned, so the component must create them itself.
        panel.levelLabel = new UILabel[5];
        for (int i = 0; i < 5; i++)
        {
            Transform button = Node("Button" + i, root.transform).transform;
            panel.levelLabel[i] = Label("Level", button);
            panel.mPriceList.Add(Label("Price", button));
            panel.mOutlineList.Add(Sprite("Outline", button));
            // Costs rise by 50 per button: 0, 50, 100, 150, 200, so the first level costs nothing.
            panel.mCoinCost.Add(i * 50);
        }
        return root;
    }

    /// <summary>
    /// The dog's clips end with the events that call DogController's handlers.
    /// </summary>
    static GameObject Dog()
    {
        GameObject root = Node("dog_ani", null);
        Animator animator = root.AddComponent<Animator>();
        // Idle loops; the other dog clips play once at the default 1 s length.
        animator.runtimeAnimatorController["idle"].loop = true;
        string[,] clipEnds = { { "fail_far", "OnHitWallPlayOver" }, { "fail_near", "OnHitBreadPlayOver" }, { "shoot", "OnShootPlayOver" }, { "reload", "OnReloadPlayOver" } };
        for (int i = 0; i < clipEnds.GetLength(0); i++)
        {
            // Each event sits at normalized time 1, the clip's end; for a clip that does not loop,
            // the Animator sends it on the advance that reaches the full length, by method name,
            // to every live script on this object, which is how DogController receives it.
            animator.runtimeAnimatorController[clipEnds[i, 0]].events.Add(new AnimationEvent { time = 1f, functionName = clipEnds[i, 1] });
        }
        DogController dog = root.AddComponent<DogController>();
        dog.mHead1Arr = new[] { Sprite("Head1", root.transform).gameObject };
        dog.mHead2Arr = new[] { Sprite("Head2", root.transform).gameObject };
        dog.mBody1Arr = new[] { Sprite("Body1", root.transform).gameObject };
        dog.mBody2Arr = new[] { Sprite("Body2", root.transform).gameObject };
        // Starts the dog in the looping idle state.
        animator.Play("idle");
        // Registered as prefabs/dog_ani and also returned to GamePanel() as mDogPrefab; both refer
        // to this one object.
        Resources.Register("prefabs/dog_ani", root);
        return root;
    }

    /// <summary>
    /// The bread's level clips swing it through one period of a sine, in line with the dog at 0, 0.5
    /// and 1 of each clip. Every clip starts with an event that switches the boss colliders by its name.
    /// </summary>
    static GameObject Bread(Transform parent)
    {
        GameObject bread = Node("Bread", parent);
        // The bread rests 3 units right of the origin, mirroring the Dog anchor at x = -3 in
        // GamePanel().
        bread.transform.localPosition = new Vector3(3, 0, 0);
        bread.AddComponent<BoxCollider>().size = new Vector3(1, 3, 1);
        Animator animator = bread.AddComponent<Animator>();
        BossColliderController boss = bread.AddComponent<BossColliderController>();
        boss.mbossColliderCellList = new List<BossColliderCell>();
        List<string> states = new List<string> { "idle_bread", "hit" };
        // One state per level: multiples of 10 are named lv<level>dead, the rest by number, so
        // level 7 gives "7" and level 20 gives "lv20dead".
        for (int level = 1; level <= DataManager.MaxLevel; level++)
        {
            states.Add(level % 10 == 0 ? "lv" + level + "dead" : level.ToString());
        }
        // Three boss parts, each a child collider tagged Boss that starts disabled.
        for (int part = 1; part <= 3; part++)
        {
            GameObject box = Node("Boss" + part, bread.transform);
            box.tag = "Boss";
            BoxCollider collider = box.AddComponent<BoxCollider>();
            collider.size = new Vector3(1.5f, 1, 1);
            collider.enabled = false;
            // Names join each multiple of ten with the part number: for part 2, n = 1 gives "102"
            // and n = 3 gives "302". MaxLevel / 10 is integer division, so with fewer than 10
            // levels every part gets an empty list.
            List<string> names = Enumerable.Range(1, DataManager.MaxLevel / 10).Select(n => n * 10 + "" + part).ToList();
            // The same names go into the cell and into the states list, so each part's clips exist
            // on the Animator and carry the switching event below.
            boss.mbossColliderCellList.Add(new BossColliderCell { animationList = names, collider = collider });
            states.AddRange(names);
        }
        foreach (string state in states)
        {
            AnimationClip clip = animator.runtimeAnimatorController[state];
            // The event's time stays 0, the clip start; because Play marks the state fresh, the
            // first advance after Play includes time 0 and sends it, and a looping clip sends it
            // again at the start of every loop.
            clip.events.Add(new AnimationEvent { functionName = "SetBoxColliderByAnimatoinName", stringParameter = state });
            // States starting with a digit are the numbered levels and the boss part names;
            // idle_bread, hit and the lv…dead states neither loop nor swing here.
            if (char.IsDigit(state[0]))
            {
                clip.loop = true;
                // y = 2·sin(2πt) with x fixed at 3: t = 0.25 gives y = 2, t = 0.5 gives 0, t =
                // 0.75 gives -2.
                clip.sample = (go, t) => go.transform.localPosition = new Vector3(3, SwingHeight * Mathf.Sin(t * 2 * Mathf.PI), 0);
            }
        }
        // idle_bread puts the bread back at rest; hit and the lv…dead states set no pose, so the
        // bread stays wherever the last sample left it.
        animator.runtimeAnimatorController["idle_bread"].sample = (go, t) => go.transform.localPosition = new Vector3(3, 0, 0);
        return bread;
    }

    static GameObject GamePanel()
    {
        GameObject root = Node("GamePanel", null);
        GamePanel panel = root.AddComponent<GamePanel>();
        // An empty Dog anchor 6 units left of the bread; the dog prefab itself is a separate root
        // object.
        Node("Dog", root.transform).transform.localPosition = new Vector3(-3, 0, 0);
        panel.mDogPrefab = Dog();
        GameObject bread = Bread(root.transform);
        panel.mBread = bread.transform;
        panel.mBreadAnimator = bread.GetComponent<Animator>();
        panel.mLevelLabel = Label("Level", root.transform);
        panel.touchLabel = Label("Touch", root.transform, "点击屏幕开始").gameObject;
        panel.classicModePanel = Node("Classic", root.transform);
        // Nine life indicators under the classic mode node, each with its own Animator.
        panel.mDogLifeAnimatorArr = new Animator[9];
        for (int i = 0; i < 9; i++)
        {
            panel.mDogLifeAnimatorArr[i] = Sprite("Life" + (i + 1), panel.classicModePanel.transform).gameObject.AddComponent<Animator>();
        }
        panel.scoreModePanel = Node("Score", root.transform);
        panel.mScoreLabel = Label("Score", panel.scoreModePanel.transform);
        panel.mScoreModeCountDownSprite = Sprite("CountDown", panel.scoreModePanel.transform);
        // Five rank sprites start inactive; each scales from 1.5 to the stub TweenScale's default
        // target of 1 over 0.2 s and has a combo unit holding two digit sprites.
        for (int i = 0; i < 5; i++)
        {
            UISprite rank = Sprite("Rank" + i, panel.scoreModePanel.transform, false);
            TweenScale tween = rank.gameObject.AddComponent<TweenScale>();
            tween.from = new Vector3(1.5f, 1.5f, 1);
            tween.duration = 0.2f;
            rank.gameObject.AddComponent<AutoHide>();
            NumUtils num = rank.gameObject.AddComponent<NumUtils>();
            num.mComboUnit = Node("Combo", rank.transform, false);
            num.mNum = new[] { Sprite("Num0", num.mComboUnit.transform), Sprite("Num1", num.mComboUnit.transform) };
            panel.mRankSpriteList.Add(rank.gameObject);
        }
        // The fire effect starts inactive with three sprites under it.
        panel.mFire = Node("Fire", root.transform, false);
        for (int i = 0; i < 3; i++)
        {
            panel.mFireSpriteList.Add(Sprite("Fire" + i, panel.mFire.transform).gameObject);
        }
        return root;
    }

    static GameObject RevivePanel()
    {
        GameObject root = Node("RevivePanel", null);
        // The revive panel is given only its ad button.
        root.AddComponent<RevivePanel>().mADPlayBtn = Node("ADButton", root.transform);
        return root;
    }

    static GameObject AccountPanel()
    {
        GameObject root = Node("AccountPanel", null);
        AccountPanel panel = root.AddComponent<AccountPanel>();
        // The assignment inside the parentheses stores the node in the panel field and yields its
        // transform for the labels below.
        Transform classic = (panel.mClassicModePanel = Node("Classic", root.transform)).transform;
        panel.mCurrentLevelLabel = Label("CurrentLevel", classic);
        panel.mBestLevelLabel = Label("BestLevel", classic);
        // Row writes the two labels straight into the panel's fields through out; the rows of each
        // mode sit at y = -50 and y = -100.
        panel.mFirstPass = Row("FirstPass", classic, -50, "FirstReward", "FirstPassLevel", out panel.mFirstRewardLabel, out panel.mFirstPassLevelLabel);
        panel.mCurrentPass = Row("CurrentPass", classic, -100, "ThisTimeReward", "ThisTimeLevel", out panel.mThisTimeRewardLabel, out panel.mThisTimeLevel);
        Transform score = (panel.mScoreModePanel = Node("Score", root.transform)).transform;
        panel.mCurrentScoreLabel = Label("CurrentScore", score);
        panel.mBestScoreLabel = Label("BestScore", score);
        panel.mFirstGet = Row("FirstGet", score, -50, "FirstGetScore", "FirstScoreReward", out panel.mFirstGetScoreLabel, out panel.mFirstScoreRewardLabel);
        panel.mCurrentGet = Row("CurrentGet", score, -100, "ThisTimeScore", "ThisTimeScoreReward", out panel.mThisTimeScoreLabel, out panel.mThisTimeScoreRewardLabel);
        panel.mAllRewardLabel = Label("AllReward", root.transform);
        panel.mCountDownLabel = Label("FreeGiftCountDown", root.transform);
        panel.mDogLabel = Node("FreeGiftReady", root.transform);
        panel.mBtnShare = Node("ShareButton", root.transform);
        panel.mBtnGet = Node("GetButton", root.transform);
        panel.mBtnBackToStartPanel = Node("BackButton", root.transform);
        panel.mBtnFreeGift = Node("FreeGiftButton", root.transform);
        panel.mBtnRestart = Node("RestartButton", root.transform);
        // Five stage rewards rising by 50, and four score thresholds in ascending order with their
        // coin rewards.
        panel.mStageReward = new[] { 50, 100, 150, 200, 250 };
        panel.mScoreReward = new List<ScoreReward>
        {
            new ScoreReward { score = 100, reward = 20 },
            new ScoreReward { score = 200, reward = 40 },
            new ScoreReward { score = 500, reward = 80 },
            new ScoreReward { score = 1000, reward = 150 }
        };
        return root;
    }

    /// <summary>
    /// A row of the result panel at a height, holding two labels.
    /// </summary>
    static GameObject Row(string name, Transform parent, float y, string first, string second, out UILabel firstLabel, out UILabel secondLabel)
    {
        GameObject row = Node(name, parent);
        row.transform.localPosition = new Vector3(0, y, 0);
        firstLabel = Label(first, row.transform);
        secondLabel = Label(second, row.transform);
        return row;
    }

    static GameObject GetRewardPanel()
    {
        GameObject root = Node("GetRewardPanel", null);
        // The panel scales from half size up to the TweenScale default of 1 over 0.3 s.
        TweenScale tween = root.AddComponent<TweenScale>();
        tween.from = new Vector3(0.5f, 0.5f, 1);
        tween.duration = 0.3f;
        root.AddComponent<TweenScaleWaker>();
        GetRewardPanel panel = root.AddComponent<GetRewardPanel>();
        panel.mCoinNumLabel = Label("CoinNum", root.transform);
        panel.mRewardPercentLabel = Label("RewardPercent", root.transform);
        panel.mADButton = Node("ADButton", root.transform);
        panel.mContinueBtn = Node("ContinueButton", root.transform);
        return root;
    }

    static GameObject SkinPanel()
    {
        GameObject root = Node("SkinPanel", null);
        SkinPanel panel = root.AddComponent<SkinPanel>();
        panel.mHeadMenuBG = Sprite("HeadMenu", root.transform);
        panel.mBodyMenuBG = Sprite("BodyMenu", root.transform);
        panel.mBGMenuBG = Sprite("BGMenu", root.transform);
        panel.mBtnLabel = Label("Button", root.transform);
        // Each call fills the panel's button array, unit array and info list for one kind through
        // out.
        panel.mHeadScroll = Shop(root.transform, "HeadScroll", ItemType.Head, "头部", out panel.mHeadItemBtnArr, out panel.mHeadUnit, out panel.mHeadItemInfoList);
        panel.mBodyScroll = Shop(root.transform, "BodyScroll", ItemType.Body, "身体", out panel.mBodyItemBtnArr, out panel.mBodyUnit, out panel.mBodyItemInfoList);
        panel.mBGScroll = Shop(root.transform, "BGScroll", ItemType.BG, "背景", out panel.mBGItemBtnArr, out panel.mBGUnit, out panel.mBGItemInfoList);
        return root;
    }

    /// <summary>
    /// Three items of one kind; item 0 is free.
    /// </summary>
    static GameObject Shop(Transform parent, string name, ItemType type, string info, out ItemButton[] buttons, out ShopUnit[] units, out List<ItemInfo> infos)
    {
        GameObject scroll = Node(name, parent);
        buttons = new ItemButton[3];
        units = new ShopUnit[3];
        infos = new List<ItemInfo>();
        for (int i = 0; i < 3; i++)
        {
            GameObject item = Node("Item" + i, scroll.transform);
            buttons[i] = item.AddComponent<ItemButton>();
            buttons[i].mChooseMark = Node("Mark", item.transform);
            buttons[i].mChoosOutLine = Sprite("Outline", item.transform);
            units[i] = item.AddComponent<ShopUnit>();
            units[i].nameLabel = Label("Name", item.transform);
            units[i].priceLabel = Label("Price", item.transform);
            units[i].mAlreadyLabel = Label("Owned", item.transform, "已购买").gameObject;
            // Prices are 100 per index (0, 100, 200), so item 0 is free; info joins the kind's
            // text with the index, and itemID equals the index.
            infos.Add(new ItemInfo { info = info + i, price = i * 100, type = type, itemID = i });
        }
        return scroll;
    }
}
