using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

namespace TALREVIK.SharedResource
{
	/// <summary>
	/// Strongly typed access to SharedResource/Resource.resx (messages shared by the UI helpers).
	/// </summary>
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[DebuggerNonUserCode]
	[CompilerGenerated]
	internal class Resource
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		internal Resource()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					resourceMan = new ResourceManager("TALREVIK.SharedResource.Resource", typeof(Resource).Assembly);
				}
				return resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}

		internal static string MSG_APPLICATION_ERROR_OCCUR
		{
			get
			{
				return ResourceManager.GetString("MSG_APPLICATION_ERROR_OCCUR", resourceCulture);
			}
		}

		internal static string MSG_APPLICATION_ERROR_COUNTDOWN
		{
			get
			{
				return ResourceManager.GetString("MSG_APPLICATION_ERROR_COUNTDOWN", resourceCulture);
			}
		}
	}

	/// <summary>
	/// Messages of the markup helpers (EnumBindingSourceExtension).
	/// </summary>
	internal static class SharedObjects
	{
		internal static string MSG_ARGUMENT_NOT_ENUM_EXCEPTION
		{
			get
			{
				return Resource.ResourceManager.GetString("MSG_ARGUMENT_NOT_ENUM_EXCEPTION", Resource.Culture);
			}
		}

		internal static string MSG_ENUM_TYPE_CANNOT_BE_NULL
		{
			get
			{
				return Resource.ResourceManager.GetString("MSG_ENUM_TYPE_CANNOT_BE_NULL", Resource.Culture);
			}
		}
	}
}
