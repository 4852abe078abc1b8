using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Velrania.Lib.Model.DataManager
{
    /// <summary>
    /// Checks the Android expansion file (OBB), downloads it when missing, then loads the next level.
    /// </summary>
    public class OBBDownloader : MonoBehaviour
    {
        /// <summary>
        /// The start time.
        /// </summary>
        private float startTime;
        /// <summary>
        /// The name for the package, used only when you are in debug mode , and you have to select another version (dosen't affect the delayed key generation for android)
        /// </summary>
        [Tooltip("Pour définir un nom de package, le numéro de version doit etre different de 0")]
        public string packageName;

        /// <summary>
        /// Overrides take effect only when this is above 0 and packageName is set; otherwise the
        /// version is reset to 0.
        /// </summary>
        public int packageVersion;

        /// <summary>
        /// The GUIText that monitors the downloading.
        /// </summary>
        public GUIText UIText;
        /// <summary>
        /// The Gameobject popup.
        /// </summary>
        public GameObject popup;
        /// <summary>
        /// The index of the next level to load.
        /// Use a negative value for "No Level".
        /// </summary>
        [Tooltip("<0 ne fait rien, >=0 charge le niveau dont l'index correspond au paramètre")]
        public int nextLevelIndex;
        /// <summary>
        /// The minimum delay in seconds before loading the next scene.
        /// </summary>
        public float minDelayBeforeNextLevel;

        /// <summary>
        /// The regular expressions represent the model of devices using the kindle market.
        /// </summary>
        [SerializeField]
        public string[] expressionRegularForKindleModel;
        /// <summary>
        /// Tests if is the kindle.
        /// </summary>
        /// <returns><c>true</c>, if kindle was ised, <c>false</c> otherwise.</returns>
        public bool isKindle()
        {
            // An empty array never matches, so no device is treated as a Kindle.
            if (expressionRegularForKindleModel.Length == 0)
            {
                return false;
            }

            foreach(string s in expressionRegularForKindleModel)
            {
                // Each entry is a regex tested against the device model ignoring case, e.g. "kf.*"
                // would match "KFTHWI".
                if (Regex.IsMatch(SystemInfo.deviceModel,s, RegexOptions.IgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Awake this instance.
        /// </summary>
        private void Awake()
        {
            ActivePopup(true);
            SetMessageColor(Color.white);
        }

        /// <summary>
        /// Called by UnityEngine on the start.
        /// </summary>
        private void Start()
        {
            StartTimer();

            // Off Android, and on Kindle devices, no OBB is checked; the next level loads after
            // the remaining delay.
            if (!GooglePlayDownloader.RunningOnAndroid())
            {
                ActivePopup(false);
                Debug.Log("[OBBDownloader] not running on android");
                DelayAndFinish(GetTimeDelay());
                return;
            }

            if((Application.platform== RuntimePlatform.Android) && (isKindle()))
            {
                ActivePopup(false);
                Debug.Log("[OBBDownloader] running on kindle");
                // kindle detected
                DelayAndFinish(GetTimeDelay());
                return;
            }

            if (packageVersion > 0 && (!string.IsNullOrEmpty(packageName)))
            {
                Debug.Log("[OBBDownloader] Force downloader to use package name and version : " + packageName + " " + packageVersion);
                GooglePlayDownloader.SetOBBPackageName(packageName);
                GooglePlayDownloader.SetOBBVersion(packageVersion);
            }
            else
            {
                GooglePlayDownloader.SetOBBVersion(0);
            }

            string expPath = GooglePlayDownloader.GetExpansionFilePath();

            // A null expansion path means no external storage: the app shows an error and quits
            // after 20 seconds.
            if (expPath == null)
            {
                StartCoroutine(NoStorageX());
            }
            else
            {
                string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
                // A present main OBB lets the level load without downloading.
                if (mainPath != null)
                {
                    DelayAndFinish(GetTimeDelay());
                }
                else
                {
                    // Display message
                    SetMessageColor(Color.white);
                    SetMessage("Need to Download Media. Please Stay Connected !");

                    StartCoroutine(LoadMyLevel());
                }
            }
        }

        /// <summary>
        /// Coroutine where the OBB is downloaded
        /// </summary>
        /// <returns>The my level.</returns>
        protected IEnumerator LoadMyLevel()
        {
            string expPath = GooglePlayDownloader.GetExpansionFilePath();
            string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);

            // The wait gives the message time to show before the Play downloader takes over the
            // screen.
            yield return new WaitForSeconds(1.5f);

            GooglePlayDownloader.FetchOBB();

            // Polls every half second with no time limit until the main OBB appears.
            while (mainPath == null)
            {
                mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
                yield return new WaitForSeconds(0.5f);
            }

            if (mainPath != null)
            {
                DelayAndFinish(GetTimeDelay());
            }

        }

        /// <summary>
        /// Coroutine where the missing storage error is displayed
        /// </summary>
        /// <returns>The storage.</returns>
        private IEnumerator NoStorageX()
        {
            SetMessage("No Storage is Available! Please insert SD-Card.");
            SetMessageColor(Color.red);
            yield return new WaitForSeconds(20);
            Application.Quit();
        }

        /// <summary>
        /// Starts the timer
        /// </summary>
        private void StartTimer()
        {
            startTime = Time.realtimeSinceStartup;
        }
        /// <summary>
        /// Gets the time delay.
        /// </summary>
        /// <returns>The time delay.</returns>
        private float GetTimeDelay()
        {
            // The delay counts from Start, so time spent downloading reduces it, e.g. 3 s minimum
            // after 1.2 s gives 1.8 s; never negative.
            float delay = minDelayBeforeNextLevel - (Time.realtimeSinceStartup - startTime);

            return Math.Max(0f, delay);
        }
        /// <summary>
        /// Waits for the delay, then finishes and loads the level
        /// </summary>
        /// <param name="delay">Delay.</param>
        private void DelayAndFinish(float delay)
        {
            StartCoroutine( DelayAndFinishCoroutine(delay) );
        }
        /// <summary>
        /// Coroutine to Loads the level after a delay
        /// </summary>
        /// <returns>The and finish coroutine.</returns>
        /// <param name="delay">Delay.</param>
        private IEnumerator DelayAndFinishCoroutine(float delay)
        {
            yield return new WaitForSeconds(delay);
            Finish();
        }

        /// <summary>
        /// Display the Message
        /// </summary>
        /// <param name="msg">Message.</param>
        private void SetMessage(string msg)
        {
            if (UIText != null)
            {
                UIText.text = msg;
            }
        }

        /// <summary>
        /// Sets the color of the message
        /// </summary>
        /// <param name="c">C.</param>
        private void SetMessageColor(Color c)
        {
            if (UIText != null)
            {
                UIText.material.color = c;
            }
        }

        /// <summary>
        /// Activates the popup which display the status
        /// </summary>
        /// <param name="b">If set to <c>true</c> b.</param>
        private void ActivePopup(bool b)
        {
            if (popup != null)
            {
                popup.SetActive(b);
            }
        }

        /// <summary>
        /// Finish this instance. Hides the popup and loads the next level
        /// </summary>
        private void Finish()
        {
            ActivePopup(false);
            // A negative index only hides the popup and leaves the scene as is.
            if (nextLevelIndex >= 0)
            {
                Application.LoadLevel(nextLevelIndex);
            }
        }
    }
}
