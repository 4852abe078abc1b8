/*
 * Holds a user's name, level, language, lives, male flag and an untyped list of Item objects,
 * marked for XML serialization with Item registered as an extra type. Item lookups and removals
 * compare only Item.name, so InsertItem replaces every entry with the same name by deleting them
 * before appending.
 */
using System.Collections;
using System.Xml.Serialization;
using UnityEngine;

namespace Velrania.Lib.Model.DataManager.DefaultModel
{
	[System.Serializable]
	[XmlInclude(typeof(Item))]
	public class User 
	{
	    public const int MAX_LIVES = 3;
	
	    public string name;
	    public string level;
	    public SystemLanguage lang;
	    public int lives;
	    public bool male;
	
	    [XmlArray("items"), XmlArrayItem("Item")]
	    public ArrayList items;
	
	    public User()
	    {
	        items = new ArrayList();
	    }
	
	    public User(string name)
	        : this()
	    {
	        this.name = name;
	    }
	
	    public void Reset()
	    {
	        // Name and lang are left unchanged; only progress fields are cleared.
	        lives = MAX_LIVES;
	        items = new ArrayList();
	        level = string.Empty;
	    }
	
	    public static User CreateTestUser()
	    {
	        User user = new User("DefaultUser")
	        {
	            lang = Application.systemLanguage,
	            lives = MAX_LIVES,
	            level = "1"
	        };
	
	        return user;
	    }
	
	    public void AddItem(Item item)
	    {
	        items.Add(item);
	    }
	
	    public void InsertItem(Item item)
	    {
	        DeleteItem(item);
	        AddItem(item);
	    }
	
	    public bool ItemExists(Item item)
	    {
	        foreach (Item i in items)
	        {
	            if (i.name == item.name)
	                return true;
	        }
	
	        return false;
	    }
	
	    public void DeleteItem(Item item)
	    {
	        // Walks backwards so that RemoveAt does not shift an unvisited element into the
	        // current index; every name match is removed, not just the first.
	        for (int i = items.Count - 1; i >= 0; i--)
	        {
	            Item currentItem = (Item)items[i];
	            if (currentItem.name == item.name)
	            {
	                items.RemoveAt(i);
	            }
	        }
	    }
	}
}
