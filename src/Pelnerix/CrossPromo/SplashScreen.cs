/*
 * Shows a full-screen cross-promotion image for another app, driven by a remote JSON config that
 * lists the apps and a display interval in days. Awake sizes the image to the screen's aspect,
 * loads the saved local state from PlayerPrefs and starts the config download. The downloaded
 * config picks the current game and decides whether to show: never when IntervalDays is
 * DISPLAY_DISABLED, at once when the config's hash differs from the saved one, and otherwise only
 * after IntervalDays have passed. Showing downloads the image, enables the Canvas, saves the date,
 * game and hash, and can freeze Time.timeScale until OnClose or OnClick restores it and destroys
 * the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Pelnerix.CrossPromo
{
    public class SplashScreen : MonoBehaviour
    {
        /// <summary>
        /// Also the default for IntervalDays, so a config without that field never displays.
        /// </summary>
        internal const int DISPLAY_DISABLED = -1;

        public RawImage SplashImage;
        public bool PauseGameOnDisplay = true;

        private const string CROSSPROMO_SPLASHSCREEN_LOCAL_DATA = "CrossPromo_SplashScreen_Local_Data";
        /// <summary>
        /// Landscape sizes; portrait screens get them with width and height swapped.
        /// </summary>
        private readonly Vector2 SPLASHSCREEN_SIZE_43 = new Vector2(1600, 1200);
        private readonly Vector2 SPLASHSCREEN_SIZE_169 = new Vector2(1920, 1080);
        private const string DataUrl = "https://cdn.example/games/mobile_games/cross_promo/kingcrusher.json";

        private SplashScreenRemoteData _remoteData;
        private SplashScreenGameRemoteData _currentGameData;
        /// <summary>
        /// Written only when PauseGameOnDisplay pauses the game in DisplaySplashScreen.
        /// </summary>
        private float _timeScaleBeforePause;
        private SplashScreenLocalData _localData;

        void Awake()
        {
            _remoteData = null;
            UpdateRawImageSize();

            GetLocalSettings();
            StartCoroutine(DowloadConfiguration());
        }

        IEnumerator DowloadConfiguration()
        {
            using (WWW www = new WWW(DataUrl))
            {
                // Waits for the download to finish; on error only a log line is written.
                yield return www;

                if (!string.IsNullOrEmpty(www.error))
                {
                    Debug.Log("Error .. " + www.error);
                }
                else
                {
                    Debug.Log("Found ... ==>" + www.text + "<==");

                    string response = www.text;

                    if (string.IsNullOrEmpty(response))
                    {
                        response = string.Empty;
                    }

                    _remoteData = JsonConvert.DeserializeObject<SplashScreenRemoteData>(response);
                    // Builds the AppName lookup, which must exist before the ContainsKey and
                    // indexer calls below.
                    _remoteData.ComputeGamesData();

                    // Picks a fresh game when the saved name is not a key, such as on the first
                    // run or after that app left the config.
                    if (!_remoteData.GameRemoteDatas.ContainsKey(_localData.CurrentGame))
                    {
                        _localData.CurrentGame = PickNewRandomGame();
                    }

                    _currentGameData = _remoteData.GameRemoteDatas[_localData.CurrentGame];
                    DisplaySplashScreenAfterRequirementsCheck();
                }

            }
        }

        private void GetLocalSettings()
        {
            // LastDisplayDate defaults to DateTime.MinValue, so the interval check always counts
            // the elapsed time as far longer than any interval.
            var defaultData = new SplashScreenLocalData
                              {
                                  LastDisplayDate = DateTime.MinValue.ToString(SplashScreenLocalData.DISPLAY_DATE_FORMAT)
                              };

            // The default JSON is used only when the key has never been saved.
            string json = PlayerPrefs.GetString(CROSSPROMO_SPLASHSCREEN_LOCAL_DATA, JsonUtility.ToJson(defaultData));

            _localData = JsonUtility.FromJson<SplashScreenLocalData>(json);
        }

        public void OnClose()
        {
            CloseSplashScreen(PauseGameOnDisplay);
        }

        public void OnClick()
        {
            // Opens the Android store link, then closes like OnClose.
            Application.OpenURL(_currentGameData.AndroidStoreUrl);
            CloseSplashScreen(PauseGameOnDisplay);
        }

        private void UpdateRawImageSize()
        {
            Vector2 rectSize;
            // Long side over short side, so the ratio is always at least 1. A 1080x2340 portrait
            // screen gives 2.17, which is at least 1.77, so the rect becomes 1080x1920; a 768x1024
            // screen gives 1.33 and 1200x1600.
            float screenRatio = Screen.width < Screen.height ? Screen.height / (float)Screen.width : Screen.width / (float)Screen.height;
            if (Screen.height > Screen.width)
            {
                if (screenRatio >= 1.77f)
                {
                    rectSize = new Vector2(SPLASHSCREEN_SIZE_169.y, SPLASHSCREEN_SIZE_169.x);
                }
                else
                {
                    rectSize = new Vector2(SPLASHSCREEN_SIZE_43.y, SPLASHSCREEN_SIZE_43.x);
                }
            }
            else
            {
                if (screenRatio >= 1.77f)
                {
                    rectSize = SPLASHSCREEN_SIZE_169;
                }
                else
                {
                    rectSize = SPLASHSCREEN_SIZE_43;
                }
            }

            SplashImage.rectTransform.sizeDelta = rectSize;
        }

        /// <summary>
        /// Restores the time scale only when the caller says the game was paused; always destroys
        /// the whole object.
        /// </summary>
        private void CloseSplashScreen(bool hasPausedGame = false)
        {
            if (hasPausedGame)
            {
                Time.timeScale = _timeScaleBeforePause;
            }

            Destroy(gameObject);
        }

        private void DisplaySplashScreenAfterRequirementsCheck()
        {
            // Checks run in order: disabled config, then a changed config hash, then the day
            // interval.
            if (_remoteData.IntervalDays == DISPLAY_DISABLED)
            {
                CloseSplashScreen();
            }
            else if (_localData.RemoteDataHash != _remoteData.Hash)
            {
                StartCoroutine(DisplaySplashScreen());
            }
            else
            {
                DateTime lastDisplayDate;

                if (!DateTime.TryParse(_localData.LastDisplayDate, out lastDisplayDate))
                {
                    throw new Exception("[CrossPromo] Failed to parse last display date from PlayerPrefs");
                }

                // Both sides are UTC, since DisplaySplashScreen saves the date from
                // DateTime.UtcNow.
                TimeSpan timeSinceLastDisplay = DateTime.UtcNow - lastDisplayDate;

                // With IntervalDays 3 and a display 2.5 days ago, 0.5 days are logged as remaining
                // and the screen closes.
                if (timeSinceLastDisplay.TotalDays >= _remoteData.IntervalDays)
                {
                    StartCoroutine(DisplaySplashScreen());
                }
                else
                {
                    Debug.Log("[CrossPromo] Already displayed, still " + (_remoteData.IntervalDays - timeSinceLastDisplay.TotalDays) + " days to wait");
                    CloseSplashScreen();
                }
            }
        }

        private IEnumerator DisplaySplashScreen()
        {
            string splashScreenUrl = _currentGameData.SplashScreenUrl;
            if (string.IsNullOrEmpty(splashScreenUrl) || !splashScreenUrl.StartsWith("https://"))
            {
                throw new Exception("[CrossPromo] Invalid URL " + splashScreenUrl + " for splash screen");
            }

            var webRequest = UnityWebRequest.Get(splashScreenUrl);
            yield return webRequest.Send();

            byte[] data = webRequest.downloadHandler.data;
            // The size given here is replaced by the image's own size when LoadImage succeeds.
            var sprite = new Texture2D((int)SplashImage.rectTransform.sizeDelta.x,
                                       (int)SplashImage.rectTransform.sizeDelta.y,
                                       TextureFormat.RGB24,
                                       false)
                         {
                             wrapMode = TextureWrapMode.Clamp,
                             filterMode = FilterMode.Bilinear
                         };

            bool succeed = sprite.LoadImage(data);

            if (!succeed)
            {
                throw new Exception("[CrossPromo] Failed to load image into texture");
            }

            SplashImage.texture = sprite;

            Canvas canvas = GetComponent<Canvas>();

            if (!canvas)
            {
                throw new Exception("[CrossPromo] Failed to display splash screen (no Canvas found)");
            }

            // The image becomes visible only after its texture loaded.
            canvas.enabled = true;
            _localData.LastDisplayDate = DateTime.UtcNow.ToString(SplashScreenLocalData.DISPLAY_DATE_FORMAT);
            // The shown game goes into the history and the next one is picked now, so the next
            // display shows a different app. Saving the hash makes later launches wait for the
            // interval.
            _localData.DisplayedGames.Add(_localData.CurrentGame);
            _localData.CurrentGame = PickNewRandomGame();
            _localData.RemoteDataHash = _remoteData.Hash;

            // Save writes the prefs to disk right away instead of waiting for the application to
            // quit.
            PlayerPrefs.SetString(CROSSPROMO_SPLASHSCREEN_LOCAL_DATA, JsonUtility.ToJson(_localData));
            PlayerPrefs.Save();

            if (PauseGameOnDisplay)
            {
                // The previous scale is kept so CloseSplashScreen can restore it; 0 freezes
                // time-based updates.
                _timeScaleBeforePause = Time.timeScale;
                Time.timeScale = 0;
            }
        }

        private string PickNewRandomGame()
        {
            // Once every app has been shown, the history is cleared. With 3 apps and 3 shown, all
            // 3 are candidates again, including the one just shown.
            if (_localData.DisplayedGames.Count >= _remoteData.Apps.Count)
            {
                _localData.DisplayedGames.Clear();
            }

            var remainingGames = _remoteData.Apps.FindAll(s => !_localData.DisplayedGames.Contains(s.AppName)).ToList();
            // Random.Range with ints excludes the upper bound, so every index from 0 to Count-1
            // can be picked.
            string pick = remainingGames[UnityEngine.Random.Range(0, remainingGames.Count)].AppName;
            return pick;
        }
    }

    class SplashScreenGameRemoteData
    {
        public string AppName;
        public string SplashScreenUrlSquare;
        public string SplashScreenUrlWide;
        public string AndroidStoreUrl;
        public string IOSStoreUrl;

        /// <summary>
        /// Uses the same 1.77 long-to-short ratio as UpdateRawImageSize, so the wide image goes
        /// with the 16:9 rect.
        /// </summary>
        public string SplashScreenUrl
        {
            get
            {
                float screenRatio = Screen.width < Screen.height ? Screen.height / (float)Screen.width : Screen.width / (float)Screen.height;
                if (screenRatio >= 1.77f)
                {
                    return SplashScreenUrlWide;
                }

                return SplashScreenUrlSquare;
            }
        }
    }

    class SplashScreenRemoteData
    {
        public List<SplashScreenGameRemoteData> Apps;
        public int IntervalDays = SplashScreen.DISPLAY_DISABLED;

        private string _hash;

        public Dictionary<string, SplashScreenGameRemoteData> GameRemoteDatas = new Dictionary<string, SplashScreenGameRemoteData>();

        /// <summary>
        /// MD5 of this object's JsonUtility serialization as 32 uppercase hex characters, computed
        /// once and cached in _hash.
        /// </summary>
        public string Hash
        {
            get
            {
                if (string.IsNullOrEmpty(_hash))
                {
                    using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
                    {
                        byte[] inputBytes = System.Text.Encoding.UTF8.GetBytes(JsonUtility.ToJson(this));
                        byte[] hashBytes = md5.ComputeHash(inputBytes);

                        System.Text.StringBuilder sb = new System.Text.StringBuilder();

                        for (int i = 0; i < hashBytes.Length; i++)
                        {
                            sb.Append(hashBytes[i].ToString("X2"));
                        }
                        _hash = sb.ToString();
                    }
                }

                return _hash;
            }
        }

        public void ComputeGamesData()
        {
            // Dictionary.Add throws on a duplicate AppName, and so does a second call to this
            // method.
            Apps.ForEach(s => GameRemoteDatas.Add(s.AppName, s));
        }
    }

    class SplashScreenLocalData
    {
        /// <summary>
        /// The format used when LastDisplayDate is saved.
        /// </summary>
        public const string DISPLAY_DATE_FORMAT = "yyyy.MM.dd HH:mm:ss";

        public string RemoteDataHash;
        public string LastDisplayDate;
        public string CurrentGame;
        public List<string> DisplayedGames = new List<string>();
    }
}
