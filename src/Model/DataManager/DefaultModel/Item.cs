using System;
using System.Xml.Serialization;

namespace Velrania.Lib.Model.DataManager.DefaultModel
{
	/// <summary>
	/// Your item has a name
	/// </summary>
	[Serializable]
	public class Item {
		/// <summary>
		/// Items without a name serialize as "unknown".
		/// </summary>
		public String name = "unknown";
		public Item () {}
		public Item(String name)
		{
			this.name=name;
		}
	}
}
