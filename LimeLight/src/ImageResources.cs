/// <summary>
/// Exposes images embedded in this assembly's resources as typed Icon and Bitmap objects through
/// static accessors. Each accessor takes the same path. It calls GetResourceManager, which builds a
/// ResourceManager on first use and keeps it in resourceMan. It then asks that manager for the
/// object stored under a name that StringDecoder.DecryptString produces from an integer key,
/// passing resourceCulture, and casts the result to the declared type. resourceCulture is shared
/// static state: SetCulture writes it and every accessor reads it, so a change affects all later
/// loads. No call order is required, because whichever accessor runs first creates the manager.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
public sealed class ImageResources
{
	/// <summary>
	/// Cached manager. It stays null until the first GetResourceManager call assigns it, and after
	/// that every accessor reads through this same instance.
	/// </summary>
	private static global::System.Resources.ResourceManager resourceMan;

	/// <summary>
	/// Culture handed to every GetObject call. It starts as null, and a null culture makes
	/// ResourceManager use the calling thread's CurrentUICulture, so lookups follow the UI language
	/// until SetCulture stores a fixed culture.
	/// </summary>
	private static global::System.Globalization.CultureInfo resourceCulture;

	/// <summary>
	/// Every member is static, so an instance carries no state. The internal constructor keeps code
	/// outside this assembly from creating one.
	/// </summary>
	internal ImageResources()
	{
	}

	/// <summary>
	/// Returns the shared manager, creating it on first request. For example, the first LoadIcon1
	/// call finds resourceMan null, builds the manager, stores it and returns it. A later
	/// LoadBitmap1 call skips the branch and gets that same object back.
	/// </summary>
	public static global::System.Resources.ResourceManager GetResourceManager()
	{
		// Reference comparison bypasses any overloaded equality operator. This check is the only
		// guard and there is no lock. If two threads reach it before either assigns, each builds
		// its own manager and the later store is the one kept. Both managers read the same
		// assembly, so either serves lookups.
		if (object.ReferenceEquals(resourceMan, null))
		{
			// The base name of the resource set comes from DecryptString with a fixed key, and
			// typeof(ImageResources).Assembly tells the manager which assembly holds the embedded
			// resources. The constructor does not open any resources, so a wrong base name only
			// surfaces later, when GetObject throws MissingManifestResourceException.
			global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(StringDecoder.DecryptString(-580236356), typeof(ImageResources).Assembly);
			// Building into a local first means the field is only ever assigned a fully
			// constructed manager.
			resourceMan = temp;
		}
		// On every call after the first, the method returns here directly without constructing
		// anything.
		return resourceMan;
	}

	/// <summary>
	/// Returns what SetCulture last stored, or null if it was never called. Null means lookups use
	/// the current thread's UI culture rather than a fixed one.
	/// </summary>
	public static global::System.Globalization.CultureInfo GetCulture()
	{
		return resourceCulture;
	}

	/// <summary>
	/// The field is static rather than per thread, so this sets the culture for all later loads on
	/// every thread. Passing null restores the default of following CurrentUICulture. Images
	/// already returned are not changed.
	/// </summary>
	public static void SetCulture(global::System.Globalization.CultureInfo value)
	{
		resourceCulture = value;
	}

	/// <summary>
	/// Every accessor below repeats this shape. DecryptString recomputes the resource name on each
	/// call and nothing caches it. GetObject then searches resourceCulture, its parent cultures and
	/// finally the neutral set.
	/// </summary>
	public static global::System.Drawing.Icon LoadIcon1()
	{
		// GetResourceManager is called inside the expression instead of reading resourceMan
		// directly. That guarantees the manager exists even when this is the first accessor a
		// program touches.
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580170497), resourceCulture);
		// If no entry exists under the name, GetObject returns null and this reference cast passes
		// the null through. If the entry is some other type, the cast throws InvalidCastException.
		return ((global::System.Drawing.Icon)(obj));
	}

	/// <summary>
	/// Differs from LoadIcon1 only in its integer key. The key must decode to a name present in the
	/// resource file, otherwise the call returns null instead of failing.
	/// </summary>
	public static global::System.Drawing.Icon LoadIcon2()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580132172), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon3()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580169268), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	/// <summary>
	/// Worked fallback: with resourceCulture null and a thread UI culture of fr-FR, the lookup
	/// tries the fr-FR set, then fr, then the neutral set, and returns the first match.
	/// </summary>
	public static global::System.Drawing.Icon LoadIcon4()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580159826), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon5()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580152553), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon6()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580149679), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	/// <summary>
	/// resourceCulture is read at the moment of the call. If SetCulture runs between two calls of
	/// this method, the two results can come from different localized sets.
	/// </summary>
	public static global::System.Drawing.Icon LoadIcon7()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580149662), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon8()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580135648), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon9()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580149647), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	/// <summary>
	/// This method keeps no reference to the returned Icon. Icon implements IDisposable, so
	/// releasing it is left to whoever receives it.
	/// </summary>
	public static global::System.Drawing.Icon LoadIcon10()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580149804), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon11()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580149787), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon12()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580149743), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon13()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580149728), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	/// <summary>
	/// The key is a plain int literal passed straight through with no arithmetic. Editing it
	/// changes which entry is fetched, and nothing here checks the result.
	/// </summary>
	public static global::System.Drawing.Icon LoadIcon14()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580149592), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon15()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580149571), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon16()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580159894), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	/// <summary>
	/// It is independent of every other accessor. It reads only the two static fields, so the order
	/// in which the image methods are called never changes their results.
	/// </summary>
	public static global::System.Drawing.Icon LoadIcon17()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580177912), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon18()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580159847), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon19()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580152464), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	/// <summary>
	/// If neither resourceCulture's chain nor the neutral set can be found in the assembly,
	/// GetObject throws MissingManifestResourceException rather than returning null.
	/// </summary>
	public static global::System.Drawing.Icon LoadIcon20()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580162379), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon21()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580190056), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon22()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580190057), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	/// <summary>
	/// Like every Icon accessor, it shares the manager and the culture with the Bitmap accessors.
	/// Only the key and the target type of the cast tell them apart.
	/// </summary>
	public static global::System.Drawing.Icon LoadIcon23()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580160774), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon24()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580152525), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon25()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580139927), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	/// <summary>
	/// Casts to Bitmap instead of Icon, so the entry behind this key must be stored as a Bitmap. An
	/// Icon stored under this name would throw InvalidCastException at the cast.
	/// </summary>
	public static global::System.Drawing.Bitmap LoadBitmap1()
	{
		// The lookup step is identical to the Icon accessors'. Culture fallback and the null
		// result for a missing name apply unchanged, and only the cast that follows differs.
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580198963), resourceCulture);
		return ((global::System.Drawing.Bitmap)(obj));
	}

	/// <summary>
	/// LoadIconN and LoadBitmapN are numbered in separate series. LoadIcon26 continues the icon
	/// count even though LoadBitmap1 sits between it and LoadIcon25.
	/// </summary>
	public static global::System.Drawing.Icon LoadIcon26()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580138526), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon27()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580137009), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon28()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580152519), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon29()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580152957), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	/// <summary>
	/// A null return from GetObject yields a null Icon here, not an exception. Callers that assign
	/// the result to a control property should expect that case when a name is absent.
	/// </summary>
	public static global::System.Drawing.Icon LoadIcon30()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580138461), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon31()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580165132), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon32()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580165242), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon33()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580237776), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon34()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580237858), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	/// <summary>
	/// The name passed to GetObject is case-sensitive unless the manager's IgnoreCase is set, and
	/// nothing in this class sets it. The decoded string must therefore match the stored entry
	/// exactly.
	/// </summary>
	public static global::System.Drawing.Icon LoadIcon35()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580237887), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon36()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580138553), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon37()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580138776), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon38()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580138548), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon39()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580138849), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	/// <summary>
	/// Calling this before SetCulture uses the thread's UI culture. Calling it after
	/// SetCulture(CultureInfo.InvariantCulture) skips the specific cultures and reads straight from
	/// the neutral set.
	/// </summary>
	public static global::System.Drawing.Icon LoadIcon40()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580138467), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon41()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580179823), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon42()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580162407), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon43()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580140540), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	/// <summary>
	/// Second Bitmap accessor. As with LoadBitmap1, a missing entry returns null, and an entry of
	/// the wrong image type fails at the cast rather than at GetObject.
	/// </summary>
	public static global::System.Drawing.Bitmap LoadBitmap2()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580174377), resourceCulture);
		return ((global::System.Drawing.Bitmap)(obj));
	}

	/// <summary>
	/// It shares the manager with every other accessor. If this is the first image method called,
	/// it is the one that triggers construction of resourceMan.
	/// </summary>
	public static global::System.Drawing.Bitmap LoadBitmap3()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580198956), resourceCulture);
		return ((global::System.Drawing.Bitmap)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon44()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580127988), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon45()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580180394), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon46()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580198952), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	/// <summary>
	/// The returned Bitmap is IDisposable, and this method keeps no reference to it after
	/// returning, so its lifetime is left to the caller.
	/// </summary>
	public static global::System.Drawing.Bitmap LoadBitmap4()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580198936), resourceCulture);
		return ((global::System.Drawing.Bitmap)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon47()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580165178), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon48()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580152529), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon49()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580136840), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	/// <summary>
	/// The only per-method data is the integer key. Adding another image means adding a method of
	/// this same shape with a key that decodes to the new entry's name.
	/// </summary>
	public static global::System.Drawing.Icon LoadIcon50()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580190038), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon51()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580246675), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	/// <summary>
	/// Bitmap accessors are interleaved with Icon accessors rather than grouped, so moving one does
	/// not change behaviour; each stands alone.
	/// </summary>
	public static global::System.Drawing.Bitmap LoadBitmap5()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580198914), resourceCulture);
		return ((global::System.Drawing.Bitmap)(obj));
	}

	public static global::System.Drawing.Bitmap LoadBitmap6()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580238165), resourceCulture);
		return ((global::System.Drawing.Bitmap)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon52()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580165165), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	/// <summary>
	/// The cast target must match the type stored in the resource file. Changing the return type of
	/// this method to Icon without changing the entry would make every call throw.
	/// </summary>
	public static global::System.Drawing.Bitmap LoadBitmap7()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580238269), resourceCulture);
		return ((global::System.Drawing.Bitmap)(obj));
	}

	public static global::System.Drawing.Bitmap LoadBitmap8()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580152188), resourceCulture);
		return ((global::System.Drawing.Bitmap)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon53()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580149534), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon54()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580199031), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	/// <summary>
	/// Two threads may call this at the same moment. The only shared writes in the class are in
	/// GetResourceManager and SetCulture, and this method only reads.
	/// </summary>
	public static global::System.Drawing.Icon LoadIcon55()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580228171), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon56()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580161012), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon57()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580140443), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon58()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580149512), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon59()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580177817), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon60()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580170875), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	/// <summary>
	/// resourceCulture is passed by value at call time. A SetCulture issued on another thread
	/// during this call affects only later calls, not this GetObject.
	/// </summary>
	public static global::System.Drawing.Icon LoadIcon61()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580230043), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon62()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580186078), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon63()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580199014), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon64()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580184158), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon65()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580198999), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon66()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580198983), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	/// <summary>
	/// If GetObject cannot find the name in the specific culture set, the next parent culture is
	/// tried. A localized set therefore only needs to contain the images that differ from the
	/// neutral ones.
	/// </summary>
	public static global::System.Drawing.Icon LoadIcon67()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580199081), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon68()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580185880), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon69()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580152573), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon70()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580162385), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon71()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580161828), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon72()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580182590), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon73()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580149610), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon74()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580149608), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	/// <summary>
	/// Bitmap accessor placed between LoadIcon74 and LoadIcon75. The key alone selects the entry,
	/// and the explicit Bitmap cast enforces the stored type.
	/// </summary>
	public static global::System.Drawing.Bitmap LoadBitmap9()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580199079), resourceCulture);
		return ((global::System.Drawing.Bitmap)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon75()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580144397), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon76()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580138724), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon77()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580151001), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon78()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580152470), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon79()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580152549), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	/// <summary>
	/// As elsewhere, DecryptString runs on every call. Callers invoking this method in a tight loop
	/// pay for the name computation and the lookup each time.
	/// </summary>
	public static global::System.Drawing.Icon LoadIcon80()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580190077), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon81()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580170681), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon82()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580199064), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon83()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580170630), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon84()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580153370), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon85()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580161912), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon86()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580138986), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon87()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580138505), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	/// <summary>
	/// Two Bitmap accessors appear back to back here. Each performs its own lookup with its own key
	/// and shares only the manager and the culture.
	/// </summary>
	public static global::System.Drawing.Bitmap LoadBitmap10()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580199043), resourceCulture);
		return ((global::System.Drawing.Bitmap)(obj));
	}

	/// <summary>
	/// A missing resource gives null, which the explicit Bitmap cast returns unchanged. Code
	/// drawing with the result must handle null before use.
	/// </summary>
	public static global::System.Drawing.Bitmap LoadBitmap11()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580224324), resourceCulture);
		return ((global::System.Drawing.Bitmap)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon88()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580138485), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon89()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580186011), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon90()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580169394), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon91()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580156730), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon92()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580182833), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	/// <summary>
	/// Setting resourceCulture to a culture with no localized set is not an error. The lookup
	/// simply falls back to the parent cultures and then to the neutral set.
	/// </summary>
	public static global::System.Drawing.Icon LoadIcon93()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580164314), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon94()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580169234), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon95()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580138614), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon96()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580162374), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon97()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580199160), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon98()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580139907), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon99()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580156654), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	/// <summary>
	/// Calls made before any SetCulture follow CurrentUICulture. This means two threads with
	/// different UI cultures can receive different images from the same call.
	/// </summary>
	public static global::System.Drawing.Icon LoadIcon100()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580138543), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon101()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580183341), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon102()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580138720), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon103()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580199139), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon104()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580184228), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon105()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580199136), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon106()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580170603), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	/// <summary>
	/// Bitmap accessor. The same MissingManifestResourceException applies if the base name from
	/// GetResourceManager matches no embedded resource set.
	/// </summary>
	public static global::System.Drawing.Bitmap LoadBitmap12()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580199120), resourceCulture);
		return ((global::System.Drawing.Bitmap)(obj));
	}

	/// <summary>
	/// The result is typed as Bitmap, so callers can use Bitmap members directly. A wrong entry
	/// type is reported as InvalidCastException here rather than later at the call site.
	/// </summary>
	public static global::System.Drawing.Bitmap LoadBitmap13()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580199228), resourceCulture);
		return ((global::System.Drawing.Bitmap)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon107()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580138596), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon108()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580150999), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon109()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580237352), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon110()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580140459), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon111()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580138444), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon112()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580138813), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	/// <summary>
	/// Only the static fields are touched. No instance of ImageResources is needed, which is
	/// consistent with the internal constructor doing nothing.
	/// </summary>
	public static global::System.Drawing.Icon LoadIcon113()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580140404), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon114()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580149696), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon115()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580170672), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon116()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580199216), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon117()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580169344), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon118()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580169298), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon119()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580190138), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	/// <summary>
	/// The key is the only thing distinguishing this method from its neighbours. Two accessors
	/// given the same key would return the same entry.
	/// </summary>
	public static global::System.Drawing.Icon LoadIcon120()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580127900), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon121()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580128566), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon122()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580127881), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon123()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580127879), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon124()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580170652), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	/// <summary>
	/// Bitmap accessor between LoadIcon124 and LoadIcon125. Its lookup follows the same culture
	/// fallback, so a localized Bitmap overrides the neutral one only when present.
	/// </summary>
	public static global::System.Drawing.Bitmap LoadBitmap14()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580199196), resourceCulture);
		return ((global::System.Drawing.Bitmap)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon125()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580136279), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon126()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580157516), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon127()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580177816), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon128()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580149514), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	/// <summary>
	/// If the entry exists but is an Icon, this cast fails. The Icon and Bitmap accessors are not
	/// interchangeable even though their lookup code is the same.
	/// </summary>
	public static global::System.Drawing.Bitmap LoadBitmap15()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580133261), resourceCulture);
		return ((global::System.Drawing.Bitmap)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon129()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580199184), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon130()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580178335), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon131()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580178584), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon132()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580167502), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon133()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580138504), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon134()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580136845), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	/// <summary>
	/// Results do not depend on previous calls. Apart from the one-time creation of the manager,
	/// calling this method repeatedly performs the same decode and lookup each time.
	/// </summary>
	public static global::System.Drawing.Icon LoadIcon135()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580146551), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon136()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580184285), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon137()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580199282), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon138()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580199265), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon139()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580237828), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon140()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580237845), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	/// <summary>
	/// Bitmap accessor. Since resourceCulture is global, a change made through SetCulture by any
	/// part of the program also changes what this method returns.
	/// </summary>
	public static global::System.Drawing.Bitmap LoadBitmap16()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580238160), resourceCulture);
		return ((global::System.Drawing.Bitmap)(obj));
	}

	public static global::System.Drawing.Icon LoadIcon141()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580165172), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	/// <summary>
	/// Another Bitmap accessor whose only dependencies are the shared manager, the shared culture
	/// and its own key. A null return indicates the name was not found in any culture in the chain.
	/// </summary>
	public static global::System.Drawing.Bitmap LoadBitmap17()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580151861), resourceCulture);
		return ((global::System.Drawing.Bitmap)(obj));
	}

	public static global::System.Drawing.Bitmap LoadBitmap18()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580160558), resourceCulture);
		return ((global::System.Drawing.Bitmap)(obj));
	}

	/// <summary>
	/// A SetCulture call made after this method returns does not affect the Icon it already handed
	/// out. Only later calls look in the new culture's set.
	/// </summary>
	public static global::System.Drawing.Icon LoadIcon142()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580129145), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}

	/// <summary>
	/// The final accessor follows the same path as LoadIcon1: build or reuse the manager, decode
	/// the name, look it up with resourceCulture, then cast to Icon, yielding null for a missing
	/// name or an exception for a wrong type.
	/// </summary>
	public static global::System.Drawing.Icon LoadIcon143()
	{
		object obj = GetResourceManager().GetObject(StringDecoder.DecryptString(-580190032), resourceCulture);
		return ((global::System.Drawing.Icon)(obj));
	}
}
