/*
 * Boots the game. On the first pass through this scene in a process, it chooses an initial
 * language, waits until every listed manager reports Ready, then maps the current build index to
 * the scene to open next. Before that scene loads, every distinct skin scene is loaded additively.
 * Afterwards each skin scene is handed to PoolingManager and unloaded one at a time, while the
 * cameras that were active stay switched off. The static s_alreadyLoaded makes later passes skip
 * straight to the scene switch.
 */
using Com.Pelnerix.Stores;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartScene : MonoBehaviour
{
    public List<ManagerChecker> ManagersToLoad;

    public IOSRoot IosRoot;

    public SocialManager SocialManager;

    /// <summary>
    /// Static, so it survives scene loads; it is set once all managers are ready.
    /// </summary>
    private static bool s_alreadyLoaded;
    void Awake()
    {
        Debug.Log("=========");

        // Forwards Unity log messages to a CrashToAnalytics handler.
        Application.logMessageReceived += new CrashToAnalytics().OnLog;
        Log("StartScene Awake");
    }

    IEnumerator Start()
    {
        Log("Start Scene");

        // The frame rate follows the display refresh rate; vSync is turned off because Unity
        // ignores targetFrameRate while vSync is on.
        Application.targetFrameRate = Screen.currentResolution.refreshRate;
        QualitySettings.vSyncCount = 0;

        int currentScene = SceneManager.GetActiveScene().buildIndex;

        if (!s_alreadyLoaded)
        {

            Log("scene: " + (currentScene + 1));

            // A language is chosen automatically only when the saved load timestamp is below this
            // fixed threshold; otherwise the current language is kept. If several available
            // languages match the system one, the last match wins; with no match, language index 2
            // is used.
            if (PlayerPrefsManager.GetLoadTimeTimestamp() < 1490358000)
            {
                dtsLanguage selected = getSystemLanguage();
                bool atLeastOne = false;
                for (int i = 0; i < LanguageManager.Instance.AvailableLanguages.Count; i++)
                {
                    if (LanguageManager.Instance.AvailableLanguages[i].Language == selected)
                    {
                        LanguageManager.Instance.SetLanguage(i);
                        atLeastOne = true;
                    }
                }
                if (!atLeastOne)
                    LanguageManager.Instance.SetLanguage(2);
            }

            int countSteps = ManagersToLoad.Count * 2;
            Log("waiting for " + countSteps + " managers to load....");
            foreach (ManagerChecker manag in ManagersToLoad)
            {
                manag.callbackOnLoadChanged = (done, total) =>
                {
                    StatusUI.instance.ChangeStatusText("Loading... (" + (++countSteps) + "/" + (ManagersToLoad.Count * 2) + ")");
                };
            }

            // Waits two frames before polling, then checks once per frame until every manager's
            // Ready is true; there is no timeout.
            yield return null;
            yield return null;
            while (true)
            {
                yield return null;
                bool done = true;
                foreach (ManagerChecker check in ManagersToLoad)
                {
                    if (!check.Ready)
                    {
                        done = false;
                        break;
                    }
                }

                if (done)
                    break;
            }
            s_alreadyLoaded = true;
        }

        string sceneName = PlayerGameplay.Instance.CurrentState == GameState.Menu || PlayerGameplay.Instance.CurrentState == GameState.MainMenu ? "MainMenu" : "MainGameplay";

        // Maps the active build index to the next scene: 0 opens FirstStart, 2 opens MainMenu, and
        // 3 opens MainMenu or MainGameplay depending on the game state. Index 7 opens the scene
        // just before TeamBuilding in build order, and 9 opens TeamBuilding. Any other index opens
        // the next one, so index 5 leads to 6.
        switch (currentScene)
        {
            case 0:
                currentScene = SceneUtility.GetBuildIndexByScenePath("FirstStart");
                break;
            case 3:
                currentScene = SceneUtility.GetBuildIndexByScenePath(sceneName);
                break;
            case 2:
                currentScene = SceneUtility.GetBuildIndexByScenePath("MainMenu");
                break;
            case 7:
                currentScene = SceneUtility.GetBuildIndexByScenePath("TeamBuilding") - 1;
                break;
            case 9:
                currentScene = SceneUtility.GetBuildIndexByScenePath("TeamBuilding");
                break;
            default:
                currentScene += 1;
                break;
        }


        // Collects each skin scene name once, then starts loading them all additively without
        // waiting for them.
        List<string> scenesNames = new List<string>();
        foreach (CharacterSkin skin in HeroInformations.Instance.Skins)
        {
            if (!scenesNames.Contains(skin.SceneName))
                scenesNames.Add(skin.SceneName);
        }

        for (int i = 0; i < scenesNames.Count; i++)
        {
            Log("Loading scene async skin: " + scenesNames[i]);
            SceneManager.LoadSceneAsync(scenesNames[i], LoadSceneMode.Additive);
        }

        Log("loading currentsScene: " + currentScene + " - " + SceneManager.GetSceneByBuildIndex(currentScene).name);
        AsyncOperation op = SceneManager.LoadSceneAsync(currentScene);
        yield return op;
        op.allowSceneActivation = true;
        Log("currentScene loaded !");
        List<GameObject> list = new List<GameObject>();
        // Camera.allCameras lists only enabled cameras; each is deactivated and remembered, so
        // exactly these can be reactivated once the skin scenes are gone.
        foreach (var c in Camera.allCameras)
        {
            c.gameObject.SetActive(false);
            list.Add(c.gameObject);
        }
        Log("scene Change...");
        for (int i = 0; i < scenesNames.Count; i++)
        {
            Log("Loading scene async skin: " + scenesNames[i]);
        }
        foreach (CharacterSkin skin in HeroInformations.Instance.Skins)
        {
            if (!scenesNames.Contains(skin.SceneName))
                scenesNames.Add(skin.SceneName);
        }
        for (int i = 0; i < scenesNames.Count; i++)
        {
            Log("AddSceneToPool scene async skin: " + scenesNames[i]);
            var scene = SceneManager.GetSceneByName(scenesNames[i]);
            StartCoroutine(PoolingManager.Instance.AddSceneToPool(scene));
  
        }

        foreach (var go in list)
        {
            go.gameObject.SetActive(false);
        }

        // Unloads skin scenes one at a time, waiting for each unload and for a frame on either
        // side before moving on.
        foreach (var forUnload in scenesNames)
        {
            yield return new WaitForEndOfFrame();
            Log("unload scene name: " + forUnload);
            yield return  SceneManager.UnloadSceneAsync(forUnload);
            yield return new WaitForEndOfFrame();

        }

        foreach (var go in list)
        {
            go.gameObject.SetActive(true);
        }
    }


    void Log(string text)
    {
    }

    /// <summary>
    /// Maps the device's system language to a dtsLanguage by its enum name; any language not listed
    /// falls back to En.
    /// </summary>
    dtsLanguage getSystemLanguage()
    {
        string systemLanguage = Application.systemLanguage.ToString();
        switch (systemLanguage)
        {
            case "French":
                return dtsLanguage.Fr;

            case "English":
                return dtsLanguage.En;

            case "Polish":
                return dtsLanguage.Pl;

            case "ChineseSimplified":
                return dtsLanguage.Zhcn;

            case "ChineseTraditional":
                return dtsLanguage.Zhtw;

            case "Russian":
                return dtsLanguage.Ru;

            case "Spanish":
                return dtsLanguage.Es;

            case "PortugueseBrazil":
                return dtsLanguage.Ptbr;

            default:
                return dtsLanguage.En;
        }
    }
}
