/*
 * Builds in code the objects of two scenes and of a player prefab, using the engine stubs.
 * Register first builds the animator controllers and keeps them in static fields for the later
 * builders. It then builds the player inside Host.Build, registers it as the "Player" resource,
 * and registers MainMenuScene and OmahaScene as builders for the host to call when a scene loads.
 * OmahaScene instantiates the "Player" resource, so Register must run before that scene loads.
 * Assets are blank objects that carry only a name, which is what shows up in printed reports.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.PostProcessing;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// What the game's scene files and prefabs would hold: the scenes "Main Menu" and "Omaha", the
/// resource "Player" and the assets they point at. Art and sound are blank placeholders named
/// after what they stand for.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Both lists are '|'-separated and are handed unchanged to every FadeGUI that Overlay builds.
	/// </summary>
	const string FirstNames = "James|John|Robert|William|Charles|George|Joseph|Frank|Edward|Thomas|Henry|Walter|Harold|Paul|Raymond|Richard|Arthur|Albert|Harry|Donald|Ralph|Louis|Jack|Clarence|Carl|Willie|Howard|Fred|David|Kenneth|Francis|Roy|Earl|Joe|Ernest|Lawrence|Stanley|Anthony|Eugene|Herbert|Alfred|Samuel|Elmer|Leonard|Norman|Russell|Melvin|Bernard|Andrew|Leo|Floyd|Peter|Daniel|Lloyd|Theodore|Michael|Clifford|Vernon|Herman|Chester|Lester|Glenn|Leroy|Cecil|Marvin|Gordon|Milton|Wallace|Vincent|Victor|Lewis|Oscar|Alvin|Martin|Everett|Jesse|Wilbur|Sidney|Maurice|Hugh|Leslie|Allen|Gilbert|Morris|Roland|Dale|Edwin|Harvey|Willard|Lyle|Wayne|Ray|Benjamin|Warren|Curtis|Irving|Nelson|Archie|Cyril";
	const string LastNames = "Smith|Johnson|Williams|Brown|Jones|Miller|Davis|Wilson|Anderson|Taylor|Thomas|Moore|Martin|Jackson|Thompson|White|Harris|Clark|Lewis|Robinson|Walker|Young|Allen|King|Wright|Scott|Hill|Green|Adams|Baker|Nelson|Carter|Mitchell|Roberts|Turner|Phillips|Campbell|Parker|Evans|Edwards|Collins|Stewart|Morris|Murphy|Cook|Rogers|Morgan|Cooper|Peterson|Reed|Bailey|Bell|Kelly|Howard|Ward|Cox|Richardson|Wood|Watson|Brooks|Bennett|Gray|Hughes|Price|Sanders|Myers|Long|Ross|Foster|Powell|Jenkins|Perry|Russell|Sullivan|Fisher|Butler|Barnes|Henderson|Coleman|Simmons|Patterson|Jordan|Reynolds|Hamilton|Graham|Wallace|West|Cole|Hayes|Gibson|Ellis|Stevens|Murray|Ford|Marshall|Owens|McDonald|Harrison|Kennedy|Wells";
	/// <summary>
	/// Index order matters: index 1 is made automatic, the controller at index 2 gets the zoom
	/// state, and index 3 starts unusable in gunsThatCanBeUsed.
	/// </summary>
	static readonly string[] GunNames = { "Garand", "Thompson", "springfield", "M1911" };

	/// <summary>
	/// Kept static because PlayerPrefab and OmahaScene run later and reuse the controllers built in
	/// Register.
	/// </summary>
	static RuntimeAnimatorController intro, standard, explosionClip;
	static RuntimeAnimatorController[] gunControllers;

	/// <summary>
	/// Registers the two scenes and the "Player" resource, as the built game's scene list and
	/// Resources folder would.
	/// </summary>
	public static void Register()
	{
		// One state object is shared by all four gun controllers; it is held while
		// "IsLookingAtMemento" is true.
		var memento = State("LookingAtMemento", "IsLookingAtMemento", true, 0);
		// In each controller Idle comes first, because the stub Animator treats states[0] as the
		// default. Fire lasts 0.1 s. Reload lasts 1.2 s and sends its events at 0, 0.1, 1 and 1.2
		// s.
		gunControllers = new[] { "DefaultController", "ThompsonController", "PickupSniper", "PistolController" }
			.Select(n => Controller(n, State("Idle", null, false, 0), memento,
				State("Fire", "Fire", false, 0.1f, Event(0, "Shoot")),
				State("Reload", "Reload", false, 1.2f, Event(0, "StartReload"), Event(0.1f, "PlayReloadSound"), Event(1, "Reload"), Event(1.2f, "StopReload")))).ToArray();
		// Held while "Zooming" is true and sends ActivateZoom 0 at 0.3 s. When the bool clears,
		// the exit state plays for 0.2 s, sends ActivateZoom 1, and the controller then returns to
		// Idle.
		var zoom = State("Zoom", "Zooming", true, 0.3f, Event(0.3f, "ActivateZoom", 0));
		zoom.exit = State("ZoomOut", null, false, 0.2f, Event(0.2f, "ActivateZoom", 1));
		// Concat builds a new array, so only the "PickupSniper" controller gains the zoom state.
		gunControllers[2].states = gunControllers[2].states.Concat(new[] { zoom }).ToArray();
		// The same object as gunControllers[0], not a copy.
		standard = gunControllers[0];
		// The intro is a single 15 s state that sends ChangeAnimator with 1 at its end.
		intro = Controller("IntroController", State("Intro", null, false, 15, Event(15, "ChangeAnimator", 1)));
		// The blast lasts 1 s, then sends DestroySelf to the explosion object.
		explosionClip = Controller("Explosion", State("Blast", null, false, 1, Event(1, "DestroySelf")));
		GameObject player = null;
		// The prefab is captured through the closure, because Build takes an action rather than
		// returning a value.
		Host.Build(() => player = PlayerPrefab());
		Host.RegisterResource("Player", player);
		Host.RegisterScene("Main Menu", MainMenuScene);
		Host.RegisterScene("Omaha", OmahaScene);
	}

	/// <summary>
	/// The position is set after parenting, so it is relative to the parent; with a null parent it
	/// equals the world position.
	/// </summary>
	static GameObject Make(string name, Transform parent, float x, float y, float z, string tag = "Untagged")
	{
		var go = new GameObject(name) { tag = tag };
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// The scale gives the block its size, and the BoxCollider takes on that scale; blocks are
	/// always root objects.
	/// </summary>
	static GameObject Block(string name, float x, float y, float z, float width, float height, float depth, string tag = "Untagged")
	{
		var go = Make(name, null, x, y, z, tag);
		go.transform.localScale = new Vector3(width, height, depth);
		go.AddComponent<BoxCollider>();
		return go;
	}

	static GameObject Inactive(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// Requires a parameterless constructor; the name is all an asset carries, for example a clip's
	/// name in the sounds report.
	/// </summary>
	static T Asset<T>(string name) where T : Object, new()
	{
		return new T { name = name };
	}

	/// <summary>
	/// Adds one custom style per name, in the order given.
	/// </summary>
	static GUISkin Skin(params string[] styles)
	{
		var skin = Asset<GUISkin>("Skin");
		skin.customStyles = styles.Select(s => new GUIStyle(s)).ToArray();
		return skin;
	}

	static AnimationEvent Event(float time, string functionName, int intParameter = 0)
	{
		return new AnimationEvent { time = time, functionName = functionName, intParameter = intParameter };
	}

	/// <summary>
	/// A held state lasts while its bool parameter is true. The default state passes a null
	/// parameter.
	/// </summary>
	static AnimatorState State(string name, string parameter, bool held, float length, params AnimationEvent[] events)
	{
		return new AnimatorState { name = name, parameter = parameter, held = held, length = length, events = events };
	}

	static RuntimeAnimatorController Controller(string name, params AnimatorState[] states)
	{
		var controller = Asset<RuntimeAnimatorController>(name);
		controller.states = states;
		return controller;
	}

	static void Music()
	{
		var music = Make("Music", null, 0, 0, 0);
		// A music volume of 0.6, below the default 1.
		music.AddComponent<AudioSource>().volume = 0.6f;
		music.AddComponent<Music>().songs = new[] { Asset<AudioClip>("Song1"), Asset<AudioClip>("Song2") };
	}

	static void Detail()
	{
		var detail = Make("Detail", null, 0, 0, 0);
		// Five falling thresholds, matched by index to the five children LOD0 to LOD4 given to
		// DetailSetting.
		detail.AddComponent<LODGroup>().SetLODs(new[] { new LOD(0.6f), new LOD(0.3f), new LOD(0.15f), new LOD(0.07f), new LOD(0.01f) });
		detail.AddComponent<DetailSetting>().LOD12345 = Enumerable.Range(0, 5).Select(i => Make("LOD" + i, detail.transform, 0, 0, 0)).ToArray();
		// A separate root light at a height of 50, used by both scenes through Detail.
		Make("Light", null, 0, 50, 0).AddComponent<Light>();
	}

	/// <summary>
	/// Shared by the menu and by the player root. objToActivate starts empty, and PlayerPrefab
	/// later replaces it.
	/// </summary>
	static FadeGUI Overlay(GameObject go)
	{
		go.AddComponent<AudioSource>();
		var fade = go.AddComponent<FadeGUI>();
		fade.skin = Skin("Black", "Medal Earned");
		fade.loadSkin = Skin("Black", "Loading", "Loading1", "Loading2", "Loading3", "LoadingFill", "LoadingBackground");
		fade.soundObjs = new[] { Asset<AudioClip>("Typing") };
		fade.controllerShit = Asset<Texture>("Controller");
		fade.firstNames = FirstNames;
		fade.lastNames = LastNames;
		fade.objToActivate = new GameObject[0];
		return fade;
	}

	static void MainMenuScene()
	{
		var menuObject = Make("MainMenu", null, 0, 0, 0);
		menuObject.AddComponent<AudioSource>();
		var menu = menuObject.AddComponent<MainMenu>();
		menu.skin = Skin("Bars", "LongTitle", "Title", "Background", "Play", "Options", "Quit", "Medals", "Back", "Detail", "Textures");
		menu.black = Asset<Texture>("Black");
		menu.buttonPress = Asset<AudioClip>("ButtonPress");
		menu.reject = Asset<AudioClip>("Reject");
		// Six medals, each described in two lines; medalInfo has the same length.
		menu.medalInf = new[]
		{
			new MedalInfo { info = new[] { "Reach the end", "of the landing" } },
			new MedalInfo { info = new[] { "Finish without", "a single death" } },
			new MedalInfo { info = new[] { "Kill 15", "enemies" } },
			new MedalInfo { info = new[] { "Carry a", "wounded soldier" } },
			new MedalInfo { info = new[] { "Die for", "the first time" } },
			new MedalInfo { info = new[] { "Clear the", "bunker" } },
		};
		menu.medalInfo = new string[6];
		// The soldiers, the end camera and the bodies all start inactive.
		menu.soldiers = new[] { Inactive(Make("Soldier1", null, -2, 0, 5)), Inactive(Make("Soldier2", null, 2, 0, 5)) };
		var endCam = Inactive(Make("EndCamera", null, 0, 20, -30));
		endCam.AddComponent<Camera>();
		endCam.AddComponent<AudioSource>();
		var end = endCam.AddComponent<EndOfGame>();
		// Points and rotations are paired by index, three of each.
		end.points = new[] { new Vector3(0, 10, 0), new Vector3(40, 5, 0), new Vector3(60, 5, 20) };
		end.rotations = new[] { new Vector3(20, 0, 0), new Vector3(10, 90, 0), new Vector3(10, 45, 0) };
		end.skin = Skin("Black");
		end.soundObjs = new[] { Asset<AudioClip>("Typing") };
		menu.endCam = endCam;
		menu.bodies = Inactive(Make("Bodies", null, 0, 0, 10));
		Overlay(Make("FadeGUI", null, 0, 0, 0));
		Detail();
		Music();
	}

	static GameObject Effect(string name)
	{
		// Registered as a prefab, so later code can spawn it.
		return Host.Prefab(Make(name, null, 0, 0, 0));
	}

	static GameObject PlayerPrefab()
	{
		// The bullet and corpse prefabs are built first because the guns and the controller refer
		// to them.
		var bullet = Make("Bullet", null, 0, 0, 0);
		bullet.AddComponent<Rigidbody>();
		bullet.AddComponent<BoxCollider>().size = new Vector3(0.05f, 0.05f, 0.05f);
		bullet.AddComponent<Bullet>().bloodSandWaterMetal = new[] { Effect("Blood"), Effect("SandHit"), Effect("WaterHit"), Effect("MetalHit") };
		Host.Prefab(bullet);
		var corpse = Make("DeadSoldier", null, 0, 0, 0);
		// The corpse is itself an Entity, and its own death prefab is a further effect.
		corpse.AddComponent<Entity>().deathPrefab = Effect("Corpse");
		Host.Prefab(corpse);

		var root = Make("Player", null, 0, 3, 0);
		var controller = root.AddComponent<PlayerController>();
		var pause = root.AddComponent<Pause>();
		root.AddComponent<CharacterController>();
		var fade = Overlay(root);
		// Twenty-three styles in all: sixteen HUD names, then the four gun names, then three pause
		// names. The same skin is given to both PlayerController and Pause.
		var skin = Skin(new[] { "HealthIcon", "HealthBar", "HealthBack", "MentalHealthIcon", "MentalHealthIconGear", "AnalogueBG", "AnalogueStick", "Crosshair", "Fire", "Stand", "Crouch", "Aim", "Brain", "DownArrow", "Pause", "Background" }.Concat(GunNames).Concat(new[] { "Continue", "Sensitivity", "Quit" }).ToArray());
		controller.maxHealth = 100;
		controller.maxMentalHealth = 100;
		controller.yAngle = 40;
		controller.skin = skin;
		controller.injury = Asset<Texture>("Injury");
		controller.zoomTexture = Asset<Texture>("Zoom");
		controller.postProcess = Asset<PostProcessingProfile>("Profile");
		controller.deathPrefab = corpse;
		controller.handAnims = gunControllers;
		controller.whispers = Make("Whispers", root.transform, 0, 0, 0).AddComponent<AudioSource>();
		pause.skin = skin;
		pause.controllerShit = fade.controllerShit;
		// Four empty lines of writing.
		fade.writing = new[] { "", "", "", "" };
		fade.showDeadGuy = true;

		// The MainCamera tag lets Camera.main find this camera while it is live and enabled.
		var cam = Make("Camera", root.transform, 0, 0.5f, 0, "MainCamera");
		cam.AddComponent<Camera>();
		controller.screenOver = cam.AddComponent<ScreenOverlay>();
		controller.cam = cam.transform;
		var hands = Make("Hands", cam.transform, 0.2f, -0.2f, 0.3f);
		controller.handAnim = hands.AddComponent<Animator>();
		// The hands start on the intro controller, not on a gun controller.
		controller.handAnim.runtimeAnimatorController = intro;
		hands.AddComponent<AudioSource>();
		var events = hands.AddComponent<HandAnimEvents>();
		Make("Arms", hands.transform, 0, 0, 0);
		Inactive(Make("LeftHand", hands.transform, -0.2f, 0, 0));
		Inactive(Make("RightHand", hands.transform, 0.2f, 0, 0));
		// Each gun is a child of the hands at z 0.3, with a fire point 0.5 further ahead and a
		// clip named after it, such as "GarandShot".
		controller.possibleGuns = GunNames.Select(n =>
		{
			var gunObject = Make(n, hands.transform, 0, 0, 0.3f);
			gunObject.AddComponent<AudioSource>().clip = Asset<AudioClip>(n + "Shot");
			var gun = gunObject.AddComponent<Gun>();
			gun.firePoints = new[] { Make("FirePoint", gunObject.transform, 0, 0, 0.5f).transform };
			gun.aimPoint = Make("AimPoint", gunObject.transform, 0, 0, 0).transform;
			// The guns share the bullet prefab's Rigidbody.
			gun.bullet = bullet.GetComponent<Rigidbody>();
			// With all bits set, the mask covers every layer.
			gun.mask = -1;
			return gun;
		}).ToArray();
		controller.possibleGuns[1].gunType = Gun.GunType.Auto;
		// 600 shots per minute is ten per second.
		controller.possibleGuns[1].shotsPerMinute = 600;
		controller.currentGun = controller.possibleGuns[0];
		// The fourth gun, "M1911", starts unusable.
		controller.gunsThatCanBeUsed = new[] { true, true, true, false };
		// The compass and the lens effects start inactive. They go into one array that both
		// HandAnimEvents and FadeGUI hold, since the same instance is assigned to both.
		var compass = Inactive(Make("Compass", cam.transform, 0, 0.3f, 0.5f));
		compass.AddComponent<Compass>().player = root.transform;
		var lens = Inactive(Make("LensEffects", cam.transform, 0, 0, 0));
		lens.AddComponent<AQUAS_LensEffects>();
		events.reloadSound = new[] { Asset<AudioClip>("MagOut"), Asset<AudioClip>("MagIn") };
		events.animControllers = new[] { intro, standard };
		events.guns = controller.possibleGuns;
		events.cam = cam.GetComponent<Camera>();
		events.compassAndCam = new[] { compass, lens };
		fade.objToActivate = events.compassAndCam;
		// The root is returned so that Register can store it as the resource.
		return Host.Prefab(root);
	}

	static void Enemy(string name, float x, float z, float health, GameObject deathPrefab)
	{
		// Enemies are 2 by 2 by 2 blocks at a height of 3, tagged "Enemy".
		var enemy = Block(name, x, 3, z, 2, 2, 2, "Enemy");
		var entity = enemy.AddComponent<Entity>();
		entity.maxHealth = health;
		entity.deathPrefab = deathPrefab;
		enemy.AddComponent<Enemies>();
	}

	static void Ally(string name, float x, float z)
	{
		// Allies are thinner 1 by 2 by 1 blocks with a NavMeshAgent and a "RifleSpawn" child one
		// unit behind them.
		var ally = Block(name, x, 3, z, 1, 2, 1);
		var allies = ally.AddComponent<Allies>();
		allies.agent = ally.AddComponent<NavMeshAgent>();
		Make("RifleSpawn", ally.transform, 0, 0.5f, -1, "RifleSpawn");
	}

	static void OmahaScene()
	{
		// A 6 by 6 by 6 trigger that deals damage and removes itself after the 1 s blast clip. It
		// is registered as a prefab and shared by the spawner and the grenade.
		var explosion = Make("Explosion", null, 0, 0, 0);
		explosion.AddComponent<BoxCollider>().isTrigger = true;
		explosion.GetComponent<BoxCollider>().size = new Vector3(6, 6, 6);
		explosion.AddComponent<DamageOther>();
		explosion.AddComponent<Animator>().runtimeAnimatorController = explosionClip;
		Host.Prefab(explosion);

		// The three surfaces are tagged Sand, Water and Metal, the same words as in the bullet's
		// hit effects.
		Block("Beach", 0, 0, 50, 200, 4, 300, "Sand");
		Block("Sea", -20, 2.5f, 10, 6, 1, 6, "Water");
		Block("Hedgehog", 20, 3, 10, 2, 2, 2, "Metal");
		// The enemies differ in health, 10 against 250.
		Enemy("Enemy1", 0, 20, 10, Effect("DeadEnemy"));
		Enemy("Enemy2", 30, 40, 250, Effect("DeadEnemy"));
		Ally("Ally1", 3, 0);
		Ally("Ally2", -5, 6);
		var spawner = Make("ExplosionSpawner", null, 30, 3, 37);
		spawner.transform.localScale = new Vector3(2, 1, 2);
		spawner.AddComponent<ExplosionSpawner>().explosion = explosion;
		Make("Grenade", null, 1.5f, 3, 0).AddComponent<Grenade>().explosion = explosion;
		Make("Objective", null, 0, 3, 100, "Objective");
		// A 6 by 4 by 2 trigger zone at z 8. The "Barbed Wire" it lists starts active and the
		// "Reinforcements" start inactive.
		var zone = Make("ObjectiveZone", null, 0, 3, 8);
		var trigger = zone.AddComponent<BoxCollider>();
		trigger.isTrigger = true;
		trigger.size = new Vector3(6, 4, 2);
		var objective = zone.AddComponent<ObectiveTing>();
		objective.objectsToDestroy = new[] { Make("Barbed Wire", null, 0, 2.5f, 12) };
		objective.objectsToMakeActive = new[] { Inactive(Make("Reinforcements", null, 0, 3, 30)) };
		Make("Bomb", null, 5, 2.5f, 15, "Bomb");
		Make("AQUAS Waterplane", null, 0, 1.9f, -50);
		Music();
		Detail();
		Make("Ads", null, 0, 0, 0).AddComponent<PlayRewardedAd>();

		// Depends on Register having stored the "Player" resource. The name is reset so that
		// lookups find "Player" rather than a clone name.
		var player = Object.Instantiate((GameObject)Resources.Load("Player"));
		player.name = "Player";
		// Scene objects are wired into the instance's HandAnimEvents only after instantiation,
		// since the prefab is built before this scene exists.
		var events = player.GetComponentInChildren<HandAnimEvents>();
		events.ammoBox = Block("AmmoBox", -3, 2.25f, 2, 0.5f, 0.5f, 0.5f).transform;
		events.otherAmmoBox = Make("OtherAmmoBox", null, -3, 2.25f, 3);
		var body = Make("Body", null, -4, 2.5f, 4);
		foreach (var part in new[] { "Torso", "Legs" })
		{
			// The body parts are kinematic, so physics does not move them.
			var rb = Make(part, body.transform, 0, 0, 0).AddComponent<Rigidbody>();
			rb.isKinematic = true;
		}
		events.body = body.transform;
		events.sniper = Make("Sniper", null, -2, 2.5f, 4);
		events.thompson = Make("Thompson", null, -2, 2.5f, 5);
	}
}
