// Plays the Unity player's part: the engine stand-in (UnityEngine.EngineLoop) runs the game from its boot scene.
// It sets the app's data folder and the build's scene list, builds the boot scene's objects (the scene files are
// not here, so a later scene's own objects aren't there either), loads scene 0 and runs frames of 1/60 s until
// the boot has loaded its next scene, or a frame limit. The log goes to standard output as it comes.
using System;
using System.Collections.Generic;
using System.IO;
using CodeStage.AntiCheat.Detectors;
using Com.Pelnerix.Stores;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class UnityPlayer
{
	/// <summary>The build's scenes in build order: the boot scene at index 0, then FirstStart, where
	/// StartScene's switch goes from index 0, then the scenes the game loads by name.</summary>
	public static readonly string[] BuildScenes =
	{
		"Start", "FirstStart", "MainMenu", "MainGameplay", "TeamBuilding", "ChooseAdventure", "PrepareAdventure", "TeamBuildingLeader", "TeamsShop"
	};

	/// <summary>Ten seconds of frames.</summary>
	public const int FrameLimit = 600;

	/// <summary>Argument: the data folder (Application.persistentDataPath); without it, the stand-in's default
	/// folder. Exit code 0 once the boot has loaded its next scene, 1 if it had not within the frame limit.</summary>
	public static int Main(string[] args)
	{
		if (args.Length > 0)
		{
			Application.persistentDataPath = Path.GetFullPath(args[0]);
		}
		Console.WriteLine("Data folder: " + Application.persistentDataPath);
		List<string> loaded = new List<string>();
		SceneManager.sceneLoaded += (scene, mode) => loaded.Add(scene.buildIndex + " " + scene.name);
		EngineLoop.SetBuildScenes(BuildScenes);
		EngineLoop.SceneContents[BuildScenes[0]] = BuildBootScene;
		SceneManager.LoadScene(0);
		bool booted = EngineLoop.RunUntil(() => SceneManager.GetActiveScene().buildIndex > 0, FrameLimit);

		Console.WriteLine("Scenes loaded: " + string.Join(", ", loaded));
		if (!booted)
		{
			Console.WriteLine("The boot had not loaded its next scene after " + FrameLimit + " frames.");
		}
		PlayerGameplay player = PlayerGameplay.Instance;
		Console.WriteLine("Player: gems " + (int)player.Gems + ", tutorial step " + player.TutorialStep + ", language "
			+ TranslationBase.Instance.current.Langage + ", run saved " + (SaveManager.Instance.CurrentRunSave != null));
		Application.Quit();
		return booted ? 0 : 1;
	}

	/// <summary>
	/// The boot scene's objects, as its scene file would hold them: the engine calls this when scene 0 loads and
	/// wakes them once all exist, in this order. StartScene waits on the save manager's checker; the managers
	/// the game keeps across scenes keep themselves, or sit under the Managers root that MainThread keeps; the
	/// serialized fields the boot needs come from Data/{script}.json, the data managers' stats assets are empty.
	/// </summary>
	public static void BuildBootScene()
	{
		StartScene startScene = new GameObject("StartScene").AddComponent<StartScene>();
		new GameObject("StatusUI").AddComponent<StatusUI>();

		GameObject save = new GameObject("SaveManager");
		save.AddComponent<SaveManager>();
		startScene.ManagersToLoad.Add(save.AddComponent<ManagerChecker>());
		new GameObject("ResourcesManager").AddComponent<ResourcesManager>();
		TranslationBase translation = new GameObject("TranslationBase") { tag = "LocalisationPrefab" }.AddComponent<TranslationBase>();
		Fill(translation);
		translation.TextConverterPrefab = ConverterTemplate(translation.transform);
		new GameObject("BackbtnManager").AddComponent<BackbtnManager>();
		new GameObject("SocialManager").AddComponent<SocialManager>();
		new GameObject("ApplicationHandler").AddComponent<ApplicationHandler>();

		Transform managers = new GameObject("Managers").AddComponent<MainThread>().transform;
		Add<TimeCheatingDetector>(managers);
		Add<DailyRewardManager>(managers);
		Add<AdManager>(managers);
		Add<PurchaseManager>(managers);
		Add<AdventureManager>(managers);
		Fill(Add<WorldsDefinitions>(managers));
		Add<HeroInformations>(managers).Datas = ScriptableObject.CreateInstance<StatsData>();
		Add<LeaderInformations>(managers).Datas = ScriptableObject.CreateInstance<StatsData>();
		Add<EnemyInformations>(managers).Datas = ScriptableObject.CreateInstance<StatsData>();
		Add(managers, "ItemsManager");
		Add<CompositionInformations>(managers);
		Add<AchievementsManager>(managers);
		Add<RunEffectManager>(managers);
		Add(managers, "CapacitiesManager");
	}

	/// <summary>TranslationBase's converter prefab, as the prefab holds it: a blank converter with its plain Text,
	/// kept under an inactive holder that goes along with TranslationBase from scene to scene.</summary>
	private static TextMeshConverter ConverterTemplate(Transform translation)
	{
		GameObject holder = new GameObject("Prefabs");
		holder.SetActive(false);
		holder.transform.SetParent(translation);
		TextMeshConverter converter = new GameObject("TextConverter").AddComponent<TextMeshConverter>();
		converter.transform.SetParent(holder.transform);
		converter.TextUnity = new GameObject("Text").AddComponent<Text>();
		converter.TextUnity.transform.SetParent(converter.transform);
		return converter;
	}

	private static T Add<T>(Transform parent) where T : Component => (T)Add(parent, typeof(T));

	/// <summary>By name, for the game's internal scripts, as the engine adds a scene's scripts.</summary>
	private static Component Add(Transform parent, string script) => Add(parent, Type.GetType(script + ", Game", true));

	private static Component Add(Transform parent, Type script)
	{
		GameObject go = new GameObject(script.Name);
		go.transform.SetParent(parent);
		return go.AddComponent(script);
	}

	private static void Fill(object target)
	{
		string path = Path.Combine(AppContext.BaseDirectory, "Data", target.GetType().Name + ".json");
		JsonUtility.FromJsonOverwrite(File.ReadAllText(path), target);
	}
}
