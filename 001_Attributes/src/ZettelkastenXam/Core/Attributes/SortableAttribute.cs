/*
 * Defines a custom attribute that carries an integer ID, a display text and a default flag, set
 * through either constructor or the read-write properties.
 */
using System;

namespace Tellenex.Xam.Core.Attributes
{
	public class SortableAttribute : Attribute
	{

		private int id;
		private string name;
		private bool isdefault;

		public int ID
		{
			get { return id; }
			set { id = value; }
		}

		public string Text
		{
			get { return name; }
			set { name = value; }
		}

		public bool IsDefault
		{
			get { return isdefault; }
			set { isdefault = value; }
		}

		/// <summary>
		/// With this overload, ID keeps the int default of 0.
		/// </summary>
		public SortableAttribute(string Text, bool IsDefault)
		{
			name = Text;
			isdefault = IsDefault;
		}

		public SortableAttribute(int ID, string Text, bool IsDefault)
		{
			id = ID;
			name = Text;
			isdefault = IsDefault;
		}
	}
}
