using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Velrania.Lib.Utils;
using Velrania.Lib.Model.LanguageManager;
using Velrania.Lib.Model.DataManager;

namespace Velrania.Bundle.PageCollection
{
    /// <summary>
    /// Load bundle in launch collection
    /// </summary>
    [AddComponentMenu("VELRANIA/Page Collection/Chargement du bundle")]
    public class LoadBundle : MonoBehaviour
    {
        /// <summary>
        /// The version the bundle complete.
        /// </summary>
        public string versionURLComplete ;

        /// <summary>
        /// The bundle URL of the bundle.
        /// </summary>
        public string bundleURL;
        /// <summary>
        /// The logo loading.
        /// </summary>
        private GameObject logoLoading;
        /// <summary>
        /// The www ressource.
        /// </summary>
        private WWW www;
        /// <summary>
        /// Is load bundle.
        /// </summary>
        private bool isLoadBundle = false;
        /// <summary>
        /// The progress Label to view the download % of determinate bundle
        /// </summary>
        private GameObject progress;

        /// <summary>
        /// Test if no Connexion is found and displays the Alert Connexion prefab.
        /// </summary>
        private bool notConnexion;

        /// <summary>
        /// The name the bundle.
        /// </summary>
        private string bundleName = Config.NAME_SCENE_COLLECTION_BUNDLE;
        
        /// <summary>
        /// The bundle translate.
        /// </summary>
        static AssetBundle bundleTranslate;
        /// <summary>
        /// The bundle.
        /// </summary>
        static AssetBundle bundle;
        /// <summary>
        /// Begins the frame.
        /// </summary>
        private void Start()
        {
            // Both objects are looked up by name, so the scene must contain "LogoLoading" and
            // "Progress" or later calls fail on null.
            logoLoading = GameObject.Find("LogoLoading");
            progress = GameObject.Find("Progress");
            notConnexion = false;
            StartCoroutine(DownloadAndCache());
            // The static bundles from a previous visit are unloaded here; the coroutine has not
            // reached its first yield's end yet, so this runs before the new bundles are assigned.
            if (bundleTranslate != null)
            {
                bundleTranslate.Unload(true);
                bundleTranslate = null;
            }
            if (bundle != null)
            {
                bundle.Unload(true);
                bundle = null;
            }
        }
        
        /// <summary>
        /// The update of the frame.
        /// </summary>
        private void Update()
        {

            if (isLoadBundle)
            {
                // The percentage is refreshed only while the main bundle download is running; 0.42
                // progress shows as "42 %".
                if (!www.isDone)
                {
                    progress.GetComponent<GUIText>().text = ((int)(www.progress * 100)).ToString() + " %";

                }
            }
        }

        /// <summary>
        /// Downloads the cache and load the bundle and the translate need.
        /// </summary>
        /// <returns>The and cache.</returns>
        IEnumerator DownloadAndCache()
        {
            // LoadFromCacheOrDownload may not be used before the cache system is ready.
            while (!Caching.ready)
                yield return null;
            // On defint la variable version sauvegardé (de 0 de base , si il y a une sauvegarde on l'a prend comme reference initiale 
            int version = -1;
            int versionServeur = -1;
            // On recupere le fichier texte de version du serveur
            Debug.Log(versionURLComplete);
            using (WWW wwwtxt = new WWW(versionURLComplete))
            {
                yield return wwwtxt;
                // On error versionServeur stays -1, so the stored PlayerPrefs version is used
                // instead and offline start is still possible.
                if (wwwtxt.error != null)
                {
                    Debug.Log("WWW download had an error:" + wwwtxt.error);
                }
                else
                {
                    // The version file is a ';'-separated list of entries; the first one
                    // containing the project name (spaces turned to '_') wins, and its last
                    // ':'-separated field is the version, e.g. "My_Book:7" gives 7.
                    string[] values = wwwtxt.text.Split(';');
                    string projectName = VelraniaProject.RecoverSettings().nameProject.Replace(" ", "_");
                    // On parcours les versions
                    foreach (string expressionVersion in values)
                    {
                        // Si la version contient le nom du projet custom (dans le fichier Customization.xml)
                        if (expressionVersion.Contains(projectName))
                        {
                            // On recupere la version
                            string[] product = expressionVersion.Split(':');
                            // int.Parse throws if that field is not an integer, which ends the
                            // coroutine.
                            versionServeur = int.Parse(product[product.Length - 1]);
                            break;
                        }
                    }
                }
                // Ici on vide le cache du WWW pour autoriser un flux
                wwwtxt.Dispose();
            }

            // Si version serveur super a la version de la preference
            if (versionServeur <= PlayerPrefs.GetInt("VersionBundleCollection"))
            {
                // The larger of the server and stored versions is kept; with no stored key GetInt
                // returns 0, so with no server answer version becomes 0, nothing is loaded and the
                // retry is shown.
                version = PlayerPrefs.GetInt("VersionBundleCollection");
            }
            else
            {
                version = versionServeur;
            }
            Debug.Log("VERSION : " + version);

            // We check if version different to 0, because it indicates that the connexion, if set the system take locals bundle versions
            if (version > 0)
            {
                // definePLatform before downlading ressources, for the first time uses
                string plateform = definePlatform();
                // prefab bundle URL
                string url = bundleURL + "BundlesVersion/" + version + "/" + bundleName + "-" + plateform + ".unity3d";
                // Translate bundle URL
                string urlTranslate = bundleURL + "BundlesVersion/" + version + "/" + bundleName + "-" + plateform + "-Translate.unity3d";
                // Both URLs share the version folder, e.g. bundleURL +
                // "BundlesVersion/7/<name>-Android.unity3d" and the same name ending in
                // "-Translate.unity3d".
                TextAsset textTranslate = new TextAsset();

                // Spaces are replaced in the whole URL, so bundleURL and bundleName may not rely
                // on literal spaces.
                url = url.Replace(" ", "_");
                urlTranslate = urlTranslate.Replace(" ", "_");
                Debug.Log("BUNDLE bundleURL : " + url);
                Debug.Log("BUNDLE urlTranslate : " + urlTranslate);

                // On télécharge d'abord le Bundle Translate pour charger en AssetBundle
                using (WWW wwwTranslate = WWW.LoadFromCacheOrDownload(urlTranslate, version))
                {
                    // Wait for download to complete
                    yield return wwwTranslate;

                    // handles errors
                    if (wwwTranslate.error != null)
                    {
                        Debug.Log("WWW download had an error:" + wwwTranslate.error);
                    }
                    else
                    {
                        // The translation bundle's main asset must be a TextAsset holding the
                        // translation XML.
                        bundleTranslate = wwwTranslate.assetBundle;
                        textTranslate = bundleTranslate.mainAsset as TextAsset;
                        TranslationSerializerXml serialize = new TranslationSerializerXml();
                        LanguageManager languageManager = serialize.Load(textTranslate) as LanguageManager;
                        // On sauvegarde dans le DAtaManager
                        Configuration conf = new Configuration();
                        conf.rootType = typeof(TextAsset);
                        // The result is stored under "TranslateCollection" so the loaded scene can
                        // read it through DataManager.
                        DataManager.Instance.CreateConfiguration("TranslateCollection", conf);
                        DataManager.Instance.Persist("TranslateCollection", languageManager);
                    }
                }
                // Attention : Si on change le fichier il n'y a pas de changement dans le cache car la version reste la mÃªme
                // Load Assetbundle depuis le WWW server
                using (www = WWW.LoadFromCacheOrDownload(url, version))
                {
                    // isLoadBundle lets Update show progress only for this second download, not
                    // for the translation bundle.
                    this.isLoadBundle = true;
                    // Wait for download to complete
                    yield return www;

                    // handles errors automatic
                    if (www.error != null)
                    {
                        Debug.Log("WWW download had an error:" + www.error);
                        // Only the main bundle failure counts as no connection; a failed
                        // translation bundle alone does not stop the scene load.
                        notConnexion = true;
                        // The translation bundle is unloaded so that a retry can load it again.
                        if (bundleTranslate != null)
                        {
                            bundleTranslate.Unload(true);
                            bundleTranslate = null;
                        }
                    }
                    else
                    {
                        // We save the assetBundle in a static variable
                        bundle = www.assetBundle;
                        // load all assets for avoir instance missing
                        bundle.LoadAll();
                        notConnexion = false;

                    }

                    // On controle si on peut load la scene (connexion true)
                    if (!notConnexion)
                    {
                        // The scene is loaded only after the bundle and all its assets are loaded,
                        // since the scene needs them.
                        Application.LoadLevel("collectionsBundle");
                    }

                    // Memory is freed from the web stream (www.Dispose() gets called implicitly on Disposable objects by the using-declaration.
                    this.isLoadBundle = false;
                    www.Dispose();
                }
                // Si il y a une connexion au momnent du test on sauvegarde la version la plus Recente 
                if (!notConnexion)
                {
                    // The version is remembered only after a successful load, so a failed download
                    // is retried with the same version.
                    PlayerPrefs.SetInt("VersionBundleCollection", version);
                }
                
            }
            else
            {
                Debug.Log("BUNDLE version <= 0 ");
                notConnexion = true;
            }

            // On test si aucune connexion a etait etablie
            if (notConnexion)
            {
                Debug.Log("Aucun Connexion trouvé ");
                // On recupere tout les gameObject GUITEXT pour les désactiver                
                GUIText[] goText = FindObjectsOfType<GUIText>();
                foreach (GUIText guiText in goText)
                {
                    guiText.enabled = false;
                }
                // On supprime le boutton logoLoading
                logoLoading.SetActive(false);
                // Re-enables this object's collider so a tap reaches OnMouseUpAsButton and
                // retries.
                collider2D.enabled = true;

                // On vide le cache car il y a une "merde"
                Caching.CleanCache();
            }
        }
        /// <summary>
        /// Reloads the bundle on click because no connexion was detected.
        /// </summary>
        private void OnMouseUpAsButton()
        {
            Debug.Log("NewTestConexion");
            // On reactive les gamObject GuiTExt
            GUIText[] goText = FindObjectsOfType<GUIText>();
            foreach (GUIText guiText in goText)
            {
                guiText.enabled = true;
            }
            // On réaffiche le boutton logoLoading
            logoLoading.SetActive(true);
            // The collider is turned off again to block a second tap starting a parallel download.
            collider2D.enabled = false;
            notConnexion = false;
            StartCoroutine(DownloadAndCache());
        }
        /// <summary>
        /// Raises the destroy event.
        /// </summary>
        public void OnDestroy()
        {
        }
        /// <summary>
        /// Sets the platform regard to Application.platform.
        /// </summary>
        /// <returns>The platform string or null.</returns>
        public string definePlatform()
        {

            // The returned name must match the suffix used when the bundles were built for that
            // platform.
            RuntimePlatform platform = Application.platform;
            if (platform == RuntimePlatform.IPhonePlayer)
            {

                return "iPhone";
            }
            if (platform == RuntimePlatform.Android)
            {
                return "Android";
            }
            if (platform == RuntimePlatform.WP8Player)
            {
                return "WP8Player";
            }
            if (platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.OSXPlayer)
            {
                return "StandaloneOSXUniversal";
            }
            if (platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.WindowsPlayer)
            {
                return "StandaloneWindows";
            }
            if (platform == RuntimePlatform.OSXWebPlayer || platform == RuntimePlatform.WindowsWebPlayer)
            {
                return "WebPlayer";
            }
            // Checked last: 128 is also tested as a Unix platform id, after every Unity platform
            // above has been ruled out.
            if (System.Environment.OSVersion.Platform == System.PlatformID.Unix || System.Environment.OSVersion.Platform == System.PlatformID.MacOSX || (int)System.Environment.OSVersion.Platform == 128)
            {
                return "StandaloneLinuxUniversal";
            }
            // Null gives a URL containing no platform name.
            return null;
        }
    }
}
