/*
 * Each test drives the game as a player would: it sends text commands to Game.Run (calls on named
 * scripts, "frames" to step, "click", "spawn" and "axis"), then checks the components, UI texts
 * and console output that result. The constructor sends console output into a per-instance log,
 * runs Game.Setup and steps one frame, so every test starts from a freshly set-up scene. Helpers
 * such as Place, Zombie and Label turn common command sequences and lookups into one call. Console
 * output and the static Game are shared by the whole process, so the assembly attribute below
 * turns off parallel test runs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job, through the host's setup, frames and input.</summary>
public class GameTests {
	/// <summary>
	/// Collects what the game writes to the console, such as the "Sound: ..." and "Loaded level
	/// ..." lines that tests search for.
	/// </summary>
	readonly StringWriter log = new StringWriter();

	public GameTests() {
		Console.SetOut(log);
		Game.Setup();
		Run("frames 1");
	}

	static void Run(params string[] lines) { foreach (var line in lines) Game.Run(line); }
	static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
	static BuildMenuManager Build => Find<BuildMenuManager>();
	/// <summary>
	/// The halo is fetched by its type name and read as a Behaviour; the tests treat it being on as
	/// the object being carried or selected.
	/// </summary>
	static bool Halo(Component c) => ((Behaviour)c.GetComponent("Halo")).enabled;
	static string Label(string name) => Object.FindObjectsOfType<Text>().First(t => t.name == name).text;

	static ZombieAI Zombie(float x, float z) {
		// Invariant formatting keeps a coordinate such as 3.5 written with a dot, whatever the
		// culture, so the spawn command parses the same.
		Run(FormattableString.Invariant($"spawn Zombie {x} {z}"));
		return Object.FindObjectsOfType<ZombieAI>().Last();
	}

	static BuildObjectPrefab Place(int id) {
		// Selects shop entry id, buys it so it is carried, steps one frame so the carried object
		// is moved, then places it.
		Run("call BuildMenuManager.SetActiveObject " + id, "call BuildMenuManager.BuyObject", "frames 1", "call BuildMenuManager.PlaceObject");
		return Object.FindObjectsOfType<BuildObjectPrefab>().Last();
	}

	[Fact]
	public void ShopInfoShowsTheEntryWithPriceAndDurabilityFromItsPrefab() {
		Run("call BuildMenuManager.SetActiveObject 1");
		Assert.Equal(new[] { "Turret", "Price : 500", "Offense : 8", "Defense : 3", "Durability : 100" }, Build.objectInfoDisplay.Select(t => t.text));
		Run("call BuildMenuManager.DisableInfoWindow");
		Assert.False(Build.ObjectInfoWindow.activeSelf);
	}

	[Fact]
	public void BuyingTakesThePriceAndBringsTheObjectToPlace() {
		Run("call BuildMenuManager.SetActiveObject 0", "call BuildMenuManager.BuyObject");
		var bought = Find<BuildObjectPrefab>();
		// Entry 0 costs 100: the starting 1000 points, seen again after a delete refunds it, drop
		// to 900.
		Assert.Equal(900, Build.gameCache);
		Assert.Equal("(0.0, 0.0, 4.0)", bought.transform.position.ToString());
		Assert.True(Halo(bought));
		Assert.All(bought.GetComponents<Collider>(), c => Assert.False(c.enabled));
		Assert.True(Build.placeButton.gameObject.activeSelf && Find<MenuManager>().menus[2].activeSelf);
	}

	[Fact]
	public void BuyingShortOfPointsKeepsThemAndFlashesThePointsRed() {
		Build.gameCache = 99;
		Run("call BuildMenuManager.SetActiveObject 0", "call BuildMenuManager.BuyObject");
		Assert.Equal(Color.red, Build.cacheDisplay.color);
		// A failed purchase enlarges the points text to 2.4 and turns it red; after 200 frames it
		// is back to scale 1 and black.
		Assert.Equal(2.4f, Build.cacheDisplay.transform.localScale.x);
		Run("frames 200");
		Assert.Equal(99, Build.gameCache);
		Assert.Null(Find<BuildObjectPrefab>());
		Assert.Equal(Color.black, Build.cacheDisplay.color);
		Assert.Equal(1, Build.cacheDisplay.transform.localScale.x, 3);
	}

	[Fact]
	public void TheCarriedObjectSitsOnTheGroundAndPlacingFixesIt() {
		Build.objectSpawnPoint.transform.position = new Vector3(2, 3, 4);
		var placed = Place(0);
		// The spawn point is at height 3, yet the carried object ends up at y 0 on the ground.
		Assert.Equal("(2.0, 0.0, 4.0)", placed.transform.position.ToString());
		Assert.True(placed.GetComponent<Collider>().enabled && placed.GetComponent<NavMeshObstacle>().enabled);
		Assert.False(Halo(placed) || Build.placingObject || Build.placeButton.gameObject.activeSelf);
	}

	[Fact]
	public void EditingSelectsRotatesMovesAndDeletesAPlacedObject() {
		var placed = Place(0);
		// The click at 400, 373 lands on the placed object: the first click selects it, the second
		// deselects it, the third selects it again before rotating.
		Run("call MenuManager.ShowMenu 2", "click 400 373");
		Assert.True(Halo(placed));
		Run("click 400 373");
		Assert.False(Halo(placed));
		Assert.True(placed.GetComponent<NavMeshObstacle>().enabled);
		Run("click 400 373", "call BuildMenuManager.RotateObj 90");
		Assert.Equal(90, placed.transform.eulerAngles.y, 1);
		Run("call MenuManager.SwitchMenu 0");
		Assert.False(Halo(placed));
		Assert.True(placed.GetComponent<NavMeshObstacle>().enabled);
		Run("call BuildMenuManager.MoveObject");
		Assert.True(Build.placingObject && !placed.GetComponent<Collider>().enabled);
		Run("call BuildMenuManager.DeleteSelectedObject", "frames 1");
		// A destroyed object converts to false, which is checked only after a frame has passed.
		Assert.False(placed);
		// Deleting gives back the full 100 spent on the barricade, restoring 1000 points.
		Assert.Equal(1000, Build.gameCache);
	}

	[Fact]
	public void MenusSwitchShowQuitAndLoadTheMainMenu() {
		var menus = Find<MenuManager>();
		Run("call MenuManager.SwitchMenu 1", "call MenuManager.ShowMenu 2", "call MenuManager.SetQuitMenu true");
		Build.placingObject = true;
		Run("call MenuManager.SwitchMenu 0");
		// With an object being placed, switching to menu 0 leaves menus 1 and 2 shown and the quit
		// menu open.
		Assert.Equal(new[] { false, true, true }, menus.menus.Select(m => m.activeSelf));
		Assert.True(menus.quitMenu.activeSelf);
		Run("call MenuManager.LoadMainMenu", "frames 1");
		Assert.Contains("Loaded level 0", log.ToString());
		Assert.Null(Find<MenuManager>());
	}

	[Fact]
	public void TurretKillsTrackedZombiesForgetsOneThatLeavesAndWaitsWhilePlacing() {
		var turret = Place(1).GetComponent<AutoTurret>();
		var first = Zombie(3, 7);
		Run("frames 120");
		Assert.False(first.alive);
		// Seen from the turret at (0, 0, 4), a zombie at (3, 7) starts 45 degrees to the right;
		// the wide range allows for the zombie walking before it dies.
		Assert.InRange(turret.transform.eulerAngles.y, 20, 90);
		var leaver = Zombie(0, 7);
		Run("frames 1");
		leaver.GetComponent<NavMeshAgent>().enabled = false;
		// With its agent off, the zombie stays at z 13, nine units past the turret, and the
		// unchanged ammo count shows the turret has stopped firing at it.
		leaver.transform.position = new Vector3(0, 0, 13);
		int ammo = turret.thisWeapon.Bullet_Count;
		Run("frames 120");
		Assert.Equal(ammo, turret.thisWeapon.Bullet_Count);
		// While an object is being placed the turret holds fire, so this zombie survives 60 frames
		// and dies only after placing ends.
		Build.placingObject = true;
		var last = Zombie(0, 7);
		Run("frames 60");
		Assert.True(last.alive);
		Build.placingObject = false;
		Run("frames 120");
		Assert.False(last.alive);
	}

	[Fact]
	public void ClaymoreHurtsLivingZombiesInItsRadiusByDistanceAndIsGone() {
		var mine = Place(2);
		var far = Zombie(0, 8);
		var near = Zombie(0, 5);
		Run("frames 1");
		// The zombie about one unit from the mine at (0, 0, 4) is left with 1 health, while the
		// one four units off keeps all 100.
		Assert.Equal(1, near.health, 3);
		Assert.Equal(100, far.health);
		Assert.NotNull(Find<BloodEffect>());
		Assert.Contains("Sound: explosion", log.ToString());
		Assert.False(mine);
	}

	[Fact]
	public void BloodEffectStopsAfterThreeQuartersOfASecond() {
		Run("spawn BloodEffect 0 0", "frames 40");
		var particles = Find<BloodEffect>().particles;
		Assert.True(particles.isPlaying);
		Run("frames 10");
		// At 60 frames a second, 40 frames is about 0.67 s and 50 frames about 0.83 s, which
		// brackets the 0.75 s stop.
		Assert.False(particles.isPlaying);
	}

	[Fact]
	public void ZombiesBreakAPlacedBarricadeWhosePiecesFallAndGo() {
		var barricade = Place(0);
		Zombie(0, 6);
		Run("frames 300");
		Assert.InRange(barricade.health, 1, 60);
		Run("frames 400");
		Assert.False(barricade);
		var broken = Find<BrokenObject>();
		// The pieces end below y 0 because the physics here lets falling bodies pass through the
		// ground.
		Assert.All(broken.GetComponentsInChildren<Rigidbody>(), b => Assert.True(b.transform.position.y < 0));
		Run("frames 840");
		Assert.False(broken);
	}

	[Fact]
	public void FiringSpendsAmmoAndKillsAZombieUntilTheWeaponIsEmpty() {
		var zombie = Zombie(0, 5);
		var pistol = Find<WeaponManager>().currentWeapon.GetComponent<Weapon>();
		Build.placingObject = true;
		Run("call WeaponManager.SetFireState true", "frames 30");
		// Firing while placing spends nothing, leaving the full 30 rounds.
		Assert.Equal(30, pistol.Bullet_Count);
		Build.placingObject = false;
		pistol.Bullet_Count = 5;
		Run("call WeaponManager.SetFireState true", "frames 60");
		Assert.False(zombie.alive);
		var deathPlace = zombie.transform.position;
		Run("frames 60");
		Assert.Equal(0, pistol.Bullet_Count);
		Assert.Equal("Ammo :0", Label("Ammo"));
		// With 5 rounds the zombie dies; the weapon then runs dry, the label reads "Ammo :0" and
		// the corpse no longer moves.
		Assert.Equal(deathPlace, zombie.transform.position);
	}

	[Fact]
	public void SwitchingCyclesThroughOwnedWeaponsOnly() {
		var weapons = Find<WeaponManager>();
		Run("call WeaponManager.SwitchWeapon 1");
		Assert.Equal("Pistol", Label("WeaponName"));
		Run("call WeaponManager.RecieveWeapon 2", "call WeaponManager.SwitchWeapon 1");
		Assert.Equal("Rifle", Label("WeaponName"));
		Assert.Equal("Rifle", weapons.weaponDisplayImage.texture.name);
		Run("call WeaponManager.SetWeapon Shotgun");
		Assert.Equal(new[] { false, true, false }, weapons.weapons.Select(w => w.activeSelf));
		// The shotgun occupies slot 1, and selecting it marks that slot as owned with 1.
		Assert.Equal(1, weapons.weaponData[1]);
	}

	[Fact]
	public void ClickingTheCrateBuysItsWeaponWithEnoughPoints() {
		var weapons = Find<WeaponManager>();
		Build.gameCache = 299;
		Run("click 507 300");
		// The crate's weapon costs 300: with 299 nothing changes, with 300 the slot becomes owned
		// and the points drop to 0.
		Assert.Equal((0, 299), (weapons.weaponData[1], Build.gameCache));
		Build.gameCache = 300;
		Run("click 507 300");
		Assert.Equal((1, 0), (weapons.weaponData[1], Build.gameCache));
		Assert.Contains("Sound: ammo", log.ToString());
		Application.isMobilePlatform = true;
		Build.gameCache = 300;
		// On mobile only the second touch begins at the crate; one frame of touch input is enough
		// to buy again.
		Input.touches.AddRange(new[] { new Touch { phase = TouchPhase.Stationary }, new Touch { phase = TouchPhase.Began, position = new Vector3(507, 300, 0) } });
		Run("frames 1");
		Assert.Equal(0, Build.gameCache);
	}

	[Fact]
	public void TheStickWalksThePlayerWithStepsAndMouseXTurnsBySens() {
		var player = Find<Character>();
		Run("axis Vertical 1", "frames 30");
		Assert.InRange(player.transform.position.z, 2, 3);
		Assert.Contains("Sound: step", log.ToString());
		Run("axis Vertical 0", "call PlayerPrefs.SetFloat Sens 1", "axis Mouse X 1", "frames 3");
		// With Sens at 1, three frames of Mouse X at 1 turn the player 7 degrees.
		Assert.Equal(7, player.transform.eulerAngles.y, 1);
		Run("call Character.SetRunning", "frames 1");
		Assert.Equal(1.56f, player.animator.GetFloat("Speed"));
	}

	[Fact]
	public void ThePlayerAimsAtALivingZombieInFrontOnly() {
		var player = Find<Character>();
		Zombie(0, -6);
		Run("frames 30");
		// A zombie behind the player at z -6 is ignored, so the heading stays 0.
		Assert.Equal(0, player.transform.eulerAngles.y);
		Zombie(3, 6);
		Run("frames 60");
		// A zombie at (3, 6) seen from the origin lies atan(3/6), about 26.6 degrees, to the
		// right.
		Assert.InRange(player.transform.eulerAngles.y, 25, 30);
	}

	[Fact]
	public void ZombiesHurtThePlayerWhoDiesAndTheGameEndsWithAnAd() {
		var player = Find<Character>();
		Zombie(0, 1);
		Run("frames 2");
		Assert.Equal(90, player.Health);
		// The health bar fill is Health / 100, here 90 / 100 = 0.9, and the blood overlay alpha is
		// 1 - 0.9 = 0.1.
		Assert.Equal(0.9f, player.healthDisplay.fillAmount, 3);
		Assert.Equal(0.1f, player.bloodEffect.color.a, 3);
		Run("call Character.IncreaseHealth 5");
		Assert.Equal(95, player.Health);
		player.Health = 5;
		Run("frames 62");
		Assert.Null(Find<WeaponManager>());
		Assert.DoesNotContain("Interstitial", log.ToString());
		Run("frames 300");
		// The ad appears only after the further 300 frames, and the main menu level loads right
		// after it.
		Assert.Contains("Interstitial ad shown\nLoaded level 0", log.ToString());
	}

	[Fact]
	public void ThePoolReusesARecycledObjectAndStartsItAgain() {
		var pool = new GameObject("Pool").AddComponent<ObjectPool>();
		pool.Prefab = Game.prefabs["BloodEffect"];
		var first = pool.Instanciate(Vector3.zero, Quaternion.identity);
		Run("frames 60");
		pool.Recycle(first);
		Assert.False(first.activeSelf);
		// A recycled object is switched off and kept under the pool's transform for reuse.
		Assert.Same(pool.transform, first.transform.parent);
		Assert.Same(first, pool.Instanciate(new Vector3(1, 0, 2), Quaternion.identity));
		Assert.True(first.activeSelf && first.GetComponent<BloodEffect>().particles.isPlaying);
		Assert.Equal("(1.0, 0.0, 2.0)", first.transform.position.ToString());
		// With the recycled object taken again, the next request creates a new one.
		Assert.NotSame(first, pool.Instanciate(Vector3.zero, Quaternion.identity));
	}
}
