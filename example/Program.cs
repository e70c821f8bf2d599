/*
 * Drives one scripted session through both scenes and prints what a player would see after each
 * action, each line prefixed with "> ". It acts by calling the menu script's public handlers
 * directly or by pressing keys through Host. Time moves only through Host.Step and Host.Run, so
 * scripts get their frame messages only where those calls appear. Values are read straight from
 * script fields, and the zombie's private state through reflection. If the scene loader has not
 * come on after OpenPlayScene, the session ends before the play scene is built.
 */
using System;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;

// The engine's part: builds the menu scene from the real scripts, runs its frames and presses what a player
// would, then loads the play scene when the menu's scene loader comes on, and plays it.
var built = Scenes.BuildMenu();
var menu = built.scene;
// Five seconds are 250 frames of 0.02 s. The menu tests expect the interstitial requested at start
// to show four seconds later, so it has appeared by the first printout.
Host.Run(5);
Say($"menu: run {menu.speedText[0].text}, rotation {menu.speedText[1].text}, buy popup {On(menu.buyPopup)}, sound {(menu.audioToggle.isOn ? "on" : "off")}, interstitials shown {InterstitialAd.shows}");
menu.closePopup(menu.buyPopup);
// Flipping isOn raises onValueChanged, which Scenes wires to toggleExampleTrigger. Setting the
// value it already holds would raise nothing.
menu.audioToggle.isOn = !menu.audioToggle.isOn;
Say($"sound toggle clicked: stored sound {PlayerPrefs.GetInt("sound")}, music {(menu.myAudio.enabled ? "on" : "off")}");
menu.IncreaseSpeed();
menu.DecreseRotation();
Say($"run + and rotation -: run {menu.speedText[0].text}, rotation {menu.speedText[1].text}");
menu.setCharacter(1);
Say($"card 1 (not bought): buy popup {On(menu.buyPopup)}, monster {menu.enemyNameText.text}");
menu.closePopup(menu.buyPopup);
menu.setCharacter(0);
menu.NextBtn();
Say($"card 0, then next (locked): monster {menu.enemyNameText.text}");
menu.onSelectCharacter(0);
Say($"store 0: store camera {On(menu.storeCam)}, main camera {On(built.mainCam)}, {menu.enemyNameTexts[0].text} - {menu.enemyNameTexts[1].text}");
menu.onSelectCharacter(1);
Say($"store 1: dummy {On(menu.storeDummy)}, main camera {On(built.mainCam)}, {menu.enemyNameTexts[0].text.Trim()}");
var entry = menu.enemyies[0].GetComponent<enemyBuyInfo>();
entry.OnSelectPressed();
Say($"store entry 0 select: {menu.enemyies[0].GetComponentInChildren<UnityEngine.UI.Text>().text}, enemyIndex {PlayerPrefs.GetInt("enemyIndex")}");
var panel = built.achievements.gameObject;
menu.openPopup(panel);
built.achievements.openAchievementPopup(built.achievementPopup);
Say($"achievements: screen {On(panel)}, its popup {On(built.achievementPopup)}, unlocked {PlayerPrefs.GetInt("achIndex")}");
built.achievements.closeAchievementPopup(built.achievementPopup);
menu.closePopup(panel);
menu.SceneChanger();
Say($"play: choose screen {On(menu.chooseScreen)}");
menu.OpenPlayScene();
Host.Step(0.02f);
if (!menu.sceneLoader.activeSelf) return;

var play = Scenes.BuildPlay();
// Taken before any frame, so the camera still sits where it was built: (0, 3, -6) minus the player
// at the origin gives (0, 3, -6).
var startOffset = play.mainCam.transform.position - play.player.transform.position;
Host.Step(0.02f);
// Pressing marks the key both held and down. Down is cleared after every frame, so only the first
// of the 75 frames that follow sees a fresh press, while it stays held until Release.
Host.Press(KeyCode.Mouse0);
Host.Run(1.5f);
Host.Release(KeyCode.Mouse0);
Say($"fire held: rounds {play.gun.maxAmmoCout}, {play.score.text}, zombie {(Host.objects.Contains(play.zombie.gameObject) ? "standing" : "dead")}, kills {play.achievements.zombieKillCounter}, achievement \"{play.achievements.achDisplayText.text}\"");
Host.Press(KeyCode.R);
Host.Step(0.02f);
Host.Release(KeyCode.R);
Say($"R: rounds {play.gun.maxAmmoCout}");
var zombie = Scenes.Zombie(new Vector3(0, 1, -8), play.score);
Host.Run(1);
zombie.footstep(1);
Say($"second zombie: {State(zombie)} at {zombie.transform.position}, footstep {zombie.GetComponent<AudioSource>().clip.name}");
zombie.checkSight();
Say($"it sees the player: {State(zombie)}");
var player = play.player.transform;
for (int i = 0; i < 200 && State(zombie) != "hunt"; i++) { player.position += new Vector3(0.3f, 0, 0); Host.Step(0.02f); }
Say($"player runs off to {player.position}: {State(zombie)}, camera offset {play.mainCam.transform.position - player.position} (at start {startOffset})");
for (int i = 0; i < 1000 && State(zombie) != "kill"; i++) { player.position -= new Vector3(0.05f, 0, 0); Host.Step(0.02f); }
Host.Run(0.5f);
Say($"player walks back: {State(zombie)}, death camera {On(zombie.deathCam)} at {zombie.deathCam.transform.position} easing to {zombie.camPos.position}, main camera {On(play.mainCam)}");
Say($"crosshair {GUI.lastTexture?.name} drawn at {GUI.lastRect}");

static void Say(string line) => Console.WriteLine("> " + line);
static string On(GameObject g) => g.activeInHierarchy ? "shown" : "hidden";
// Reads the non-public instance field named state. If EnemyAI had no such field, GetField would
// return null and this line would throw.
static string State(EnemyAI ai) => (string)typeof(EnemyAI).GetField("state", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ai);
