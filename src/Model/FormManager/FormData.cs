using System;
using UnityEngine;

namespace Velrania.Lib.Model.FormManager
{
	[Serializable]
	//Class qui contient les données passées lors du changement des champs dans les forms
	public class FormData
	{
		[SerializeField]
		private object value;
		/// <summary>
		/// Unity does not serialize System.Type or object fields, so these only hold values set in
		/// code.
		/// </summary>
		[SerializeField]
		private Type type;
		[SerializeField]
		private string dataID = string.Empty;		
		
		public FormData(){}
		
		public FormData(string dataID, Type type, object value){
			this.dataID = dataID;
			this.type = type;
			this.value = value;
		}

		public string DataID
		{
			get{ return dataID;	}
		}
		
		public object Value 
		{
			get{return this.value; }
		}

		public Type Type
		{
			get{return this.type; }
		}
		
		
	}
}
