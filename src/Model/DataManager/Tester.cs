/*
 * Builds one sample book with three users and two items, the second item shared by two users. It
 * then saves and reloads the book, logging the reloaded book's name and the first user's name and
 * level. The three test methods differ only in the route taken: an XmlSerializer used directly,
 * the DataManager singleton with a named configuration, and the manager returned by
 * DataConfExample. Start runs the last of these.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using Velrania.Lib.Utils;
using Velrania.Lib.Model.DataManager;
using Velrania.Lib.Model.DataManager.DefaultModel;

namespace Velrania.Lib.Model.DataManager
{
	[AddComponentMenu("VELRANIA/Scripts de test/Test Datamanager")]
	public class Tester : MonoBehaviour
	{
		/// <summary>
		/// Joins file names onto Application.persistentDataPath, the writable per-user folder Unity
		/// provides on each platform.
		/// </summary>
		private char DS = Path.DirectorySeparatorChar;
		
		private void Start()
		{
			TestStaticManager();
		}
		
		private void TestXMLSerializer()
		{
			DefaultModel.Book book = new DefaultModel.Book("La chasse aux fantomes");
			
			DefaultModel.User user1 = new DefaultModel.User("Bob");
			DefaultModel.User user2 = new DefaultModel.User("Kate");
			DefaultModel.User user3 = new DefaultModel.User("Jean-Marie-Kevin");
			
			DefaultModel.Item clue1 = new DefaultModel.Item("clue1");
			DefaultModel.Item clue2 = new DefaultModel.Item("clue2");
			
			user1.level = "mountain";
			user2.level = "castle";
			user3.level = "1";
			
			user1.AddItem(clue1);
			user1.AddItem(clue2);
			user2.AddItem(clue2);
			
			book.AddUser(user1);
			book.AddUser(user2);
			book.AddUser(user3);
			
			// Save and Load get the same Configuration, so both take their path from the URL set
			// just below.
			ISerializer s = new XmlSerializer(typeof(DefaultModel.Book));
			Configuration conf = new Configuration();
			conf.URL = Application.persistentDataPath+DS+"tmp.xml";
			s.Save(book, conf);
			
			DefaultModel.Book b2 = (DefaultModel.Book) s.Load(conf);
			
			// users is indexed and cast, so it holds plain objects; the entry at index 0 is read
			// back and logged to check the round trip.
			DefaultModel.User user1_b2 = (DefaultModel.User) b2.users[0];
			Debug.Log("Book loaded = "+b2.name);
			Debug.Log("User1 = "+user1_b2.name+" "+user1_b2.level);
		}
		
		private void TestDataManager()
		{
			
			Configuration conf = new Configuration();
			conf.URL = Application.persistentDataPath+DS+"book.data.xml";
			// rootType names the type of the stored data, here Book.
			conf.rootType = typeof(DefaultModel.Book);
			
			// The name "book" ties the steps together: Persist, Save and Load below refer to this
			// configuration only by that name.
			Singleton<DataManager>.Instance.CreateConfiguration("book", conf);
			
			DefaultModel.Book book = new DefaultModel.Book("La chasse aux fantomes");
			
			DefaultModel.User user1 = new DefaultModel.User("Bob");
			DefaultModel.User user2 = new DefaultModel.User("Kate");
			DefaultModel.User user3 = new DefaultModel.User("Jean-Marie-Kevin");
			
			DefaultModel.Item clue1 = new DefaultModel.Item("clue1");
			DefaultModel.Item clue2 = new DefaultModel.Item("clue2");
			
			user1.level = "mountain";
			user2.level = "castle";
			user3.level = "1";
			
			user1.AddItem(clue1);
			user1.AddItem(clue2);
			user2.AddItem(clue2);
			
			book.AddUser(user1);
			book.AddUser(user2);
			book.AddUser(user3);
			
			
			// Persist hands the book to the manager under "book"; Save and Load then take just the
			// name, not the object.
			Singleton<DataManager>.Instance.Persist("book", book);
			Singleton<DataManager>.Instance.Save("book");
			
			DefaultModel.Book book2 = (DefaultModel.Book) Singleton<DataManager>.Instance.Load("book");
			
			DefaultModel.User user1_b2 = (DefaultModel.User) book2.users[0];
			Debug.Log("Book loaded = "+book2.name);
			Debug.Log("User1 = "+user1_b2.name+" "+user1_b2.level);
			
		}
		
		private void TestStaticManager()
		{
			DataManager dm = DataConfExample.GetExampleDM();
			// The second call's result replaces the first, so the manager used below is the one
			// from the second call.
			dm = DataConfExample.GetExampleDM();
			
			DefaultModel.Book book = new DefaultModel.Book("La chasse aux fantomes");
			
			DefaultModel.User user1 = new DefaultModel.User("Bob");
			DefaultModel.User user2 = new DefaultModel.User("Kate");
			DefaultModel.User user3 = new DefaultModel.User("Jean-Marie-Kevin");
			
			DefaultModel.Item clue1 = new DefaultModel.Item("clue1");
			DefaultModel.Item clue2 = new DefaultModel.Item("clue2");
			
			user1.level = "mountain";
			user2.level = "castle";
			user3.level = "1";
			
			user1.AddItem(clue1);
			user1.AddItem(clue2);
			user2.AddItem(clue2);
			
			// Only this test sets a language on a user, so its round trip also covers the lang
			// field.
			user1.lang = SystemLanguage.French;
			
			book.AddUser(user1);
			book.AddUser(user2);
			book.AddUser(user3);
			
			
			// Persist, Save and Load here all refer to the configuration named "example" in the
			// manager from DataConfExample.
			dm.Persist("example", book);
			dm.Save("example");
			
			DefaultModel.Book book2 = (DefaultModel.Book) dm.Load("example");
			
			DefaultModel.User user1_b2 = (DefaultModel.User) book2.users[0];
			Debug.Log("Book loaded = "+book2.name);
			Debug.Log("User1 = "+user1_b2.name+" "+user1_b2.level);
			
		}
		
	}
}
