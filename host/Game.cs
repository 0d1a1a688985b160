// The start: sets up in code the objects that a saved Unity scene would hold, wired as the scripts
// expect, then runs frames and feeds input from commands read on standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Object = UnityEngine.Object;

/// <summary>
/// Builds one fixed scene and then acts on text commands; Setup must run before Run, because spawn,
/// call and show work on the objects and prefabs it creates.
/// </summary>
public static class Game {
	/// <summary>
	/// Prefab replaces any entry of the same name; Entry and the spawn command read from it, so an
	/// unknown name throws KeyNotFoundException.
	/// </summary>
	public static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

	static void Main() {
		Setup();
		// Time advances only on frames and click; the other commands change state at once, and the
		// scripts they touch get Start and Update at the next frame.
		for (string line; (line = Console.ReadLine()) != null;) Run(line);
	}

	/// <summary>
	/// The parent is set before localPosition, so x, y and z are offsets from the parent; with no
	/// parent they are world coordinates.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
		var g = new GameObject(name);
		if (parent) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	/// <summary>
	/// The isPrefab flag keeps the object and its children out of scene searches and frames until
	/// spawn copies it in.
	/// </summary>
	static GameObject Prefab(string name) => prefabs[name] = new GameObject(name) { isPrefab = true };
	static AudioClip Clip(string name) => new AudioClip { name = name, length = 1 };
	static Text Label(GameObject parent, string name) => Make(name, parent).AddComponent<Text>();

	static Collider Box(GameObject g, float x, float y, float z, bool trigger = false) {
		var c = g.AddComponent<Collider>();
		c.size = new Vector3(x, y, z);
		// The centre sits at half the height, so the box rests on the object's origin: height 2
		// gives centre y 1, spanning local y 0 to 2.
		c.center = new Vector3(0, y / 2, 0);
		// Triggers mark ranges; ZombieAI skips trigger colliders when it looks for a blockade to
		// attack.
		c.isTrigger = trigger;
		return c;
	}

	static Weapon Gun(string name, GameObject parent, int ammo) {
		var w = Make(name, parent).AddComponent<Weapon>();
		w.weaponName = name;
		w.Bullet_Count = ammo;
		w.weaponImage = w.gameObject.AddComponent<RawImage>();
		w.weaponImage.texture = new Texture { name = name };
		return w;
	}

	static BuildObjectPrefab Placeable(string name, int price) {
		var p = Prefab(name).AddComponent<BuildObjectPrefab>();
		p.price = price;
		// Each placeable starts with its Halo off; Show reports the halo state of root objects
		// that carry one.
		p.gameObject.AddComponent<Halo>().enabled = false;
		return p;
	}

	static GameObject Entry(string name, int offense, int defense) {
		var e = Make(name + "Entry").AddComponent<BuildObject>();
		// A component's name is its object's name, so this renames the row from name + Entry to
		// plain name.
		e.name = name;
		e.offense = offense;
		e.defense = defense;
		e.weapnTexture = new Texture { name = name };
		// The prefab must already exist, which is why the placeables are built before the shop
		// list.
		e.objectPrefab = prefabs[name];
		return e.gameObject;
	}

	/// <summary>Empties the engine and builds the game's objects and prefabs.</summary>
	public static void Setup() {
		// Reset clears the engine's objects and input but not the prefabs table; the Prefab calls
		// below overwrite each name.
		Engine.Reset();
		// Placed at y -1 with height 1, the ground spans y -1 to 0, so the floor is at y 0.
		Box(Make("Ground", null, 0, -1, 0), 200, 1, 200);
		var camera = Make("Camera", null, 0, 30, 0);
		camera.tag = "MainCamera";
		// Turning 90 degrees about x sends forward (0,0,1) to (0,-1,0), so the camera at height 30
		// looks straight down; the MainCamera tag makes it Camera.main.
		camera.transform.rotation = Quaternion.Euler(90, 0, 0);
		camera.AddComponent<Camera>();
		Make("Respawn").tag = "Respawn";
		var hud = Make("HUD");
		var shop = Make("Shop");
		var edit = Make("EditMenu");
		var quit = Make("QuitMenu");

		var barricade = Placeable("Barricade", 100);
		Box(barricade.gameObject, 3, 1.5f, 1);
		barricade.gameObject.AddComponent<NavMeshObstacle>();
		barricade.brokenObjectPosition = Make("BrokenPosition", barricade.gameObject).transform;
		barricade.brokenObject = Prefab("BrokenBarricade");
		barricade.brokenObject.AddComponent<BrokenObject>();
		// Three kinematic pieces at x -1, 0 and 1 under BrokenBarricade, which is its own prefab
		// root rather than a child of the barricade.
		for (int i = 0; i < 3; i++) Make("Piece", barricade.brokenObject, i - 1, 0.5f, 0).AddComponent<Rigidbody>().isKinematic = true;

		var turret = Placeable("Turret", 500).gameObject;
		// The 8 by 8 trigger is the firing range; the 1 by 1.5 by 1 solid body is what zombies
		// find as a blockade.
		Box(turret, 8, 2, 8, true);
		Box(turret, 1, 1.5f, 1);
		var autoTurret = turret.AddComponent<AutoTurret>();
		autoTurret.targetTagNane = "Zombie";
		autoTurret.rotationSpeed = 0.2f;
		autoTurret.muzzlePoint = Make("Muzzle", turret, 0, 1, 0).transform;
		autoTurret.thisWeapon = Gun("TurretGun", autoTurret.muzzlePoint.gameObject, 200);
		autoTurret.targetDirection = Make("TargetDirection", turret).transform;

		var claymore = Placeable("Claymore", 200).gameObject;
		Box(claymore, 0.5f, 0.3f, 0.5f);
		var mine = claymore.AddComponent<ClayMore>();
		mine.explosiveRange = Box(claymore, 2, 1, 2, true);
		mine.explosionCenter = Make("ExplosionCentre", claymore, 0, 0.5f, 0).transform;
		mine.audio = claymore.AddComponent<AudioSource>();
		mine.audio.clip = Clip("explosion");
		mine.particles = Prefab("BloodEffect");
		mine.particles.AddComponent<BloodEffect>().particles = mine.particles.AddComponent<ParticleSystem>();

		var zombie = Prefab("Zombie");
		zombie.tag = "Zombie";
		zombie.AddComponent<ZombieAI>();
		zombie.AddComponent<NavMeshAgent>().speed = 2;
		Box(zombie, 1, 2, 1);

		var player = Make("Player");
		// Adding a component to an active scene object runs its Awake and OnEnable at once, so
		// Character sees none of the values set after this line; its Start comes with the first
		// frame.
		var character = player.AddComponent<Character>();
		player.AddComponent<Rigidbody>();
		character.Health = 100;
		character.animator = player.AddComponent<Animator>();
		character.footSteps = player.AddComponent<AudioSource>();
		character.footSteps.clip = Clip("footsteps");
		character.clips = new[] { Clip("step"), Clip("hurt") };
		character.bloodEffect = Make("BloodOverlay", hud).AddComponent<Image>();
		character.healthDisplay = Make("HealthBar", hud).AddComponent<Image>();
		character.autoAimRadius = 10;
		character.autoAimSpeed = 5;
		character.floorPosition = Make("Floor", player, 0, 0.1f, 0).transform;
		character.limbs = new[] { Make("Body", player) };
		var weapons = Make("WeaponManager", player, 0, 1, 0.5f).AddComponent<WeaponManager>();
		weapons.audio = weapons.gameObject.AddComponent<AudioSource>();
		weapons.clips = new[] { Clip("ammo"), Clip("switch"), Clip("blank") };
		weapons.smokeParticles = Make("Smoke", weapons.gameObject).AddComponent<ParticleSystem>();
		weapons.weaponDisplayImage = Make("WeaponImage", hud).AddComponent<RawImage>();
		weapons.weaponName = Label(hud, "WeaponName");
		weapons.weaponAmmoAmount = Label(hud, "Ammo");
		weapons.weapons = new[] { "Pistol", "Shotgun", "Rifle" }.Select(n => Gun(n, weapons.gameObject, 30).gameObject).ToArray();
		weapons.weaponData = new[] { 1, 0, 0 };

		var build = Make("BuildMenuManager").AddComponent<BuildMenuManager>();
		// Starting points: the crate below costs 300, so one purchase leaves 700.
		build.gameCache = 1000;
		build.audio = build.gameObject.AddComponent<AudioSource>();
		build.sounds = new[] { Clip("place"), Clip("rotate"), Clip("buy"), Clip("delete") };
		build.ObjectInfoWindow = Make("InfoWindow", shop);
		build.objectInfoDisplay = Enumerable.Range(0, 5).Select(i => Label(build.ObjectInfoWindow, "Info" + i)).ToArray();
		build.objectDisplay = Make("ObjectImage", build.ObjectInfoWindow).AddComponent<RawImage>();
		build.ObjectInfoWindow.SetActive(false);
		build.objectSpawnPoint = Make("SpawnPoint", null, 0, 0, 4);
		build.placeButton = Make("PlaceButton", hud).AddComponent<Button>();
		build.placeButton.gameObject.SetActive(false);
		build.cacheDisplay = Label(shop, "Points");
		build.inGameCacheDisplay = Label(hud, "HudPoints");
		build.buildObjectList = new[] { Entry("Barricade", 1, 5), Entry("Turret", 8, 3), Entry("Claymore", 10, 1) };

		var menus = Make("MenuManager").AddComponent<MenuManager>();
		// Only the HUD stays shown: shop, edit and quit are hidden next, which runs OnDisable for
		// the scripts already under them.
		menus.menus = new[] { hud, shop, edit };
		menus.quitMenu = quit;
		foreach (var menu in new[] { shop, edit, quit }) menu.SetActive(false);
		// Added to the already hidden edit menu, so its Awake and OnEnable wait until that menu is
		// shown.
		edit.AddComponent<DisableEditHalo>();

		var crate = Make("Crate", null, 6, 0, 0);
		Box(crate, 1, 1, 1);
		var sale = crate.AddComponent<PurchaseAble>();
		sale.price = 300;
		sale.weaponId = 1;
		Make("AdNetworks").AddComponent<AdNetworks>();
	}

	/// <summary>Carries out one command line; an unknown or failing one prints an error.</summary>
	public static void Run(string line) {
		// Empty entries are dropped, so extra spaces are harmless and a blank line does nothing.
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		try {
			switch (words[0]) {
			case "frames":
				// Each frame is 1/60 s, so frames 60 advances Time.time by one second.
				for (int i = int.Parse(words[1]); i > 0; i--) Engine.Frame(1 / 60f);
				break;
			case "call":
				Call(words[1], words.Skip(2).ToArray());
				break;
			case "click":
				Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
				// The press lasts one frame, as Engine.Frame clears pressed keys at its end; the
				// mouse position stays.
				Input.keysDown.Add(KeyCode.Mouse0);
				Engine.Frame(1 / 60f);
				break;
			case "axis":
				// All words between the command and the value form the axis name, so axis Mouse X
				// 0.5 sets Mouse X to 0.5; it stays until set again.
				CrossPlatformInputManager.SetAxis(string.Join(" ", words[1..^1]), Number(words[^1]));
				break;
			case "spawn":
				// The copy lands at y 0 with no rotation; it is awake at once and gets Start with
				// the next frame.
				Object.Instantiate(prefabs[words[1]], new Vector3(Number(words[2]), 0, Number(words[3])), Quaternion.identity);
				break;
			case "show":
				Show();
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
			}
		} catch (Exception e) {
			// Reflection wraps a script's exception in TargetInvocationException, so the inner
			// message is printed when there is one.
			Console.WriteLine("error in '" + line + "': " + (e.InnerException ?? e).Message);
		}
	}

	static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

	/// <summary>Calls a public method on the scene's object of that type, or a static one, as a UI button does.</summary>
	static void Call(string target, string[] args) {
		// The text after the last dot names the method, the rest the type; with no dot the slice
		// throws and Run prints the error.
		int dot = target.LastIndexOf('.');
		var type = typeof(Character).Assembly.GetTypes().Concat(typeof(GameObject).Assembly.GetTypes()).First(t => t.Name == target[..dot]);
		// The first public method with that name and as many parameters as arguments wins, so
		// overloads of equal count are not told apart.
		var method = type.GetMethods().First(m => m.Name == target[(dot + 1)..] && m.GetParameters().Length == args.Length);
		var values = method.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
		// Instance methods go to the first matching component on an active scene object, so a
		// script under a hidden menu cannot be reached.
		method.Invoke(method.IsStatic ? null : Object.FindObjectsOfType<Component>().First(type.IsInstanceOfType), values);
	}

	static void Show() {
		// Root objects only, prefabs excluded; positions print at one decimal and yaw in whole
		// degrees.
		foreach (var t in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null)) {
			var halo = t.GetComponent<Halo>();
			Console.WriteLine(FormattableString.Invariant($"{t.name} at {t.position} y {t.eulerAngles.y:F0}") + (halo ? halo.enabled ? " halo on" : " halo off" : ""));
		}
		foreach (var text in Object.FindObjectsOfType<Text>().Where(x => x.enabled && x.text != null)) Console.WriteLine(text.name + ": " + text.text);
		// With no Character the null health prints as nothing after the colon.
		Console.WriteLine("Health: " + Object.FindObjectOfType<Character>()?.Health);
	}
}
