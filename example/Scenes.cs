/*
 * Builds the menu and play scenes inside Host.LoadScene, so every object and script field is set
 * before any script gets Awake, OnEnable or Start. It hands back records of the parts that the
 * session and the tests reach into. Small builders for plain objects, labels, buttons and tagged
 * cameras are shared by both scenes. The zombie builder also serves after loading, when a script
 * wakes as soon as it is added. Objects built inactive are left asleep by LoadScene and wake only
 * when they are shown later.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu and play scenes built in code as their scene files would be: the objects that the scripts' fields
/// name, with their inspector values, set before anything wakes.
/// </summary>
public static class Scenes
{
	public record Menu(MenuScene scene, GameObject mainCam, AchievementUI achievements, GameObject achievementPopup);
	public record Play(GameObject player, GameObject mainCam, FireBullet gun, EnemyAI zombie, AchievementManager achievements, Text score);

	public static GameObject New(string name, GameObject parent = null, bool active = true)
	{
		var g = new GameObject(name);
		g.transform.SetParent(parent?.transform);
		// Setting an object inactive while loading sends no messages. Such an object's scripts
		// first wake when it is shown after loading.
		g.SetActive(active);
		return g;
	}
	static Text Label(string name, GameObject parent, string text = "")
	{
		var label = New(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}
	/// <summary>
	/// The Image sits on the button object and the label on a child, so Button.image and
	/// GetComponentInChildren&lt;Text&gt; on the button each find their part.
	/// </summary>
	static Button Btn(string name, GameObject parent, string label)
	{
		var g = New(name, parent);
		g.AddComponent<Image>();
		Label(name + " Text", g, label);
		return g.AddComponent<Button>();
	}
	static GameObject Camera(string name, bool active = true)
	{
		var cam = New(name, active: active);
		cam.tag = "Cam";
		return cam;
	}

	public static Menu BuildMenu()
	{
		// LoadScene runs the builder before it returns, so this is set by the time it is returned.
		Menu built = null;
		Host.LoadScene(() =>
		{
			var cam = Camera("Main Camera");
			var menu = New("Menu").AddComponent<MenuScene>();
			menu.chooseScreen = New("Choose Screen", active: false);
			menu.BtnClickSound = New("Click Sound").AddComponent<AudioSource>();
			menu.myAudio = New("Music").AddComponent<AudioSource>();
			menu.decressBtn = new[] { Btn("Run -", null, "-"), Btn("Rotation -", null, "-") };
			menu.speedText = new[] { Label("Run Speed", null), Label("Rotation Speed", null) };
			menu.audioToggle = New("Sound Toggle").AddComponent<Toggle>();
			// The handler takes no value, so the new state is dropped and toggleExampleTrigger is
			// called with no argument.
			menu.audioToggle.onValueChanged += _ => menu.toggleExampleTrigger();
			menu.adMobObject = New("Ads").AddComponent<AdmobAds>();
			menu.adMobObject.isMainMenuScreen = true;
			menu.adMobObject.removeAdBtn = Btn("Remove Ads", null, "Remove Ads").gameObject;
			menu.sceneLoader = New("Scene Loader", active: false);
			menu.enemyies = new GameObject[2];
			menu.enemyiesCard = new GameObject[2];
			for (int i = 0; i < 2; i++)
			{
				// Each monster is also its store entry: a select and a buy button, each with a Text.
				var monster = menu.enemyies[i] = New(i == 0 ? "Patient 404" : "Christy", active: i == 0);
				var info = monster.AddComponent<enemyBuyInfo>();
				info.enemyIndex = i;
				info.enemyName = i == 0 ? "patient" : "christy";
				Btn("Select", monster, "Select");
				Btn("Buy", monster, "Buy");
				var cardButton = New("Card Button " + i, menu.chooseScreen);
				cardButton.AddComponent<Button>();
				menu.enemyiesCard[i] = New("Card " + i, cardButton);
				// Only card 0 starts with its image shown, matching monster 0 as the one active
				// monster.
				menu.enemyiesCard[i].AddComponent<Image>().enabled = i == 0;
			}
			menu.enemyNameText = Label("Monster Name", menu.chooseScreen, "Patient 404");
			menu.buyPopup = New("Buy Popup", active: false);
			menu.storeCam = New("Store Camera", active: false);
			menu.storeCam.AddComponent<DisableCamera>();
			menu.storeDummy = New("Store Dummy", active: false);
			menu.storeBtns = new[] { New("Store Button 0").AddComponent<Image>(), New("Store Button 1").AddComponent<Image>() };
			menu.enemyNameTexts = new[] { Label("Store Name", null), Label("Store Title", null) };
			menu.moreInfoBtn = Btn("More Info", null, "More Info").gameObject;
			var panel = New("Achievements", active: false);
			var achievements = panel.AddComponent<AchievementUI>();
			achievements.achievementsImages = Enumerable.Range(0, 3).Select(i => Btn("Achievement " + i, panel, "Achievement " + i)).ToArray();
			// All three start locked, not interactable and with grey labels. The tests expect
			// opening the screen to unlock as many as achIndex holds.
			foreach (var locked in achievements.achievementsImages)
			{
				locked.interactable = false;
				locked.gameObject.GetComponentInChildren<Text>().color = new Color(0.5f, 0.5f, 0.5f);
			}
			built = new Menu(menu, cam, achievements, New("Achievement Popup", panel, false));
		});
		return built;
	}

	public static Play BuildPlay()
	{
		Play built = null;
		Host.LoadScene(() =>
		{
			var player = New("player");
			player.AddComponent<Collider>();
			var cam = Camera("Main Camera");
			// With the player at the origin, the camera starts offset by (0, 3, -6).
			cam.transform.position = new Vector3(0, 3, -6);
			cam.AddComponent<CameraFallow>().player = player;
			// Kept inactive so it neither moves nor collides itself. Clones made by Instantiate
			// start active, because Copy builds a fresh active object.
			var bullet = New("Bullet", active: false);
			bullet.tag = "Bullet";
			bullet.AddComponent<Rigidbody>();
			// A bullet of radius 0.1 meets the zombie's 1.5 trigger when their centres are under
			// 1.6 apart.
			bullet.AddComponent<Collider>().radius = 0.1f;
			var gunObject = New("Gun");
			gunObject.AddComponent<Rigidbody>();
			gunObject.AddComponent<Animator>();
			var gun = gunObject.AddComponent<FireBullet>();
			gun.Bullet_Emitter = New("Emitter", gunObject);
			gun.Bullet_Emitter.transform.position = new Vector3(0, 1, 1);
			gun.ShootLight = New("Shoot Light", gunObject).AddComponent<Light>();
			gun.Bullet = bullet;
			gun.maxAmmoCout = 5;
			gun.fireRate = 0.1f;
			gun.Bullet_Forward_Force = 1000;
			var score = Label("Score", null, "Score : 0");
			var manager = New("Achievement Manager").AddComponent<AchievementManager>();
			manager.achievements = new[] { new acheivement { acheivementName = "First Blood", zombieKilled = 1 }, new acheivement { acheivementName = "Double Kill", zombieKilled = 2 } };
			manager.achievementPopup = New("Achievement Popup", active: false);
			manager.achDisplayText = Label("Achievement Name", manager.achievementPopup);
			New("Cross Hair").AddComponent<CrossHair>();
			New("Blood").AddComponent<AutoDestory>().DestoryTime = 2;
			built = new Play(player, cam, gun, Zombie(new Vector3(0, 1, 6), score), manager, score);
		});
		return built;
	}

	/// <summary>A zombie as the play scene holds it; its death camera is held hidden.</summary>
	public static EnemyAI Zombie(Vector3 position, Text score)
	{
		var zombie = New("Zombie");
		zombie.transform.position = position;
		var ai = zombie.AddComponent<EnemyAI>();
		ai.eyes = New("Eyes", zombie).transform;
		ai.eyes.position = position + new Vector3(0, 0.7f, 0);
		ai.camPos = New("Cam Pos", zombie).transform;
		// The death camera's resting point is 1 unit up and 2 back from the zombie, for example
		// (0, 2, 4) for the zombie at (0, 1, 6).
		ai.camPos.position = position + new Vector3(0, 1, -2);
		ai.growl = New("Growl", zombie).AddComponent<AudioSource>();
		ai.footsounds = new[] { new AudioClip { name = "step left" }, new AudioClip { name = "step right" } };
		ai.speed = 3.5f;
		// Left at the top level rather than under the zombie, so it keeps its own place when the
		// zombie walks.
		ai.deathCam = New("Death Camera", active: false);
		ai.deathCam.transform.position = new Vector3(0, 5, -10);
		ai.deathCam.AddComponent<DisableCamera>();
		zombie.AddComponent<UnityEngine.AI.NavMeshAgent>().stoppingDistance = 1;
		zombie.AddComponent<AudioSource>();
		zombie.AddComponent<Animator>();
		var body = zombie.AddComponent<Collider>();
		body.isTrigger = true;
		// Triggers fire when centres are closer than the sum of the radii. Against the player's
		// default 0.5, this body therefore reacts inside 2 units.
		body.radius = 1.5f;
		var health = zombie.AddComponent<EnemyHealth>();
		health.lives = 5;
		health.ScoreText = score;
		return ai;
	}
}
