/*
 * Stores player progress as Protocol Buffers files in numbered slot folders under Unity's
 * persistent data path, as one global save and one run save per slot. A single instance survives
 * scene loads, and Awake runs Init first so SavePath is set before any path is built from it.
 * Global saves pass through PlayerGameplay in both directions, and writing one can also push its
 * bytes to the cloud through SocialManager. MergeCloudSave parses incoming cloud bytes and keeps
 * them over the local file by comparing Crowns and SaveDate. Most slot parameters treat 0 as "the
 * current slot".
 */
using com.pelnerix.dts;
using Com.Pelnerix.Stores;
using Google.Protobuf;
using System;
using System.IO;
using UnityEngine;

public class SaveManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; any later instance is destroyed in Awake.
    /// </summary>
    public static SaveManager Instance;

    public const string CurrentSlotKey = "currentSlot";

    public const bool DebugMode = false;

    /// <summary>
    /// Only SetCurrentSlot changes this. Because a slot argument of 0 is replaced by this value,
    /// folder slot0 is reached that way only while this is also 0.
    /// </summary>
    private int _currentSlot = 0;

    public const int MaxSlot = 3;

    public RunSave CurrentRunSave;

    private static bool m_globalSaveLoaded = false;

    /// <summary>
    /// Template filled by string.Format: slot 2 gives SavePath + "slot2/".
    /// </summary>
    private static readonly string SaveSlotPath = "slot{0}/";

    private static readonly string DebugSavePath = "debug/slot{0}/";

    private static readonly string globalSaveName = "globalSave.dat";

    private static readonly string runSaveName = "runSave.dat";

    /// <summary>
    /// Null until Init runs, so every path built before Awake lacks the save root.
    /// </summary>
    private static string SavePath;

    private void Awake()
    {
        if (SaveManager.Instance != null)
        {
            DestroyImmediate(base.gameObject);
            return;
        }
        // Unity keeps only root objects across scene loads with DontDestroyOnLoad, so the object
        // is detached from its parent first.
        base.transform.SetParent(null);
        DontDestroyOnLoad(base.gameObject);
        SaveManager.Instance = this;
        this.Init();
    }

    public void Init()
    {
        SaveManager.SavePath = Application.persistentDataPath + "/save/";
        if (!Directory.Exists(SaveManager.SavePath))
        {
            Directory.CreateDirectory(SaveManager.SavePath);
        }
    }

    /// <summary>
    /// The boot: the boot scene's SaveManager carries the ManagerChecker the start scene waits for.
    /// It loads the global save into PlayerGameplay, then the run save, if any, into
    /// CurrentRunSave, reporting each step. An empty or unreadable global save ends in a new
    /// player, an unreadable run save in no run.
    /// </summary>
    private void Start()
    {
        ManagerChecker checker = GetComponent<ManagerChecker>();
        if (checker == null)
            return;
        // The result is null when the load threw, or when no global save file exists and
        // FromGlobalSave accepted null.
        if (this.LoadGlobal() == null)
            PlayerGameplay.Instance = null;
        // Reports step 1 of 2 done; the run load below is step 2.
        checker.LoadChanged(1, 2);
        try
        {
            this.LoadRun();
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.ToString());
        }
        PlayerPrefsManager.SetLoadTimeTimestamp();
        checker.LoadChanged(2, 2);
    }

    private void OnApplicationQuit()
    {
        PlayerGameplay.Instance.AddTimePlayed();
    }

    public int GetSlotCount()
    {
        int num = 0;
        // GetDirectories returns full paths, so "slot" is matched against the whole path, not just
        // the folder name.
        foreach (string path in Directory.GetDirectories(SaveManager.SavePath))
        {
            if (Directory.Exists(path))
            {
                if (path.Contains("slot"))
                {
                    num++;
                }
            }
        }
        return num;
    }

    public void SetCurrentSlot(int slot)
    {
        this._currentSlot = slot;
        PlayerPrefs.SetInt(SaveManager.CurrentSlotKey, slot);
    }

    /// <summary>
    /// The default 0 selects the current slot.
    /// </summary>
    public void DeleteSlot(int slot = 0)
    {
        if (slot == 0)
        {
            slot = this._currentSlot;
        }
        SaveManager.DeleteFileSave(SaveManager.globalSaveName, slot);
        SaveManager.DeleteFileSave(SaveManager.runSaveName, slot);
        // The stored slot key is cleared only when the deleted slot is the active one.
        if (slot == this._currentSlot)
        {
            PlayerPrefs.DeleteKey(SaveManager.CurrentSlotKey);
        }
        string path = string.Format(SaveManager.GetSavePath(), slot);
        if (!Directory.Exists(path))
        {
            return;
        }
        // Recursive delete removes the slot folder and anything else left in it, after the two
        // save files were removed by name.
        Directory.Delete(path, true);
    }

    private GlobalSave LoadGlobal(int slot)
    {
        if (slot == 0)
        {
            slot = this._currentSlot;
        }
        return (GlobalSave)SaveManager.Load(slot, SaveManager.globalSaveName, GlobalSave.Parser);
    }

    public void MergeCloudSave(byte[] memory)
    {
        Debug.LogError("Merge Save");
        using (StreamReader streamReader = new StreamReader(new MemoryStream(memory)))
        {
            Debug.Log("save steam: " + streamReader.ReadToEnd());
        }
        GlobalSave cloudSave = this.LoadMemorySave(memory);
        Debug.Log("Cloud save: " + cloudSave.Crowns);
        GlobalSave localSave = null;
        // Any failure reading the local save is swallowed, leaving localSave null so the cloud
        // copy is taken.
        try
        {
            localSave = this.LoadGlobal(0);
            Debug.Log("localSave save: " + localSave.Crowns);
        }
        catch
        {
        }
        // Cloud with 5 Crowns beats local with 3. Cloud with 3 beats local with 5 only if its
        // SaveDate is later. Equal Crowns with an older cloud date keeps the local file.
        if (localSave == null || cloudSave.Crowns > localSave.Crowns || (cloudSave.Crowns <= localSave.Crowns && DateTime.Parse(cloudSave.SaveDate) > DateTime.Parse(localSave.SaveDate)))
        {
            Debug.Log("override Save");
            // Writes the cloud copy to the current slot, then reloads it so PlayerGameplay
            // reflects it.
            this.SaveGlobal(cloudSave, 0);
            this.LoadGlobal();
        }
    }

    public GlobalSave LoadMemorySave(byte[] memory)
    {
        GlobalSave result;
        try
        {
            Debug.Log("memory lengt: " + memory.Length);
            // Parse errors are logged and rethrown, so MergeCloudSave stops before touching the
            // local file.
            result = (GlobalSave)SaveManager.LoadStream(memory, GlobalSave.Parser);
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
            throw;
        }
        return result;
    }

    /// <summary>
    /// Sets the loaded flag only when both reading and FromGlobalSave succeed. Any exception is
    /// logged and turned into a null result.
    /// </summary>
    public GlobalSave LoadGlobal()
    {
        GlobalSave result;
        try
        {
            GlobalSave globalSave = this.LoadGlobal(0);
            PlayerGameplay.Instance.FromGlobalSave(globalSave);
            SaveManager.m_globalSaveLoaded = true;
            result = globalSave;
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.ToString());
            result = null;
        }
        return result;
    }

    public bool IsSaveLoaded()
    {
        return SaveManager.m_globalSaveLoaded;
    }

    public void SaveGlobal()
    {
        this.SaveGlobal(PlayerGameplay.Instance.ToGlobalSave(), 0);
    }

    public void SaveGlobal(GlobalSave globalSave, int slot = 0)
    {
        if (slot == 0)
        {
            slot = this._currentSlot;
        }
        // Global saves pass true, so they may also go to the cloud; run saves below pass false.
        SaveManager.Save(globalSave, slot, SaveManager.globalSaveName, true);
    }

    public void LoadRun()
    {
        // Leaves CurrentRunSave null when no run file exists. Parse errors propagate to the
        // caller, which Start catches.
        this.CurrentRunSave = (RunSave)SaveManager.Load(this._currentSlot, SaveManager.runSaveName, RunSave.Parser);
    }

    public void SaveRun()
    {
        this.SaveRun(PlayerGameplay.Instance.ToRunSave());
        Debug.Log("SAVE RUN");
    }

    private void SaveRun(RunSave runSave)
    {
        SaveManager.Save(runSave, this._currentSlot, SaveManager.runSaveName, false);
    }

    public void DeleteRun()
    {
        SaveManager.DeleteFileSave(SaveManager.runSaveName, this._currentSlot);
    }

    /// <summary>
    /// Being static, this cannot read _currentSlot, so slot 0 is used literally and only files
    /// under slot0/ are removed.
    /// </summary>
    public static void DeleteSave()
    {
        SaveManager.m_globalSaveLoaded = false;
        SaveManager.DeleteFileSave(SaveManager.runSaveName, 0);
        SaveManager.DeleteFileSave(SaveManager.globalSaveName, 0);
    }

    private static void DeleteFileSave(string saveName, int slot)
    {
        string path = string.Format(SaveManager.GetSavePath(), slot) + saveName;
        if (!File.Exists(path))
        {
            return;
        }
        File.Delete(path);
    }

    private static IMessage Load(int slot, string saveName, MessageParser parser)
    {
        // Returns null only for a missing file. Read or parse failures propagate.
        string path = string.Format(SaveManager.GetSavePath(), slot) + saveName;
        if (!File.Exists(path))
        {
            return null;
        }
        IMessage result;
        using (FileStream fileStream = File.OpenRead(path))
        {
            result = parser.ParseFrom(fileStream);
        }
        return result;
    }

    private static IMessage LoadStream(byte[] saveRaw, MessageParser parser)
    {
        IMessage result;
        using (MemoryStream memoryStream = new MemoryStream(saveRaw))
        {
            try
            {
                result = parser.ParseFrom(memoryStream);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw;
            }
        }
        return result;
    }

    private static void Save(IMessage save, int slot, string saveName, bool cloudSave = false)
    {
        // CreateDirectory does nothing when the folder already exists. File.Create below truncates
        // any previous save.
        string text = string.Format(SaveManager.GetSavePath(), slot);
        Directory.CreateDirectory(text);
        string path = text + saveName;
        using (FileStream fileStream = File.Create(path))
        {
            save.WriteTo(fileStream);
            byte[] array = new byte[(int)fileStream.Length];
            fileStream.Read(array, 0, (int)fileStream.Length);
            // The cloud copy is sent only when the caller asked for it and SocialManager's cloud
            // switch is on.
            if (cloudSave && SocialManager.s_useCloudSave)
            {
                SocialManager.Instance.SaveDataToCloud(save.ToByteArray());
            }
        }
    }

    private static string GetSavePath()
    {
        // Still holds the {0} placeholder; callers format it with a slot number.
        return SaveManager.SavePath + SaveManager.SaveSlotPath;
    }
}
