using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Sirenix.Utilities;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;
using TalraTia.Tech;

namespace CyveBexSdk.Internal.CalroRex.RemoteConfig
{
    public class RemoteConfigManager
    {
        public delegate void OnInitFinishedHandler(string error);

        private delegate void OnUrlCallback(string url, Dictionary<string, string> parameters);

        private List<OnInitFinishedHandler> _onInitFinishedCallbacks = new();

        private Dictionary<Type, List<object>> _configurations = new();

        private Dictionary<string, string> _jsonConfigurations = new();
        private string _cyveBexVersion;
        private int _appOpenCount;

        private const string ConfigPlayerPrefsKey = "ConfigPlayerPrefs";

        private const string RemoteConfigApiBaseUrl = "https://remote-settings.config.example/api/settings?";

        private const string AdvertisingIdKey = "uuid";
        private const string CyveBexVersionKey = "vs_version";
        private const string SourceVersionKey = "app_version";
        private const string SourceIdKey = "bundle_id";
        private const string PlatformKey = "platform";
        private const string AppOpenCountKey = "app_open_count";

        private const string DalmevanConfigJsonKey = "Dalmevan_Config";
        private const string DalmevanSegmentationIdKey = "segmentationId";
        private const string DalmevanAbTestIdKey = "abTestId";
        private const string DalmevanAbTestCohortIdKey = "cohortId";
        private const string DalmevanAbTestCohortNameKey = "cohortName";
        private const string DalmevanAbTestVersionIdKey = "versionId";

        #region Dalmevan Internal Dashboard Ids

        private int _segmentationId;

        /// <summary>
        /// The segmentation id set only if it exists in the Dalmevan Test's cohort
        /// </summary>
        public int SegmentationId
        {
            get
            {
                //Lazy valued if already set from previous session
                if (_segmentationId == 0 && BinaryPrefs.HasKey(ConfigPlayerPrefsKey + DalmevanSegmentationIdKey))
                {
                    _segmentationId = BinaryPrefs.GetInt(ConfigPlayerPrefsKey + DalmevanSegmentationIdKey, 0);
                }

                return _segmentationId;
            }
            private set
            {
                _segmentationId = value;
                if (value == 0)
                {
                    if (BinaryPrefs.HasKey(ConfigPlayerPrefsKey + DalmevanSegmentationIdKey))
                        BinaryPrefs.DeleteKey(ConfigPlayerPrefsKey + DalmevanSegmentationIdKey);
                }
                else BinaryPrefs.SetInt(ConfigPlayerPrefsKey + DalmevanSegmentationIdKey, value);
            }
        }

        private int _abTestId;

        /// <summary>
        /// The Dalmevan Test id retrieved from Remote Settings
        /// </summary>
        public int AbTestId
        {
            get
            {
                //Lazy valued if already set from previous session
                if (_abTestId == 0 && BinaryPrefs.HasKey(ConfigPlayerPrefsKey + DalmevanAbTestIdKey))
                {
                    _abTestId = BinaryPrefs.GetInt(ConfigPlayerPrefsKey + DalmevanAbTestIdKey, 0);
                }

                return _abTestId;
            }
            private set
            {
                _abTestId = value;
                if (value == 0)
                {
                    if (BinaryPrefs.HasKey(ConfigPlayerPrefsKey + DalmevanAbTestIdKey))
                        BinaryPrefs.DeleteKey(ConfigPlayerPrefsKey + DalmevanAbTestIdKey);
                }
                else BinaryPrefs.SetInt(ConfigPlayerPrefsKey + DalmevanAbTestIdKey, value);
            }
        }

        private string _abTestCohortName;

        /// <summary>
        /// The Dalmevan Test's cohort name retrieved from Remote Settings
        /// </summary>
        public string AbTestCohortName
        {
            get
            {
                //Lazy valued if already set from previous session
                if (_abTestCohortName == null && BinaryPrefs.HasKey(ConfigPlayerPrefsKey + DalmevanAbTestCohortNameKey))
                {
                    _abTestCohortName = BinaryPrefs.GetString(ConfigPlayerPrefsKey + DalmevanAbTestCohortNameKey, "");
                }

                return _abTestCohortName;
            }
            private set
            {
                _abTestCohortName = value;
                if (value == null)
                {
                    if (BinaryPrefs.HasKey(ConfigPlayerPrefsKey + DalmevanAbTestCohortNameKey))
                        BinaryPrefs.DeleteKey(ConfigPlayerPrefsKey + DalmevanAbTestCohortNameKey);
                }
                else BinaryPrefs.SetString(ConfigPlayerPrefsKey + DalmevanAbTestCohortNameKey, value);
            }
        }

        private int _abTestCohortId;

        /// <summary>
        /// The Dalmevan Test's cohort id retrieved from Remote Settings
        /// </summary>
        public int AbTestCohortId
        {
            get
            {
                //Lazy valued if already set from previous session
                if (_abTestCohortId == 0 && BinaryPrefs.HasKey(ConfigPlayerPrefsKey + DalmevanAbTestCohortIdKey))
                {
                    _abTestCohortId = BinaryPrefs.GetInt(ConfigPlayerPrefsKey + DalmevanAbTestCohortIdKey, 0);
                }

                return _abTestCohortId;
            }
            private set
            {
                _abTestCohortId = value;
                if (value == 0)
                {
                    if (BinaryPrefs.HasKey(ConfigPlayerPrefsKey + DalmevanAbTestCohortIdKey))
                        BinaryPrefs.DeleteKey(ConfigPlayerPrefsKey + DalmevanAbTestCohortIdKey);
                }
                else BinaryPrefs.SetInt(ConfigPlayerPrefsKey + DalmevanAbTestCohortIdKey, value);
            }
        }

        private int _abTestVersionId;

        /// <summary>
        /// The Dalmevan Test's version's id retrieved from Remote Settings
        /// </summary>
        public int AbTestVersionId
        {
            get
            {
                //Lazy valued if already set from previous session
                if (_abTestVersionId == 0 && BinaryPrefs.HasKey(ConfigPlayerPrefsKey + DalmevanAbTestVersionIdKey))
                {
                    _abTestVersionId = BinaryPrefs.GetInt(ConfigPlayerPrefsKey + DalmevanAbTestVersionIdKey, 0);
                }

                return _abTestVersionId;
            }
            private set
            {
                _abTestVersionId = value;
                if (value == 0)
                {
                    if (BinaryPrefs.HasKey(ConfigPlayerPrefsKey + DalmevanAbTestVersionIdKey))
                        BinaryPrefs.DeleteKey(ConfigPlayerPrefsKey + DalmevanAbTestVersionIdKey);
                }
                else BinaryPrefs.SetInt(ConfigPlayerPrefsKey + DalmevanAbTestVersionIdKey, value);
            }
        }

        #endregion

        private static RemoteConfigManager _instance;

        public static RemoteConfigManager Instance
        {
            get
            {
                if (_instance == null) _instance = new RemoteConfigManager();
                return _instance;
            }
        }

        private bool _initializing;

        private bool _initFinished;
        private string _initError;

        public bool HasCache => !string.IsNullOrEmpty(BinaryPrefs.GetString(ConfigPlayerPrefsKey, ""));

        /// <summary>
        /// Fill all base parameters needed for the first request
        /// Then request the device's advertisingID and add it to parameters of the callback
        /// The first request must be done using the advertisingId in order to get relevant data and differentiate devices
        /// </summary>
        /// <param name="callback">The callback with the base url followed by the different parameters to add</param>
        private void RemoteConfigApiUrl(OnUrlCallback callback)
        {
            string platform;
#if UNITY_EDITOR
            platform = "editor";
#elif UNITY_ANDROID
            platform = "android";
#else
            platform = "other";
#endif
            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                {SourceVersionKey, Application.version},
                {SourceIdKey, Application.identifier},
                {PlatformKey, platform},
                {AppOpenCountKey, _appOpenCount.ToString()}
            };

            if (!string.IsNullOrEmpty(_cyveBexVersion))
                parameters.Add(CyveBexVersionKey, _cyveBexVersion);
            Application.AdvertisingIdentifierCallback onAdvertisingId =
                (advertisingId, trackingEnabled, error) =>
                {
                    if (!trackingEnabled)
                    {
                        advertisingId = "00000000-0000-0000-0000-000000000000"; //all zeros means users refusing personalised advertising 
                    }

                    parameters.Add(AdvertisingIdKey, advertisingId);
                    callback.Invoke(RemoteConfigApiBaseUrl, parameters);
                };
            // Where the id cannot be asked (the editor, some platforms) no answer comes: sent as refused, all zeros
            if (!Application.RequestAdvertisingIdentifierAsync(onAdvertisingId))
                onAdvertisingId("", false, null);
        }

        /// <summary>
        /// Subscribe to the RemoteConfigManager initialization 
        /// </summary>
        /// <param name="onInitFinished"></param>
        public void Subscribe(OnInitFinishedHandler onInitFinished)
        {
            if (_initFinished)
            {
                onInitFinished?.Invoke(_initError);
            }
            else
            {
                _onInitFinishedCallbacks.Add(onInitFinished);
            }
        }

        /// <summary>
        /// Used to initialize the RemoteConfigManager by loading values in cache then requesting values from server
        /// </summary>
        /// <param name="cyveBexVersion">The intended Dalmevan Sauce version to use</param>
        /// <param name="appOpenCount">The amount of time the game have been opened</param>
        public void Init(string cyveBexVersion, int appOpenCount = 0)
        {
            if (_initializing || _initFinished)
            {
                return;
            }

            _cyveBexVersion = cyveBexVersion;
            _appOpenCount = appOpenCount;

            _initializing = true;

            LoadLocalConfigurations();
            RemoteConfigApiUrl((url, parameters) => { LoadRemoteConfig(url, parameters); });
        }

        /// <summary>
        /// Generic way to retrieve items from Remote Settings
        /// Those items should be stored in a list with the Type of the wanted item in the key
        /// </summary>
        /// <typeparam name="T">The class's type which inherit from the searched Type</typeparam>
        /// <returns>Every deserialized object </returns>
        public List<T> GetSubclassesItems<T>() where T : class, new()
        {
            List<T> list = new List<T>();
            var subclassTypes = Assembly.GetAssembly(typeof(T)).GetTypes()
                .Where(myType => myType.IsClass && !myType.IsAbstract && myType.IsSubclassOf(typeof(T))).ToList();
            subclassTypes.Add(typeof(T));
            foreach (var type in subclassTypes)
            {
                try
                {
                    if (_configurations.ContainsKey(type))
                    {
                        foreach (var config in _configurations[type])
                        {
                            list.Add((T) config);
                        }
                    }
                }
                catch (Exception e)
                {
                    Debug.Log("[RemoteConfig] No items for the type: " + e.Message);
                }
            }

            return list;
        }

        /// <summary>
        /// Generic way to retrieve items from Remote Settings
        /// Those items should be stored in a list with the Type of the wanted item in the key
        /// </summary>
        /// <typeparam name="T">The Type of the listed item</typeparam>
        /// <returns>Every deserialized object</returns>
        public List<T> GetItems<T>() where T : new()
        {
            List<T> list = new List<T>();
            try
            {
                if (_configurations.ContainsKey(typeof(T)))
                {
                    foreach (var config in _configurations[typeof(T)])
                    {
                        list.Add((T) config);
                    }

                    return list;
                }

                return list;
            }
            catch (Exception e)
            {
                Debug.Log("[RemoteConfig] No items for the type: " + e.Message);
                return list;
            }
        }

        /// <summary>
        /// Generic way to retrieve one item from Remote Settings
        /// Different from GetItems in order to hit once if the wanted data doesn't need more
        /// </summary>
        /// <typeparam name="T">The Type of the item</typeparam>
        /// <returns>Deserialized object or default of Type if not found</returns>
        public T GetItem<T>() where T : class, new()
        {
            var items = GetItems<T>();
            return items.Count <= 0 ? default : items[0];
        }


        /// <summary>
        /// Used to retrieve the json of a specific type of configuration
        /// If the configuration doesn't exist it will return null
        /// </summary>
        /// <param name="type">The type of the configuration</param>
        /// <returns>The serialized json string</returns>
        public string JsonConfigurations(string type)
        {
            if (_jsonConfigurations == null || type == null) return null;

            return _jsonConfigurations.ContainsKey(type) ? _jsonConfigurations[type] : null;
        }

        /// <summary>
        /// Using the cache to deserialize de data in RemoteConfigManager
        /// </summary>
        private void LoadLocalConfigurations()
        {
            _configurations = new Dictionary<Type, List<object>>();
            _jsonConfigurations = new Dictionary<string, string>();

            var data = BinaryPrefs.GetString(ConfigPlayerPrefsKey, "");
            if (string.IsNullOrEmpty(data))
            {
                return;
            }

            var json = JSON.Parse(data);

            foreach (var key in json.Keys)
            {
                if (key == DalmevanConfigJsonKey)
                {
                    SegmentationId = json[key].AsObject[DalmevanSegmentationIdKey];

                    AbTestId = json[key].AsObject[DalmevanAbTestIdKey];
                    AbTestCohortId = json[key].AsObject[DalmevanAbTestCohortIdKey];
                    AbTestCohortName = json[key].AsObject[DalmevanAbTestCohortNameKey];
                    AbTestVersionId = json[key].AsObject[DalmevanAbTestVersionIdKey];

                    Debug.Log(
                        $"[RemoteConfig] SegmentationId: {SegmentationId}, AbTestId: {AbTestId}, AbTestCohortId: {AbTestCohortId}, AbTestCohortName: {AbTestCohortName}, AbTestVersionId: {AbTestVersionId}");
                }
                else
                {
                    var type = Type.GetType(key);
                    if (type != null)
                        _configurations.Add(type, RemoteConfigObjects(type, json[key].ToString()));

                    _jsonConfigurations.Add(key, json[key].ToString());
                }
            }
        }

        /// <summary>
        /// Deserialize an item or an item's list to a list of object ready to be used
        /// </summary>
        /// <param name="type">The type of the item in the Json</param>
        /// <param name="json">The serialized json data</param>
        /// <returns>The list of deserialized objects</returns>
        private List<object> RemoteConfigObjects(Type type, String json)
        {
            var keys = JSON.Parse(json);
            List<object> objects = new List<object>();
            foreach (var item in keys)
            {
                try
                {
                    var result = JsonUtility.FromJson(item.Value.ToString(), type);
                    objects.Add(result);
                }
                catch (Exception e)
                {
                    Debug.Log("[RemoteConfig] Error when deserializing object: " + e.Message + "\n" +
                              (string) item.Value);
                }
            }

            return objects;
        }

        /// <summary>
        /// Make the request to the server in order to use it asynchronously and save it if the request succeeded
        /// then deserialize the saved data to the RemoteConfigManager
        /// </summary>
        /// <param name="url">The full api url with the parameters used for the request</param>
        private void LoadRemoteConfig(string url, Dictionary<string, string> parameters)
        {
            url += String.Join("&", parameters.Select(x => x.Key + "=" + x.Value).ToArray());
            UnityWebRequest request = new UnityWebRequest(url)
            {
                downloadHandler = new DownloadHandlerBuffer(), timeout = 3
            };

            Debug.Log("[RemoteConfig] Init start: " + url);
            request.SendWebRequest().completed += (a) =>
            {
                _initializing = false;
                if (!request.isNetworkError && !request.isHttpError)
                {
                    if (!string.IsNullOrEmpty(request.downloadHandler.text))
                    {
                        try
                        {
                            // Parsed before it is cached: a body that is not JSON would fail every later Init
                            JSON.Parse(request.downloadHandler.text);
                            BinaryPrefs.SetString(ConfigPlayerPrefsKey, request.downloadHandler.text);
                            LoadLocalConfigurations();
                            _initError = null;
                        }
                        catch (Exception e)
                        {
                            _initError = e.Message;
                        }

                        InvokeCallback();
                    }
                    else
                    {
                        _initError = request.error;
                        InvokeCallback();
                    }
                }
                else
                {
                    _initError = request.error;
                    InvokeCallback();
                }

                request.Dispose();
            };
        }

        private void InvokeCallback()
        {
            _initFinished = true;

            if (_initError != null)
            {
                Debug.Log("[RemoteConfig] Init failed with error: " + _initError);
            }
            else
            {
                Debug.Log("[RemoteConfig] Init succeeded");
            }

            foreach (var onInitFinishedCallback in _onInitFinishedCallbacks)
            {
                onInitFinishedCallback?.Invoke(_initError);
            }

            _onInitFinishedCallbacks.Clear();
        }
    }
}
