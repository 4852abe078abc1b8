using System;
using System.Xml;
using System.IO;
using System.Xml.Serialization;
using System.Collections;

using UnityEngine;

using Velrania.Lib.Utils;

namespace Velrania.Lib.Model.DataManager.DefaultModel
{
    /// <summary>
    /// A book contains users
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(User))]
    public class Book
    {
        /// <summary>
        /// The current user logged into the specific book
        /// </summary>
        [XmlIgnore]
        private User currentUser;

        /// <summary>
        /// The name
        /// </summary>
        public String name;

        /// <summary>
        /// The current language in the book
        /// </summary>
        [SerializeField]
        private SystemLanguage currentLanguage;

        /// <summary>
        /// The users list, they'll be saved by XML, default -> Book.data.xml file
        /// </summary>
        [System.Xml.Serialization.XmlArray("users"), System.Xml.Serialization.XmlArrayItem("User")]
        public ArrayList users;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Velrania.Lib.Model.DataManager.DefaultModel.Book"/> class.
        /// </summary>
        public Book()
        {
            // users is an untyped ArrayList; XmlInclude(typeof(User)) lets its items serialize as
            // User elements.
            users = new ArrayList();
            currentLanguage = SystemLanguage.Unknown;
            currentUser = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Velrania.Lib.Model.DataManager.DefaultModel.Book"/> class.
        /// </summary>
        /// <param name="name">The book's name</param>
        public Book(String name)
            : this()
        {
            this.name = name;
        }

        // Warning, sur les navigateurs Safarai privÃ©, on ne peut pas utiliser cookie donc utiliser un stockage local ->  playerprefs
        [XmlIgnore]
        public User CurrentUser
        {
            get
            {
                // With no user chosen, the last user in the list is taken; an empty list first
                // gets a test user so the getter never returns null.
                if (currentUser == null)
                {
                    Debug.Log("currentUser is null");
                    if (users.Count == 0)
                    {
                        // To be remove after define new User file xml
                        AddUser(User.CreateTestUser());
                        currentUser = users[0] as User;
                    }
                    else
                        currentUser = users[users.Count - 1] as User;
                }
                return currentUser;
            }
            set
            {
                currentUser = value;
            }
        }

        public SystemLanguage CurrentLanguage
        {
            get
            {
                // Unknown means not chosen, so the device language is returned without storing it.
                if (currentLanguage == SystemLanguage.Unknown)
                {
                    return Application.systemLanguage;
                }
                return currentLanguage;
            }
            set
            {
                currentLanguage = value;
            }
        }

        /// <summary>
        /// Adds the user to the user's list (will be save in XML)
        /// </summary>
        /// <param name="user">The user</param>
        public void AddUser(User user)
        {
            users.Add(user);
        }

        /// <summary>
        /// Search the user into the user's list and deletes it
        /// </summary>
        /// <param name="user">The user to delete</param>
        public void DeleteUser(User user)
        {
            // Iterates backwards so RemoveAt does not skip items; every user with the same name is
            // removed.
            for (int i = users.Count - 1; i >= 0; i--)
            {
                // The cast throws if the list holds anything other than a User.
                User u = (User)users[i];
                if (u.name == user.name)
                {
                    users.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Inserts the user (in the user's list).
        /// </summary>
        /// <param name="user">The user to insert</param>
        public void InsertUser(User user)
        {
            // Delete first the older instance of the user in the list, then add the new instance
            DeleteUser(user);
            // Delete then add keeps names unique and moves the user to the end, which also makes
            // it the default current user.
            AddUser(user);
        }

        /// <summary>
        /// Returns if the user exists in the list (save in XML).
        /// </summary>
        /// <param name="user">The user to search</param>
        public bool UserExists(User user)
        {
            foreach (User u in users)
            {
                if (u.name == user.name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns if the user exists in the list (save in XML).
        /// </summary>
        /// <param name="userName">The user to search</param>
        public bool UserExists(string userName)
        {
            foreach (User u in users)
            {
                if (u.name == userName)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Search the user from the list according with its name
        /// </summary>
        /// <param name="userName">The user name</param>
        public User SearchUser(string userName)
        {
            foreach (User u in users)
            {
                if (u.name == userName)
                {
                    return u;
                }
            }
            return null;
        }

        /// <summary>
        /// Search the user from the list according with its index
        /// </summary>
        /// <param name="i">The index</param>
        public User SearchUserByIndex(int i)
        {
            // A negative index is not checked and throws.
            if(i < users.Count)
            {
                User u = (User)users[i];
                if (u != null)
                {
                    return u;
                }
            }
            return null;
        }

        /// <summary>
        /// Inits the book configuration to manipulate XML
        /// </summary>
        private static void InitBookConfiguration()
        {
            char dsc = Path.DirectorySeparatorChar;
            // Registered once under "VelraniaBook", stored as book.data.xml in persistentDataPath.
            if (!DataManager.Instance.ConfigurationExists("VelraniaBook"))
            {
                var config = new Configuration
                {   
                    URL = Application.persistentDataPath + dsc + "book.data.xml",
                    rootType = typeof(Book)
                };

                Debug.Log("Book configuration is stored at " + config.URL + config.Extension);

                DataManager.Instance.CreateConfiguration("VelraniaBook", config);
            }
        }
        
        /// <summary>
        /// Recovers the book from the XML
        /// </summary>
        public static Book RecoverBook()
        {
            InitBookConfiguration();
            return (Book)DataManager.Instance.GetOrLoadData("VelraniaBook");
        }

        /// <summary>
        /// Sauvegarde le fichier Xml book.data en téléchargement quand on passe par le DataManager (sauvegarde une copie de la données en XML)
        /// 
        /// --> Ainsi c'est le fichier book.data qui sera utiliser en fonction de ce que l'utilisateur a sauvegardé en quittant le jeu
        /// (c'est une sauvegarde avec scoreboard : si quand on quitte le jeu on reprend ou par sur le menu)
        /// 
        /// Ainsi le save load Xml marche sur builder ET SUR IOS
        /// </summary>
        public static void SaveBook(Book book)
        {
            InitBookConfiguration();
            // Persist before Save because Save writes the data held in the DataManager, not the
            // argument.
            DataManager.Instance.Persist("VelraniaBook", book);
            DataManager.Instance.Save("VelraniaBook");
        }

        /// <summary>
        /// Gets the current language.
        /// Between scenes, when the player selecte the reading langague, we save it in the player preference.
        /// </summary>
        /// <returns>The current language.</returns>
        public static string GetCurrentLanguage(string playerPrefKey)
        {
            if (!PlayerPrefs.HasKey(playerPrefKey))
            {
                SystemLanguage systemLanguage = Application.systemLanguage;
                // With no readable system language the default is French, stored at once so later
                // reads agree.
                if (systemLanguage == SystemLanguage.Unknown)
                    systemLanguage = SystemLanguage.French;
                PlayerPrefs.SetString(playerPrefKey, systemLanguage.ToString());
            }

            return PlayerPrefs.GetString(playerPrefKey);
        }

        public static string GetCurrentLanguage()
        {
            return GetCurrentLanguage(Utils.Config.PLAYER_PREF_LANG);
        }

        public static void SetCurrentLanguageFrom(string playerPrefKey)
        {
            // Copies the language stored under another key into the main language key, creating it
            // there first if missing.
            PlayerPrefs.SetString(Utils.Config.PLAYER_PREF_LANG, GetCurrentLanguage(playerPrefKey));
        }
    }
}
