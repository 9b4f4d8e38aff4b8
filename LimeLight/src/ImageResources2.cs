using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
[DebuggerNonUserCode]
internal sealed class ImageResources2
{
	internal ImageResources2()
	{
	}

	internal static ResourceManager GetResourceManager()
	{
		if (object.ReferenceEquals(ImageResources2.resourceMan, null))
		{
			ResourceManager resourceManager = new ResourceManager(StringDecoder.DecryptString(-580178198), typeof(ImageResources2).Assembly);
			ImageResources2.resourceMan = resourceManager;
		}
		return ImageResources2.resourceMan;
	}

	internal static CultureInfo GetResourceCulture()
	{
		return ImageResources2.resourceCulture;
	}

	internal static void SetResourceCulture(CultureInfo value)
	{
		ImageResources2.resourceCulture = value;
	}

	internal static Bitmap GetFirstBitmap()
	{
		object obj = ImageResources2.GetResourceManager().GetObject(StringDecoder.DecryptString(-580178273), ImageResources2.resourceCulture);
		return (Bitmap)obj;
	}

	internal static Bitmap GetSecondBitmap()
	{
		object obj = ImageResources2.GetResourceManager().GetObject(StringDecoder.DecryptString(-580178272), ImageResources2.resourceCulture);
		return (Bitmap)obj;
	}

	internal static Bitmap GetThirdBitmap()
	{
		object obj = ImageResources2.GetResourceManager().GetObject(StringDecoder.DecryptString(-580178256), ImageResources2.resourceCulture);
		return (Bitmap)obj;
	}

	internal static Bitmap GetFourthBitmap()
	{
		object obj = ImageResources2.GetResourceManager().GetObject(StringDecoder.DecryptString(-580178367), ImageResources2.resourceCulture);
		return (Bitmap)obj;
	}

	private static ResourceManager resourceMan;

	private static CultureInfo resourceCulture;
}
