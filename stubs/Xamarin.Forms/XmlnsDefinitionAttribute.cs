// Stand-in for Xamarin.Forms: XmlnsDefinitionAttribute (maps an XML namespace to a CLR namespace for the XAML loader) (headless).
using System;

namespace Xamarin.Forms
{
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class XmlnsDefinitionAttribute : Attribute
	{
		/// <summary>
		/// Null arguments are stored here; Xamarin.Forms throws ArgumentNullException.
		/// </summary>
		public XmlnsDefinitionAttribute(string xmlNamespace, string clrNamespace)
		{
			XmlNamespace = xmlNamespace;
			ClrNamespace = clrNamespace;
		}

		public string XmlNamespace { get; }
		public string ClrNamespace { get; }
		public string AssemblyName { get; set; }
	}
}
