// The scenes, built in code as the editor would lay them out: placeholder objects without art, the
// src/ components on them with their fields wired, clips with their events, and the patterns.
using System;
using System.Linq;
using PathologicalGames;
using UnityEngine;

public static class Scene
{
	/// <summary>
	/// Half the tunnel's size: the planes sit at plus or minus (Width + 1) and (Height + 1), the
	/// corner triggers at plus or minus Width and Height, and LevelManager receives both values as
	/// its constraints.
	/// </summary>
	const float Width = 10f, Height = 6f;
	/// <summary>
	/// Shared by the HUD's achievement prompt and the game over screen; Run sets it before it calls
	/// Hud and GameOver, and both read it there.
	/// </summary>
	static Transform achievementEffect;

	/// <summary>
	/// The parent is set before the position, so x, y and z are relative to the parent; with no
	/// parent, they are world coordinates.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// The optional setter fills the new component's fields before the component is returned, so
	/// calls can chain.
	/// </summary>
	static T Add<T>(this GameObject go, Action<T> set = null) where T : Component, new()
	{
		var c = go.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	static GameObject Hidden(this GameObject go) { go.SetActive(false); return go; }

	/// <summary>
	/// Labels start with empty text unless given some, and Display skips empty labels.
	/// </summary>
	static UILabel Label(string name, Transform parent, string text = "") => Make(name, parent).Add<UILabel>(l => l.text = text);

	/// <summary>
	/// Each event is a pair of a time in the clip and the name of the method to call.
	/// </summary>
	static AnimationClip Clip(string name, float length, Action<float> curve, params (float, string)[] events) =>
		new AnimationClip(name, length, events) { curve = curve };

	/// <summary>
	/// Adds one Animation component that holds every given clip.
	/// </summary>
	static Animation Clips(this GameObject go, params AnimationClip[] clips)
	{
		var a = go.Add<Animation>();
		foreach (var c in clips) a.AddClip(c);
		return a;
	}

	/// <summary>A panel that its TweenAlpha fades in and out; the handlers run at either end of a fade.</summary>
	static UIPanel Panel(string name, Transform parent, float alpha, params Action[] onFinished)
	{
		var go = Make(name, parent);
		// The tween factor and the panel alpha start equal, so a panel made with alpha 0 starts
		// transparent, and a panel made with 1 starts opaque.
		go.Add<TweenAlpha>(t => { t.tweenFactor = alpha; t.onFinished.AddRange(onFinished); });
		return go.Add<UIPanel>(p => p.alpha = alpha);
	}

	/// <summary>
	/// The collider's depth defaults to 30 along z unless d is given.
	/// </summary>
	static GameObject Box(string name, string tag, Transform parent, float x, float y, float z, float w, float h, float d = 30f)
	{
		var go = Make(name, parent, x, y, z);
		go.tag = tag;
		go.Add<BoxCollider>(b => b.size = new Vector3(w, h, d));
		return go;
	}

	static GameObject Pickup(Transform parent, float x, float y, float z, float w = 6f, float h = 4f) =>
		Box("PickUp", "MultiplierPickUps", parent, x, y, z, w, h);

	static GameObject Block(Transform parent, float x, float y, float z, string tag = "Blocks", float w = 6f, float h = 4f) =>
		Box("Block", tag, parent, x, y, z, w, h);

	/// <summary>
	/// Sets are spaced 200 apart along z: set 1 at 0, set 2 at 200, set 3 at 400. Each has
	/// callPosition 400 and no random clips.
	/// </summary>
	static BlockSet Set(Transform pattern, int index, bool last)
	{
		var set = Make("Set" + index, pattern, 0, 0, 200 * (index - 1));
		return set.Add<BlockSet>(b => { b.isLastSet = last; b.callPosition = 400; b.randomClip = new string[0]; });
	}

	/// <summary>
	/// A level's pattern of three sets: one random optional pickup of each set on the ground lane, one random
	/// optional block of the later sets on the ceiling lane, and permanent ones on those lanes.
	/// </summary>
	static Transform Pattern(string name, bool pause, bool levelNine)
	{
		// Every set gets a ground pickup at z 0 and another at z 60; sets 2 and 3 also get ceiling
		// blocks at z 0 and 60, and set 3 adds a permanent pickup and block at z 120.
		var root = Make(name);
		root.Add<MovingPlatformManager>();
		for (int i = 1; i <= 3; i++)
		{
			var set = Set(root.transform, i, i == 3);
			var t = set.transform;
			// The setters run inside Add during this iteration, so the captured i and t still hold
			// this set's values.
			set.gameObject.Add<PickUpRandomizer>(r =>
			{
				r.pickUps = new[] { Pickup(t, 0, -Height, 0), Pickup(t, 0, -Height, 60) };
				r.permanentPickup = i == 3 ? new[] { Pickup(t, 0, -Height, 120) } : new GameObject[0];
			});
			if (i > 1)
				set.gameObject.Add<BlockRandomizer>(r =>
				{
					r.blocks = new[] { Block(t, 0, Height, 0), Block(t, 0, Height, 60) };
					r.permanentBlocks = i == 3 ? new[] { Block(t, 0, Height, 120) } : new GameObject[0];
				});
		}
		var sets = root.GetComponentsInChildren<BlockSet>();
		// Only PatternB pauses: its second BlockSet found waits 1 at position 260.
		if (pause) { sets[1].pauseTime = 1f; sets[1].pausePosition = 260; }
		if (levelNine)
		{
			// The SlowMo box and the final pickup each span 24 by 16 (2 * Width + 4 by 2 * Height
			// + 4), so they cover the whole cross-section of the tunnel.
			Box("SlowMo", "SlowMo", sets[0].transform, 0, 0, -60, 2 * Width + 4, 2 * Height + 4);
			// The final pickup is a permanent one of its set, shown again each time the pool reuses the pattern;
			// a ceiling block stands inside the slow motion.
			sets[0].GetComponent<PickUpRandomizer>().permanentPickup = new[] { Box("FinalPickUp", "FinalMultiplierPickUp", sets[0].transform, 0, 0, 60, 2 * Width + 4, 2 * Height + 4) };
			// sets[0] has no BlockRandomizer, so this block belongs to no randomizer's list.
			Block(sets[0].transform, 0, Height, 0);
		}
		// The prefab's transform is what the pools and the tutorial manager are given.
		return root.MakePrefab().transform;
	}

	/// <summary>A tutorial step's pattern: one set that calls the next copy of itself once it has passed, its pickups shown again each time.</summary>
	static Transform TutorialPattern(string name, Action<Transform> fill)
	{
		var root = Make(name);
		root.Add<MovingPlatformManager>();
		var set = Set(root.transform, 1, true);
		// A callPosition of 0 makes the single set call the next copy of its pattern.
		set.callPosition = 0;
		// fill must run before the PickUpRandomizer is added, because the setter collects every
		// MultiplierPickUps box under the set at that moment.
		fill(set.transform);
		set.gameObject.Add<PickUpRandomizer>(r =>
		{
			r.pickUps = new GameObject[0];
			r.permanentPickup = set.GetComponentsInChildren<BoxCollider>().Select(b => b.gameObject).Where(g => g.tag == "MultiplierPickUps").ToArray();
		});
		return root.MakePrefab().transform;
	}

	static Transform Effect(string name, float life, bool pooled, Action<GameObject> more = null)
	{
		var go = Make(name);
		go.Add<ParticleSystem>(p => p.duration = life);
		// Pooled effects despawn themselves after their life; the others use ShurikenAutoDestruct
		// instead.
		if (pooled) go.Add<ShurikenSelfDespawn>(s => s.lifeTime = life);
		else go.Add<ShurikenAutoDestruct>();
		more?.Invoke(go);
		return go.MakePrefab().transform;
	}

	/// <summary>
	/// Nine colours, one for each level: red rises and green falls in ninths, and blue stays 0.5,
	/// so level 1 is about (0.11, 0.89, 0.5) and level 9 is (1, 0, 0.5).
	/// </summary>
	static Color[] LevelColours() => Enumerable.Range(1, 9).Select(i => new Color(i / 9f, 1 - i / 9f, 0.5f)).ToArray();

	/// <summary>Builds a scene: main, demo, demo-menu, quickstart or blur.</summary>
	public static void Build(string kind, bool touch, bool tilt, bool alphaCheck)
	{
		// The name is checked before Engine.Load, so Program's catch receives the
		// ArgumentException and exits with 2.
		if (!new[] { "main", "demo", "demo-menu", "quickstart", "blur" }.Contains(kind)) throw new ArgumentException("Unknown scene " + kind);
		Engine.Load(() =>
		{
			// The blur scene contains only a plane with the Blur material and its BlurControl: no
			// alpha check and no run.
			if (kind == "blur")
			{
				var plane = Make("BlurPlane");
				plane.Add<Renderer>(r => r.material = new Material("Blur"));
				plane.Add<BlurControl>();
				return;
			}
			// The alpha check's objects are created before everything else in the run.
			if (alphaCheck) AlphaCheck();
			Run(kind, touch, tilt);
		});
	}

	static void AlphaCheck()
	{
		// The camera is hidden, the panel starts at alpha 0 and both labels are hidden;
		// AlphaValidation receives all four.
		var camera = Make("AlphaCamera");
		camera.Add<Camera>();
		var panel = Panel("AlphaPanel", camera.transform, 0f);
		var invalid = Label("InvalidatedLabel", panel.transform, "THIS BUILD IS NO LONGER VALID").gameObject.Hidden();
		var offline = Label("OfflineLabel", panel.transform, "PLEASE CONNECT TO THE INTERNET").gameObject.Hidden();
		camera.Hidden();
		Make("AlphaValidation").Add<AlphaValidation>(a =>
		{
			a.uiCamera = camera; a.tweenAlpha = panel.GetComponent<TweenAlpha>(); a.invalidatedLabel = invalid; a.onlineLabel = offline;
		});
	}

	static void Run(string kind, bool touch, bool tilt)
	{
		// Every scene except quickstart has an intro, which turns the noise effects on and starts
		// the player's movement, controls and interaction disabled.
		bool intro = kind != "quickstart";
		var level = Make("Level");

		// The camera, its effects and the lights.
		var rig = Make("CameraRig", null, 0, 0, -15);
		var turn = Make("CameraRotation", rig.transform);
		var cameraObject = Make("LevelCamera", turn.transform);
		var levelCamera = cameraObject.Add<Camera>(c => c.fieldOfView = 45);
		var fisheye = cameraObject.Add<Fisheye>();
		// Pixelate and analog TV start off; RetroManager and BadBlockFeedback receive them later.
		var pixelate = cameraObject.Add<CC_Pixelate>(p => p.enabled = false);
		var analog = cameraObject.Add<CC_AnalogTV>(p => p.enabled = false);
		var noise = cameraObject.Add<NoiseAndGrain>(n => n.enabled = intro);
		// The UI noise sits on an object named UICamera that has no Camera component.
		var dust = Make("UICamera").Add<NoiseAndGrain>(n => n.enabled = intro);
		rig.Add<FollowCam>(f =>
		{
			f.camTranslationTransform = rig.transform; f.camRotationTransform = turn.transform; f.camTranslationFollowSpeed = 5;
			f.camRotationFollowSpeed = 5; f.initPosition = new Vector3(0, 0, -15); f.normalCamOffset = new Vector3(0, 4, -15);
		});
		// The order top, bottom, left, right is the order DynamicLightModeSwitcher receives the
		// lights in.
		var lights = new[] { "TopLight", "BottomLight", "LeftLight", "RightLight" }.Select(n => Make(n).Add<Light>()).ToArray();

		// The tunnel: four planes that dissolve in, scroll and change material, and the corner triggers.
		var materials = Enumerable.Range(1, 9).Select(i => new Material("Level" + i)).ToArray();
		Renderer Plane(string name, float x, float y)
		{
			// Each plane sits at z 500, starts with a Level1 material fully dissolved (_Cutoff 1),
			// scrolls along the texture's y axis and can swap among the nine level materials.
			var go = Make(name, null, x, y, 500);
			var r = go.Add<Renderer>(renderer => { renderer.material = new Material("Level1"); renderer.material.SetFloat("_Cutoff", 1f); });
			go.Add<TextureAnimator>(t => t.axis = new Vector2(0, 1));
			go.Add<MaterialSwapper>(m => m.materials = materials);
			return r;
		}
		var ground = Plane("Ground", 0, -Height - 1);
		var ceiling = Plane("Ceiling", 0, Height + 1);
		var left = Plane("LeftWall", -Width - 1, 0);
		var right = Plane("RightWall", Width + 1, 0);
		foreach (var (name, x, y) in new[] { ("TopLeftCorner", -Width, Height), ("TopRightCorner", Width, Height), ("BottomLeftCorner", -Width, -Height), ("BottomRightCorner", Width, -Height) })
			Box(name, name, null, x, y, 0, 3, 3, 60);

		// The player: movement, controls, interaction, state and its slam clip, the tilting mesh and hitbox.
		var player = Make("Player", null, 0, -Height, 0);
		player.Add<Rigidbody>();
		Make("RotationReference", player.transform);
		var mesh = Make("Tilt", player.transform);
		mesh.Add<PlayerTiltModel>();
		var hitbox = Make("Hitbox", player.transform);
		var animator = player.Add<Animator>();
		// The slam clip calls its events in time order: charge sound, slam, game start, tutorial
		// start, trigger on spawn, then ToggleAnimator at the end.
		animator.AddClip(Clip("CubeSlam", 1f, null, (0.1f, "PlayChargeSFX"), (0.5f, "PlayCubeSlam"), (0.6f, "StartGame"),
			(0.7f, "StartTutorial"), (0.8f, "ActivateTriggerOnSpawn"), (1f, "ToggleAnimator")));
		var spins = mesh.Add<Animator>();
		// The spin clips belong to the tilting mesh's animator, which PlayerMenuController
		// receives in intro scenes.
		foreach (var spin in new[] { "SpinDown", "SpinUp", "SpinLeft", "SpinRight", "StartGame" }) spins.AddClip(Clip(spin, 0.5f, null));
		var movement = player.Add<PlayerMovementModel>(m =>
		{
			m.meshTransform = mesh.transform; m.translateSpeed = 40; m.speedClamp = 1; m.gravityMagnitude = 60; m.enabled = !intro;
		});
		var controller = player.Add<PlayerController>(c => { c.pm = movement; c.mobileTouch = touch; c.accelerometerEnabled = tilt; c.enabled = !intro; });
		var interaction = player.Add<PlayerBlockInteractionModel>(i =>
		{
			i._animator = animator; i.enabled = !intro;
			// Only the pickup effect is pooled, through EffectsPool; the two heat waves destroy
			// themselves.
			i.pickupMultiplierEffect1 = Effect("PickupEffect", 1f, true, e => e.Add<MultiplierPickupEffect>(p => p.multiplierPickupColour = LevelColours()));
			i.heatWave = Effect("HeatWave", 1f, false);
			i.miniHeatWave = Effect("MiniHeatWave", 0.5f, false);
		});
		player.Add<PlayerStateManager>(s =>
		{
			s.playerMovementModel = movement; s.playerController = controller; s.playerBlockInteractionModel = interaction; s._animator = animator;
		});
		if (intro) player.Add<PlayerMenuController>(p => p._animator = spins);
		// The hitbox collider is created inside this setup, and Display later reads its size.
		hitbox.Add<PlayerBlockCollider>(p => { p.playerBlockInteractionModel = interaction; p.boxCollider = hitbox.Add<BoxCollider>(); });
		Make("FocusLight").Add<PlayerFocusLight>(f => f.player = player.transform);
		Make("ScoreChain", player.transform, 0, 2, 0).Add<ScoreChainDisplayManager>(s => s.textMesh = s.gameObject.Add<TextMesh>());

		// The patterns, their pools and lists.
		var patternA = Pattern("PatternA", false, false);
		// Only PatternB is built with a pause; the two level-nine patterns carry the slow motion
		// and the final pickup.
		var patternB = Pattern("PatternB", true, false);
		var nineA = Pattern("LevelNineA", false, true);
		var nineB = Pattern("LevelNineB", false, true);
		// The order of steps matters: TutorialManager receives them by index further down.
		var steps = new[]
		{
			TutorialPattern("FlipUpPattern", s => { Pickup(s, 0, Height, 0, 2 * Width + 4); Block(s, 0, -Height, 0, "TutorialBlocks", 2 * Width + 4); }),
			TutorialPattern("FlipDownPattern", s => { Pickup(s, 0, -Height, 0, 2 * Width + 4); Block(s, 0, Height, 0, "TutorialBlocks", 2 * Width + 4); }),
			TutorialPattern("MovePattern", s => { Pickup(s, -6, -Height, 0, 4); Block(s, 4, -Height, 0, "TutorialBlocks", 14); }),
			TutorialPattern("WallPattern", s =>
			{
				// The wall step puts a 4 by 12 pickup on the left wall, and its floor and ceiling
				// blocks are 16 wide, 4 less than the tunnel's width.
				Pickup(s, -Width, 0, 0, 4, 2 * Height);
				Block(s, 0, -Height, 0, "TutorialBlocks", 2 * Width - 4);
				Block(s, 0, Height, 0, "TutorialBlocks", 2 * Width - 4);
			}),
			TutorialPattern("MeterPattern", s => Pickup(s, 0, -Height, 0, 2 * Width + 4)),
		};
		// One pool holds all four level patterns.
		var blockPool = Make("BlockPatternPool").Add<SpawnPool>(p => { p.poolName = "BlockPatternPool"; p.prefabs.AddRange(new[] { patternA, patternB, nineA, nineB }); });
		achievementEffect = Effect("AchievementEffect", 2f, true);
		// The effects pool preloads 10 copies and holds the pickup effect and the achievement
		// effect.
		Make("EffectsPool").Add<SpawnPool>(p => { p.poolName = "EffectsPool"; p.preloadAmount = 10; p.prefabs.AddRange(new[] { interaction.pickupMultiplierEffect1, achievementEffect }); });
		BlockPatternPoolList List(int n, params Transform[] patterns) => Make("PoolList" + n).Add<BlockPatternPoolList>(l => l.blockPatterns = patterns);
		// Lists 1 to 8 share patterns A and B, and list 9 uses the two level-nine patterns.
		var lists = Enumerable.Range(1, 8).Select(n => List(n, patternA, patternB)).Append(List(9, nineA, nineB)).ToArray();
		level.Add<BlockPatternManager>(m =>
		{
			// The two spawn points sit ahead of the player, at z 1500 and z 600.
			m.blockPatternSpawnPoint1 = Make("SpawnPoint1", null, 0, 0, 1500).transform;
			m.blockPatternSpawnPoint2 = Make("SpawnPoint2", null, 0, 0, 600).transform;
			m.spawnPool = blockPool;
			// Rigged patterns are on only when the variable is exactly "1".
			m.riggedPatterns = Environment.GetEnvironmentVariable("RIGGED_PATTERNS") == "1";
			m.poolList1 = lists[0]; m.poolList2 = lists[1]; m.poolList3 = lists[2]; m.poolList4 = lists[3]; m.poolList5 = lists[4];
			m.poolList6 = lists[5]; m.poolList7 = lists[6]; m.poolList8 = lists[7]; m.poolList9 = lists[8];
		});

		// The managers of the run and its effects.
		var game = level.Add<GameManager>(g =>
		{
			g.player = player.transform; g.leaderboardIdA = "game"; g.demo = kind == "demo";
			// When the variable is unset or not an integer, TryParse leaves the override at 0.
			int.TryParse(Environment.GetEnvironmentVariable("MULTIPLIER_OVERRIDE"), out g.multiplierOverride);
		});
		level.Add<LevelManager>(l => l.setInitialLevelConstraints = new Vector2(Width, Height));
		level.Add<FOVManager>(f => f.levelCamera = levelCamera);
		level.Add<FishEyeController>(f => f.fisheye = fisheye);
		level.Add<PlaneDissolver>(p => { p.groundPlaneRenderer = ground; p.ceilingPlaneRenderer = ceiling; p.leftPlaneRenderer = left; p.rightPlaneRenderer = right; });
		level.Add<DynamicLightModeSwitcher>(d => { d.topLight = lights[0]; d.bottomLight = lights[1]; d.leftLight = lights[2]; d.rightLight = lights[3]; });
		level.Add<FogColourChanger>(f => f.fogColours = LevelColours());
		level.Add<GamePadAnalogToDigital>();
		level.Add<ScoreoidManager>();
		level.Add<KonamiCodeListener>();
		level.Add<RetroManager>(r => { r.pixelator = pixelate; r.analoguer = analog; });
		level.Add<BadBlockFeedback>(b => b.pixellator = pixelate);
		level.Add<UINoiseManager>(u => { u.noise = noise; u.dust = dust; });

		var ui = Make("UI").transform;
		// The HUD and game over screen are built before HudManager, which receives both panels and
		// the game over manager.
		var (hud, pause) = Hud(ui);
		var gameOver = GameOver(ui, intro);
		Make("Hud").Add<HudManager>(h => { h.gameHudPanel = hud; h.pausePanel = pause; h.gameOverManager = gameOver; });
		// The demo adds a message label under the game over panel.
		if (kind == "demo") Label("DemoMessage", gameOver.transform).gameObject.Add<DemoGameOverMessage>(d => d.messageLabel = d.GetComponent<UILabel>());
		if (kind == "demo-menu")
		{
			// The demo menu starts hidden; DemoManager receives its score label.
			var menu = Make("DemoMenu", ui);
			var score = Label("DemoScore", menu.transform);
			Label("DemoPrompt", menu.transform, "PRESS ENTER TO PLAY AGAIN");
			menu.Hidden();
			Make("Demo").Add<DemoManager>(d => { d.player = interaction; d.gameManager = game; d.scoreLabel = score; d.demoMenu = menu; });
		}
		// The tutorial's instructions, prompt and final message.
		var tutorial = Make("TutorialUI", ui).transform;
		// Each instruction is a hidden label under TutorialUI.
		GameObject Step(string name, string text) => Label(name, tutorial, text).gameObject.Hidden();
		var promptPanel = Panel("TutorialPromptPanel", tutorial, 0f);
		var prompt = Label("TutorialPrompt", promptPanel.transform);
		Make("Tutorial").Add<TutorialManager>(t =>
		{
			t.stepOneInstruction = Step("StepOne", "PRESS UP TO FLIP");
			t.stepTwoInstruction = Step("StepTwo", "PRESS LEFT OR RIGHT TO MOVE");
			t.stepThreeInstruction = Step("StepThree", "HOLD A SIDE INTO A CORNER TO RIDE THE WALL");
			t.stepFourInstruction = Step("StepFour", "COLLECT CUBES TO FILL THE METER");
			t.stepFiveInstruction = Step("StepFive", "GET READY");
			// The prompt clip's curve drives the prompt panel's alpha directly.
			t.tutorialPromptLabel = prompt; t.tutorialPromptAnimator = prompt.gameObject.Clips(Clip("Prompt", 1.5f, p => promptPanel.alpha = p < 1 ? 1 : 0));
			// Step one uses two sets (flip up, then flip down); steps two to four use the move,
			// wall and meter patterns.
			t.step1BlockSet1 = steps[0]; t.step1BlockSet2 = steps[1]; t.step2BlockSet1 = steps[2]; t.step3BlockSet1 = steps[3]; t.step4BlockSet1 = steps[4];
			t.finalMessages = new[] { "FLAWLESS CALIBRATION", "CALIBRATION COMPLETE WITH ERRORS" };
			// The final message label sits under the step-five instruction.
			t.finalMessageLabel = Label("FinalMessage", t.stepFiveInstruction.transform);
		});
		// Quickstart gets a StartRunButton and no menus.
		if (!intro)
		{
			Make("StartRun").Add<StartRunButton>();
			return;
		}
		Menus(ui, levelCamera, steps);
	}

	/// <summary>The HUD and pause panels with their displays and buttons, and the achievement prompt.</summary>
	static (UIPanel, UIPanel) Hud(Transform ui)
	{
		// The HUD panel starts at alpha 1 but, like the pause panel, is disabled below.
		var panel = Panel("GameHud", ui, 1f);
		var hud = panel.transform;
		Label("Score", hud).gameObject.Add<ScoreDisplay>(s => s.scoreLabel = s.GetComponent<UILabel>());
		Label("Multiplier", hud).gameObject.Add<MultiplierDisplay>();
		var meter = Make("Meter", hud);
		meter.Add<MultiplierMeterDisplay>(m =>
		{
			m.multiplierMeterSprite = Make("MeterBar", meter.transform).Add<UISprite>();
			m.multiplierBoxSprite = Make("MultiplierBox", meter.transform).Add<UI2DSprite>();
			m.multiplierMeterBackgroundSprite = Make("MeterBackground", meter.transform).Add<UISprite>();
			m.multiplierMeterFeedbackSprite = Make("MeterFeedback", meter.transform).Add<UISprite>();
			m.meterColour = LevelColours();
		});
		Make("ScoreFlash", hud).Add<ScoreFeedback>(f => { f.gameObject.Add<UISprite>(); f.tweenAlpha = f.gameObject.Add<TweenAlpha>(); f.tweenScale = f.gameObject.Add<TweenScale>(); });
		Make("MultiplierFlash", hud).Add<MultiplierFeedback>(f => { f.gameObject.Add<UISprite>(); f.tweenAlpha = f.gameObject.Add<TweenAlpha>(); f.tweenScale = f.gameObject.Add<TweenScale>(); });
		var toBeat = Label("ScoreToBeat", hud);
		// The score-to-beat label plays its own show clip.
		toBeat.gameObject.Add<ScoreToBeatManager>(s => { s.scoreToBeatLabel = toBeat; s._anim = s.gameObject.Clips(Clip("ShowScoreToBeat", 1f, null)); });
		// The MAX label starts hidden, and MaxFeedbackController receives it.
		var max = Label("Max", hud, "MAX").gameObject.Hidden();
		Make("MaxFeedback").Add<MaxFeedbackController>(m => m.maxFeedbackSprite = max);
		var pause = Make("PauseButton", hud);
		var pauseButton = pause.Add<PauseButton>();
		var pausePanel = Panel("PausePanel", ui, 1f);
		// Both are laid out hidden, as HudManager keeps them until a run.
		panel.enabled = pausePanel.enabled = false;
		Label("Paused", pausePanel.transform, "PAUSED");
		var resume = Make("ResumeButton", pausePanel.transform);
		// The pause button toggles the pause and then shows the pause panel; the resume button
		// toggles it back and shows the HUD again.
		pause.Add<UIButton>(b => b.onClick.AddRange(new Action[] { pauseButton.TogglePause, () => HudManager.Instance.ShowPausePanel() }));
		resume.Add<UIButton>(b => b.onClick.AddRange(new Action[] { pauseButton.TogglePause, () => HudManager.Instance.ShowGameHudPanel() }));

		// The achievement prompt starts transparent, and its clip's curve sets its alpha.
		var prompt = Panel("AchievementPrompt", ui, 0f);
		var box = Make("PromptBox", prompt.transform);
		prompt.gameObject.Add<AchievementPromptManager>(a =>
		{
			// The level announcement voice-over event fires at 0.5 in the prompt clip.
			a.promptAnimator = a.gameObject.Clips(Clip("NewAchievementPrompt", 1.5f, p => prompt.alpha = p < 1 ? 1 : 0, (0.5f, "PlayLevelAnnouncementVoiceOver")));
			a.multiplierLabel = Label("PromptLevel", prompt.transform);
			a.multiplierAchievementEffect = achievementEffect;
			a.multiplierBoxTransform = box.transform;
		});
		return (panel, pausePanel);
	}

	/// <summary>Game over, its content on the page at -1620, and its menu: Replay, and Menu where the scene has a title.</summary>
	static GameOverManager GameOver(Transform ui, bool intro)
	{
		var panel = Panel("GameOver", ui, 0f);
		var go = panel.gameObject;
		// The content page sits at x -1620, and ShowGameOver puts it back there on every step of
		// the clip.
		var content = Make("Content", go.transform, -1620);
		var arrows = new[] { "LeftArrow", "RightArrow" }.Select(n => Make(n, go.transform).Add<UISprite>()).ToArray();
		var manager = go.Add<GameOverManager>(g =>
		{
			g.gameOverPanel = panel;
			// ShowGameOver checks the multiplier achievement, then the high score, and at its end
			// activates navigation and starts listening for input; HideGameOver stops listening.
			g.gameOverAnimation = go.Clips(
				Clip("GameOverHidden", 0.01f, p => panel.alpha = 0),
				Clip("ShowGameOver", 1.5f, p => { panel.alpha = p; content.transform.localPosition = new Vector3(-1620, 0, 0); }, (0.5f, "CheckMultiplierAchievement"), (0.6f, "CheckHighScoreAchievement"),
					(1.5f, "ActivateNavigations"), (1.5f, "StartListeningForGameOverScoreMenuInputs")),
				Clip("HideGameOver", 0.5f, p => panel.alpha = 1 - p, (0.5f, "StopListeningForGameOverScoreMenuInputs")));
			g.scoreLabel = Label("GameOverScore", content.transform);
			g.scoreBackgroundLabel = Label("GameOverScoreBackground", content.transform);
			g.highScoreLabel = Label("GameOverHighScore", content.transform);
			g.highScoreBackgroundLabel = Label("GameOverHighScoreBackground", content.transform);
			g.multiplierLabel = Label("GameOverMultiplier", content.transform);
			g.contentRoot = content.transform;
			g.leftArrow = arrows[0]; g.rightArrow = arrows[1];
			g.multiplierAchievementEffect = achievementEffect;
			g.multiplierBoxTransform = Make("GameOverMultiplierBox", content.transform).transform;
		});
		// The game over panel stays disabled until it is shown.
		panel.enabled = false;
		var menu = Make("GameOverMenu", go.transform);
		var selectionBox = Make("GameOverSelectionBox", menu.transform);
		var replay = Label("Replay", menu.transform, "REPLAY").gameObject;
		// A Menu entry exists only in intro scenes, so quickstart's game over menu offers Replay
		// alone.
		var toMenu = intro ? Label("Menu", menu.transform, "MENU").gameObject : null;
		var navigation = menu.Add<MenuNavigation>(m =>
		{
			m.navigationMenu = NavigationMenu.gameOverMenu; m.selections = intro ? new[] { replay.transform, toMenu.transform } : new[] { replay.transform }; m.buttons = new GameObject[0];
			m.selectionBoxTransform = selectionBox.transform; m.selectionBoxAnimation = selectionBox.Clips(Clip("Pulse", 0.3f, null));
		});
		replay.Add<ReplayButton>(r => r.menuNavigation = navigation);
		// Without a Menu entry, no MenuButton is added.
		toMenu?.Add<MenuButton>(r => r.menuNavigation = navigation);
		Make("HighScoreBanner", go.transform).Add<HighScoreBannerManager>(h => h._animation = h.gameObject.Clips(Clip("ShowNewHighScore", 2f, null)));
		return manager;
	}

	static void Menus(Transform ui, Camera levelCamera, Transform[] steps)
	{
		// Sign-in, then the title with its looping menu.
		var signIn = Panel("SignIn", ui, 1f);
		var input = Make("NameInput", signIn.transform).Add<UIInput>();
		var signInManager = signIn.gameObject.Add<SignInManager>(m =>
		{
			m.tweenAlpha = signIn.GetComponent<TweenAlpha>(); m.uiPanel = signIn; m.uiInput = input;
			m.confirmedNameLabel = Label("ConfirmedName", signIn.transform);
			m.signInAnimator = signIn.gameObject.Clips(Clip("HideSignIn", 1f, null, (1f, "HideSignIn")));
		});
		// Submitting the name field calls the sign-in manager.
		input.onSubmit.Add(signInManager.SubmitSignInInformation);

		var title = Panel("Title", ui, 0f);
		title.gameObject.Add<MainTitleManager>(m =>
		{
			m.mainTitleRoot = title.gameObject;
			m.mainTitleAnimator = title.gameObject.Clips(
				Clip("ShowTitleScreen", 1f, p => title.alpha = p, (0.2f, "PlayVelociboxSFXOnce"), (1f, "ActivateNavigations")),
				Clip("HideTitleScreen", 0.5f, p => title.alpha = 1 - p, (0.5f, "TriggerEndOfAnimation")),
				Clip("HideTitleScreenAndShowTutorial", 0.5f, p => title.alpha = 1 - p, (0.5f, "TriggerEndOfAnimation")));
		});
		var titleMenu = Make("TitleMenu", title.transform);
		// The seven items keep this order, and the buttons below are attached by index.
		var items = new[] { "Play", "Leaderboard", "Settings", "Statistics", "Achievements", "Credits", "Quit" }.Select(n => Make(n, titleMenu.transform)).ToArray();
		var loop = titleMenu.Add<LoopMenuNavigation>(l =>
		{
			l.navigationMenu = NavigationMenu.mainMenu; l.selections = items.Select(i => i.transform).ToArray(); l.selectionID = 1001;
			l.selectionLabel = Label("Selection", titleMenu.transform, "PLAY");
			l.selectionBoxAnimation = Make("SelectionBox", titleMenu.transform).Clips(Clip("Pulse", 0.3f, null));
		});
		items[0].Add<PlayGameButton>(b => b.menuNavigation = loop);
		items[1].Add<LeaderboardButton>(b => b.menuNavigation = loop);
		items[2].Add<SettingsButton>(b => b.menuNavigation = loop);
		items[3].Add<StatisticsButton>(b => b.menuNavigation = loop);
		items[4].Add<AchievementsButton>(b => b.menuNavigation = loop);
		items[5].Add<CreditsButton>(b => b.menuNavigation = loop);
		items[6].Add<QuitButton>();

		var instructions = Panel("Instructions", ui, 0f);
		Label("InstructionsText", instructions.transform, "PRESS ENTER TO START");
		instructions.gameObject.Add<InstructionsManager>(m => m.instructionsAnimator = instructions.gameObject.Clips(
			Clip("TutorialHidden", 0.01f, p => instructions.alpha = 0),
			Clip("ShowTutorial", 0.5f, p => instructions.alpha = p, (0.5f, "StartListeningForInputs")),
			Clip("HideTutorialAndStartGame", 0.5f, p => instructions.alpha = 1 - p, (0.5f, "StartPlayerCubeSlam"))));

		// Settings with its menu and the field of view button.
		SettingsManager settings = null;
		// The handlers read settings only when a fade finishes, so it must be assigned before
		// then; it is assigned right after the menu is built.
		var settingsPanel = Panel("Settings", ui, 0f, () => settings.ActivateNavigations(), () => settings.StartListeningForInputs());
		var settingsMenu = Make("SettingsMenu", settingsPanel.transform);
		// The order is Sound, Music, Tutorial, Back, matching the indexes used for the buttons.
		var options = new[] { ("Sound", "SOUND"), ("Music", "MUSIC"), ("Tutorial", "TUTORIAL"), ("BackButton", "BACK") }
			.Select(o => Label(o.Item1, settingsMenu.transform, o.Item2).gameObject).ToArray();
		var settingsBox = Make("SettingsSelectionBox", settingsMenu.transform);
		var navigation = settingsMenu.Add<MenuNavigation>(m =>
		{
			m.navigationMenu = NavigationMenu.settingsMenu; m.selections = options.Select(o => o.transform).ToArray(); m.buttons = new GameObject[0];
			m.selectionBoxTransform = settingsBox.transform; m.selectionBoxAnimation = settingsBox.Clips(Clip("Pulse", 0.3f, null));
		});
		settings = settingsPanel.gameObject.Add<SettingsManager>(m => { m.tweenAlpha = settingsPanel.GetComponent<TweenAlpha>(); m.uiPanel = settingsPanel; m.menuNavigation = navigation; });
		GameObject Check(GameObject option) => Label(option.name + "Check", option.transform, "ON").gameObject;
		options[0].Add<SoundToggleButton>(b => b.checkMark = Check(options[0]));
		options[1].Add<MusicToggleButton>(b => b.checkMark = Check(options[1]));
		options[2].Add<TutorialToggleButton>(b => b.checkMark = Check(options[2]));
		options[3].Add<BackButton>(b => { b.menuNavigation = navigation; b.managerScript = settings; });
		var fov = Make("FOVButton", settingsPanel.transform);
		// The label's starting text matches the field of view of 45 that the level camera is
		// given.
		var fovButton = fov.Add<FieldOfVisionButton>(f => { f._camera = levelCamera; f.buttonLabel = Label("FOVLabel", fov.transform, "FOV: 45"); });
		fov.Add<UIButton>(b => b.onClick.Add(fovButton.ToggleFieldOfVision));

		// Statistics, achievements and credits.
		StatisticsManager statistics = null;
		var statisticsPanel = Panel("Statistics", ui, 0f, () => statistics.StartListeningForInputs());
		UILabel Stat(string name) => Label(name, statisticsPanel.transform);
		statistics = statisticsPanel.gameObject.Add<StatisticsManager>(m =>
		{
			// Statistics is given the settings menu's navigation.
			m.tweenAlpha = statisticsPanel.GetComponent<TweenAlpha>(); m.uiPanel = statisticsPanel; m.menuNavigation = navigation;
			m.highscoreLabel = Stat("HighScoreStat"); m.topMultiplierLabel = Stat("TopMultiplierStat"); m.totalPlaytimeLabel = Stat("TotalPlayTimeStat");
			m.totalSessionsLabel = Stat("SessionsStat"); m.averageSessionLabel = Stat("AverageSessionStat"); m.cubesCollectedLabel = Stat("CubesStat");
		});
		AchievementsManager achievements = null;
		var achievementsPanel = Panel("Achievements", ui, 0f, () => achievements.StartListeningForInputs());
		achievements = achievementsPanel.gameObject.Add<AchievementsManager>(m =>
		{
			m.tweenAlpha = achievementsPanel.GetComponent<TweenAlpha>(); m.uiPanel = achievementsPanel;
			m.gridAnimation = achievementsPanel.gameObject.Clips(Clip("ShowAchievements", 0.5f, null));
			m.achievementOnColor = new Color(1f, 0.8f, 0f); m.achievementOffColor = Color.grey; m.achievementTextOffColor = Color.grey;
			// Nine badges and nine labels, numbered LEVEL 1 to LEVEL 9.
			m.achievementSprites = Enumerable.Range(1, 9).Select(i => Make("Badge" + i, achievementsPanel.transform).Add<UI2DSprite>()).ToArray();
			m.achievementLabels = Enumerable.Range(1, 9).Select(i => Label("BadgeLabel" + i, achievementsPanel.transform, "LEVEL " + i)).ToArray();
		});
		CreditsManager credits = null;
		var creditsPanel = Panel("Credits", ui, 0f, () => credits.StartListeningForInputs());
		Label("CreditsText", creditsPanel.transform, "MADE BY ITS DEVELOPERS");
		credits = creditsPanel.gameObject.Add<CreditsManager>(m => { m.tweenAlpha = creditsPanel.GetComponent<TweenAlpha>(); m.uiPanel = creditsPanel; });

		// The leaderboard's ten rows and the loading screen.
		LeaderboardManager board = null;
		var boardPanel = Panel("Leaderboard", ui, 0f, () => board.StartListeningForInputs());
		// Ten leaderboard rows, each with a background sprite that Display reads to mark the
		// player's row, and a colour tween towards (1, 0.8, 0).
		var rows = Enumerable.Range(0, 10).Select(i =>
		{
			var row = Make("Row" + i, boardPanel.transform);
			return row.Add<LeaderboardNode>(n =>
			{
				n.backgroundSprite = row.Add<UISprite>(); n.uiColor = row.Add<TweenColor>(c => c.to = new Color(1f, 0.8f, 0f));
				n.rankingLabel = Label("Rank" + i, row.transform); n.nameLabel = Label("Name" + i, row.transform); n.scoreLabel = Label("Points" + i, row.transform);
			});
		}).ToArray();
		board = boardPanel.gameObject.Add<LeaderboardManager>(m => { m.panelAlphaTween = boardPanel.GetComponent<TweenAlpha>(); m.uiPanel = boardPanel; m.leaderboardNodes = rows; });
		// The loading screen starts transparent and has its own manager.
		var loading = Panel("Loading", ui, 0f);
		Label("LoadingText", loading.transform, "LOADING");
		loading.gameObject.Add<LoadingManager>(m => { m.tweenAlpha = loading.GetComponent<TweenAlpha>(); m.uiPanel = loading; });

	}
}
