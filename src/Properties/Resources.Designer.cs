using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

namespace TALREVIK.Properties
{
	/// <summary>
	/// Strongly typed access to Resources.resx (tray icons and small images).
	/// </summary>
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[DebuggerNonUserCode]
	[CompilerGenerated]
	internal class Resources
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		internal Resources()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					resourceMan = new ResourceManager("TALREVIK.Properties.Resources", typeof(Resources).Assembly);
				}
				return resourceMan;
			}
		}

		internal static Icon _1
		{
			get
			{
				return (Icon)ResourceManager.GetObject("_1", resourceCulture);
			}
		}

		internal static Icon _2
		{
			get
			{
				return (Icon)ResourceManager.GetObject("_2", resourceCulture);
			}
		}

		internal static Icon _3
		{
			get
			{
				return (Icon)ResourceManager.GetObject("_3", resourceCulture);
			}
		}

		internal static Icon application
		{
			get
			{
				return (Icon)ResourceManager.GetObject("application", resourceCulture);
			}
		}

		internal static Icon default_icn
		{
			get
			{
				return (Icon)ResourceManager.GetObject("default_icn", resourceCulture);
			}
		}

		internal static Bitmap top_arrow
		{
			get
			{
				return (Bitmap)ResourceManager.GetObject("top_arrow", resourceCulture);
			}
		}

		internal static Bitmap bottom_arrow
		{
			get
			{
				return (Bitmap)ResourceManager.GetObject("bottom_arrow", resourceCulture);
			}
		}
	}
}
