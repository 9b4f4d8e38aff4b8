/*
 * Keeps a registry of form hosts and decides which host answers a request for a form type.
 * ResetForms builds one standard host per fixed type; other hosts are made on demand and kept in
 * dynamicForms. ResolveForm checks the blocking rules first, then the standard hosts, then creates
 * a host, and RawMoveNonMDIParentTo parents and shows the resulting form. SaveForms and LoadForm
 * write and read host state as XML, and LoadForm queues built-in forms for ShowAutoOpenForms.
 * SetMainWindow must run before the bounds, MDI and focus helpers can act, and LayoutNodeReader
 * parses one layout element into controls, forms and leftover serialized items.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using LimeLight;
using LimeLight.GUI;

public static class FormManager
{
    /// <summary>
    /// Invoked by ShowFormWithCallback with the resolved host (null when a rule blocked the type),
    /// the rule title or an empty string, and whether a rule matched.
    /// </summary>
    public delegate void FormInvokeHandler(object host, string failCause, bool hadRule);

    /// <summary>
    /// Null until SetMainWindow runs, so every helper that reads the main window must handle null.
    /// </summary>
    static MainForm4 gui;

    /// <summary>
    /// Last window state seen by gui_resize, so minimizable forms are toggled only when the state
    /// really changes.
    /// </summary>
    static FormWindowState guiWinState;

    static PulseSequenceForm currentWindow;
    public static bool initialized = false;

    #region Form Consts
    /// <summary>
    /// Each type here gets exactly one host, created by ResetForms, and ResolveForm returns that
    /// host even when create is false.
    /// </summary>
    static __FormTypes[] _formsUnique = new __FormTypes[]{
                                        __FormTypes.Intensity,
										__FormTypes.Movement,
										__FormTypes.Col,
										__FormTypes.Gobo,
										__FormTypes.Beam, 
                                        __FormTypes.Other,
										__FormTypes.Lamp,
										__FormTypes.ShapeGen,
										
										__FormTypes.Fixtures,
										__FormTypes.FixtGroups,
										__FormTypes.Generics,
										__FormTypes.Masters,
										__FormTypes.LiveStack,
										__FormTypes.Timing,
                                        __FormTypes.OutputView,
 
										__FormTypes.StateLibrary,
										__FormTypes.CueLibrary,
										__FormTypes.CueListLibrary,
 
										__FormTypes.FixtManager,
										__FormTypes.UnivManager,
 
										__FormTypes.MidiManager,
										__FormTypes.MidiSubmasters,
										__FormTypes.ManualChase,
										__FormTypes.AutoChase,
 
										__FormTypes.KeyBindings,
                                        __FormTypes.InputBindings,
										__FormTypes.Options,
										__FormTypes.OverideControl
										};

    /// <summary>
    /// The only types IsMultiInstance reports as true; they never get a standard host and live in
    /// dynamicForms.
    /// </summary>
    static __FormTypes[] _formsUniqueNonMDI = new __FormTypes[] {__FormTypes.Submasters, __FormTypes.Subkeys};
    #endregion

    /// <summary>
    /// Checked before any lookup in ResolveForm; a matching rule whose EndCondition is false makes
    /// the request fail with the rule title.
    /// </summary>
    static List<FormEntry> formRules = new List<FormEntry>();

    /// <summary>
    /// Forms that are hidden while the main window is minimized
    /// </summary>
    public static List<Form> minimizableForms = new List<Form>();

    /// <summary>
    /// Forms that stay on top while the main window has focus
    /// </summary>
    public static List<Form> topMostForms = new List<Form>();

    /// <summary>
    /// Holds FormHost entries in _formsUnique order, refilled by ResetForms.
    /// </summary>
    public static ArrayList standardForms = new ArrayList();
    /// <summary>
    /// Hosts created by ResolveForm on request; they are saved, kept in bounds and closed together
    /// with the standard hosts.
    /// </summary>
    public static ArrayList dynamicForms = new ArrayList();
    /// <summary>
    /// Hosts whose saved config had builtin set to true; ShowAutoOpenForms shows them, and
    /// CloseAllForms and ResetForms empty the list.
    /// </summary>
    static ArrayList autoOpenForms = new ArrayList();
    /// <summary>
    /// Views in order of first activation; RemoveView falls back to the last entry.
    /// </summary>
    static List<PulseSequenceForm> mdiChildrenInMemory = new List<PulseSequenceForm>();

    /// <summary>
    /// Adds one rule for InputBindings. Because IsVisible is false, EndCondition fails and the form
    /// is blocked only when the integrity state shares no bit with EditorFlagsArray and the license
    /// lacks the OnEqual mode.
    /// </summary>
    static void LoadFormRules()
    {
        FormEntry rule = default(FormEntry);

        rule.FormType = __FormTypes.InputBindings;
        rule.IsVisible = false;
        rule.Panel = AccessLevel2.OnEqual;
        rule.Context = ConditionFlags.EditorFlagsArray;
        rule.Title = "This form is not useable in the current edit mode.";
        formRules.Add(rule);
    }

    /// <summary>
    /// Linear scan; true only for Submasters and Subkeys.
    /// </summary>
    public static bool IsMultiInstance(__FormTypes type)
    {
        foreach (__FormTypes fType in _formsUniqueNonMDI)
        {
            if (fType == type)
                return true;
        }

        return false;
    }

    /// <summary>
    /// When several dynamic hosts share a type, the earliest added is returned; null if none match.
    /// </summary>
    public static FormHost FindDynamicForm(__FormTypes type)
    {
        foreach (FormHost frm in dynamicForms)
        {
            if (frm.GetFormType() == type)
                return frm;
        }
        return null;
    }

    /// <summary>
    /// Same lookup as ResolveForm, with its status outputs discarded.
    /// </summary>
    public static FormHost GetOrCreateForm(__FormTypes formType , bool create)
    {
        bool ignore;
        string status;
        bool hadRule;
        return ResolveForm(formType, create , out ignore , out status , out hadRule);
    }

    /// <summary>
    /// A blocked type returns null with hadRule and configAllowsCreation true and failCause set to
    /// the rule title. A multi-instance type that already has a host, under a license without
    /// SelectMode, returns that host with configAllowsCreation true. Any other non-standard type
    /// gets a new host on every call with create true.
    /// </summary>
    public static FormHost ResolveForm(__FormTypes formType, bool create, out bool configAllowsCreation , out string failCause , out bool hadRule)
    {
        configAllowsCreation = false;
        failCause = string.Empty;
        hadRule = false;
        foreach (FormEntry rule in formRules)
        {
            // A rule blocks only when its type matches and its EndCondition is false; the first
            // such rule wins.
            if (rule.FormType == formType && !EndCondition(rule))
            {
                hadRule = true;
                configAllowsCreation = true;
                failCause = rule.Title;
                return null;
            }
        }

        foreach (FormHost m in standardForms)
        {
            if (m.GetFormType() == formType)
                return m;
        }

        if (create)
        {
            // Without SelectMode, a multi-instance type shares one host; with SelectMode, each
            // call falls through and adds another host.
            if (IsMultiInstance(formType) && !AppController.LicenseGate.HasMode(AccessLevel2.SelectMode))
            {
                FormHost m = FindDynamicForm(formType);
                if (m != null)
                {
                    configAllowsCreation = true;
                    return m;
                }
            }

            FormHost meta = new FormHost(formType);
            dynamicForms.Add(meta);
            return meta;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Returns true when the rule should not block. editQualification holds when the integrity
    /// state shares a bit with Context, or when Context is Normal. For a visible rule, both
    /// editQualification and the license mode must hold. For a hidden rule, either one is enough.
    /// </summary>
    static bool EndCondition(FormEntry rule)
    {
        bool configQualification = AppController.LicenseGate.HasMode(rule.Panel);

        bool editQualification = false;

        if (((int)AppController.LicenseGate.GetIntegrityState() & (int)rule.Context) > 0)
            editQualification = true;
        else if (rule.Context == ConditionFlags.Normal)
            editQualification = true;

        if (rule.IsVisible)
        {
            if (editQualification)
                return configQualification;
            return false;
        }

        if (!editQualification)
            return configQualification;

        return true;
    }

    /// <summary>
    /// Writes every standard host, then every dynamic host; the caps below apply only to hidden
    /// Submasters and Subkeys, and visible ones are always written and are not counted. The return
    /// value is always 0.
    /// </summary>
    public static int SaveForms(XmlTextWriter xml)
    {
        foreach (FormHost form in standardForms)
            form.WriteXmlState(xml);

        int subKeysWritten = 0, subMastersWritten = 0;
        foreach (FormHost form in dynamicForms)
        {
            if (form.GetFormType() == __FormTypes.Submasters && !form.IsFormVisible())
            {
                // The counter is tested before it is incremented, so counts 0 through 5 pass: six
                // hidden Submasters are written, and the seventh and later ones are skipped.
                if (subMastersWritten > 5)
                    continue;
                else
                    subMastersWritten++;
            }

            if (form.GetFormType() == __FormTypes.Subkeys && !form.IsFormVisible())
            {
                // Same pattern with a limit of 8, so nine hidden Subkeys are written.
                if (subKeysWritten > 8)
                    continue;
                else
                    subKeysWritten++;
            }

            form.WriteXmlState(xml);
        }

        return 0;
    }

    /// <summary>
    /// Accepts only an element named form, in any letter case; the first type attribute picks the
    /// enum value, and a missing or unknown type makes Enum.Parse throw.
    /// </summary>
    public static bool LoadForm(XmlNode node)
    {
        if (node.Name.ToLower() != "form")
            return false;

        string typeString = string.Empty;
        foreach (XmlAttribute att in node.Attributes)
        {
            if (att.Name.ToLower() == "type")
            {
                typeString = att.InnerText;
                break;
            }
        }

        __FormTypes type = (__FormTypes)Enum.Parse(typeof(__FormTypes), typeString, true);
        // create is true so dynamic types get a host; the result is null only when a rule blocks
        // the type.
        FormHost formHost = GetOrCreateForm(type, true);

        if (formHost == null)
            return false;

        // Starts empty, so any coordinate missing or unparseable in the config stays 0.
        Rectangle rec = Rectangle.Empty;
        // Values from unknowndataN children, indexed by N, with gaps padded with 0.
        ArrayList meshData = new ArrayList();

        foreach (XmlNode n in node)
        {
            switch (n.Name.ToLower())
            {
                case "builtin":
                    bool pb = false;
                    // Text that is not a valid bool leaves pb false, so the host is not queued.
                    bool.TryParse(n.InnerText, out pb);
                    if (!pb)
                        break;

                    autoOpenForms.Add(formHost);

                    AppController.LogWithLevel(LogDetail.Fine, "form rebuilder", "rebuild form", "Built-in form loaded from config: " + typeString, string.Empty);
                    break;

                case "posx":
                    int i;
                    if (!int.TryParse(n.InnerText, out i))
                        break;
                    rec.X = i;
                    break;

                case "posy":
                    if (!int.TryParse(n.InnerText, out i))
                        break;
                    rec.Y = i;
                    break;

                case "width":
                    if (!int.TryParse(n.InnerText, out i))
                        break;
                    rec.Width = i;
                    break;

                case "height":
                    if (!int.TryParse(n.InnerText, out i))
                        break;
                    rec.Height = i;
                    break;

                case "unavailableforsave":
                    bool b;
                    if (!bool.TryParse(n.InnerText, out b))
                        break;
                    formHost.SetAutoHide(b);
                    break;

                default:
                    // Example: a child named unknowndata3 with text 12 grows the list to four
                    // entries, 0, 0, 0, 12; non-numeric text is stored as a string instead.
                    if (n.Name.ToLower().StartsWith("unknowndata"))
                    {
                        // A suffix that is not an integer skips this child entirely.
                        if (!int.TryParse(n.Name.Substring("unknowndata".Length), out i))
                            continue;

                        while (meshData.Count <= i)
                            meshData.Add(0);

                        int d;
                        if (int.TryParse(n.InnerText, out d))
                            meshData[i] = d;
                        else
                            meshData[i] = n.InnerText;
                    }
                    break;
            }
        }

        // Bounds are applied even when no position children were present, which gives an empty
        // rectangle.
        formHost.SetSavedBounds(rec);

        // Saved values are copied element by element into an array of the same length held by the
        // host, then PushValuesToForm applies them.
        if (meshData.Count > 0)
        {
            formHost.SetSavedValues(new object[meshData.Count]);
            for (int i = 0; i < meshData.Count; i++)
            {
                formHost.GetSavedValues()[i] = meshData[i];
            }

            formHost.PushValuesToForm();
        }        

        return true;
    }

    /// <summary>
    /// Returns how many hosts were queued, not how many were shown without error.
    /// </summary>
    public static int ShowAutoOpenForms(Form frm)
    {
        foreach (FormHost host in autoOpenForms)
            RawMoveNonMDIParentTo(host, frm);

        return autoOpenForms.Count;
    }

    /// <summary>
    /// Returns null when a rule blocks the type.
    /// </summary>
    public static Form ShowForm(__FormTypes fType, Form frm)
    {
        FormHost host = GetOrCreateForm(fType, true);
        return host != null ? RawMoveNonMDIParentTo(host, frm) : null;
    }

    /// <summary>
    /// continueWith runs after the form is shown, and only when configSeccuss is true. That is
    /// either a rule block (meta null, err holding the rule title) or reuse of an existing
    /// multi-instance host. It does not run for new or standard hosts.
    /// </summary>
    public static Form ShowFormWithCallback(__FormTypes fType, Form frm , FormInvokeHandler continueWith)
    {
        bool configSeccuss;
        bool hadRule;
        string err;
        FormHost meta = ResolveForm(fType, true, out configSeccuss, out err, out hadRule);

        Form p = null;
        if (meta != null)
            p = RawMoveNonMDIParentTo(meta, frm);

        if (configSeccuss)
            continueWith(meta, err, hadRule);

        return p;
    }

    /// <summary>
    /// Get a form that isn't required to be an mdichild
    /// </summary>
    /// <param name="fType"></param>
    /// <returns></returns>
    public static Form GetFormInstance(__FormTypes fType)
    {
        // With create false, dynamic hosts are never searched or made, so this returns null for
        // any type without a standard host and for rule-blocked types.
        FormHost m = GetOrCreateForm(fType , false);

        return m != null ? m.GetExistingForm() : null;
    }

    /// <summary>
    /// A CustomFrameForm with a custom frame becomes an MDI child of frm, and one without is
    /// detached; any other form is always parented to frm. Errors are logged and the form is still
    /// returned.
    /// </summary>
    static Form RawMoveNonMDIParentTo(FormHost mt, Form frm)
    {
        Form p = mt.GetForm();

        try
        {
            int i = AppDomain.GetCurrentThreadId();

            CustomFrameForm framed = p as CustomFrameForm;
            if (framed != null)
            {
                if (framed.HasCustomFrame())
                    p.MdiParent = frm;
                else
                    p.MdiParent = null;
            }
            else
            {
                p.MdiParent = frm;
            }
            // The inner catch keeps a focus failure from skipping Show.
            try
            {
                p.Focus();
            }
            catch (Win32Exception)
            {
                //focusing a form with focus policy none throws this exception.
                //the exception can safely be ignored
            }
            p.Show();
        }
        catch (Exception ex)
        {
            // Logs the host text and message; a failure here leaves the form unshown but still
            // returned.
            AppController.LogInfo("Error", "Generic Error", "Parenting Error", mt.ToString() + ": \n " + ex.Message);
        }
        return p;
    }

    /// <summary>
    /// Close all windows
    /// </summary>
    public static void CloseAllForms()
    {
        // Only forms that already exist are closed; the hosts stay registered.
        foreach (FormHost m in standardForms)
            if (m.GetExistingForm() != null)
                m.GetExistingForm().Close();

        // Indexing backwards keeps the loop valid if closing a form removes its host from
        // dynamicForms, which would break a foreach over the ArrayList.
        for (int i = dynamicForms.Count - 1; i >= 0; i--)
        {
            FormHost m = (FormHost)dynamicForms[i];
            if (m.GetExistingForm() != null)
                m.GetExistingForm().Close();
        }

        autoOpenForms.Clear();
        mdiChildrenInMemory.Clear();
    }

    #region Late Bindings
    /// <summary>
    /// Replaces every standard host with a fresh one and drops all dynamic hosts without closing
    /// their forms. Each call also runs LoadFormRules again.
    /// </summary>
    public static void ResetForms() {
        LoadFormRules();

        standardForms.Clear();
        dynamicForms.Clear();
        autoOpenForms.Clear();

        foreach (__FormTypes t in _formsUnique)
            standardForms.Add(new FormHost(t));
    }

    public static MainForm4 GetMainWindow()
    {
        return gui;
    }

    /// <summary>
    /// Capturing the current state here lets the first resize event compare against the real
    /// starting state.
    /// </summary>
    public static void SetMainWindow(MainForm4 guiClass)
    {
        gui = guiClass;

        gui.Resize += gui_resize;
        gui.LostFocus += gui_lostfocus;
        gui.GotFocus += gui_gotfocus;

        guiWinState = gui.WindowState;
    }

    public static PulseSequenceForm GetActiveView()
    {
        return currentWindow;
    }

    /// <summary>
    /// A view is added once, so the list keeps the order of first activation.
    /// </summary>
    public static void SetActiveView(PulseSequenceForm current)
    {
        currentWindow = current;

        if (!mdiChildrenInMemory.Contains(currentWindow))
            mdiChildrenInMemory.Add(currentWindow);
    }

    /// <summary>
    /// Moves forms that have gone outside the bounding window rectangle back in.
    /// </summary>
    public static void KeepFormsInBounds()
    {
        // Without a main window there is no rectangle to test against, so nothing changes.
        if (GetMainWindow() == null)
            return;

        int gLeft, gTop, gRight, gBottom;

        gLeft = GetMainWindow().Location.X ;
        gTop = GetMainWindow().Location.Y;

        gRight = GetMainWindow().Location.X + GetMainWindow().Width;
        gBottom = GetMainWindow().Location.Y + GetMainWindow().Height;

        foreach (FormHost form in standardForms)
        {
            KeepFormInBounds(gLeft, gTop, gRight, gBottom, form);
        }

        foreach (FormHost form in dynamicForms)
        {
            KeepFormInBounds(gLeft, gTop, gRight, gBottom, form);
        }
    }

    /// <summary>
    /// Tests the live form location but writes the result into the saved bounds; size is kept.
    /// Example: main window at X=100 with width 800 gives gRight=900. A form at X=880 exceeds 860,
    /// so the saved X becomes 840; a form at X=50 gets X=160. Hosts with no existing form are
    /// skipped.
    /// </summary>
    static void KeepFormInBounds(int gLeft, int gTop, int gRight, int gBottom, FormHost form)
    {
        if (form.GetExistingForm() != null)
        {
            Rectangle i = form.GetSavedBounds();

            if (form.GetExistingForm().Location.X < gLeft)
                i.X = gLeft + 60;

            if (form.GetExistingForm().Location.X > gRight - 40)
                i.X = gRight - 60;

            if (form.GetExistingForm().Location.Y < gTop)
                i.Y = gTop + 60;

            if (form.GetExistingForm().Location.Y > gBottom - 40)
                i.Y = gBottom - 60;

            form.SetSavedBounds(i);
        }
    }

    /// <summary>
    /// Returns the live list, so any change made by callers alters the manager's own state.
    /// </summary>
    public static List<PulseSequenceForm> GetOpenViews()
    {
        return mdiChildrenInMemory;
    }

    /// <summary>
    /// After removal the current view becomes the last remaining entry, even when win was not
    /// current. Example: current A, list A,B,C, removing B makes C current. It stays null only when
    /// win was current and the list is now empty.
    /// </summary>
    public static void RemoveView(PulseSequenceForm win)
    {
        // Casting to object forces a reference comparison, bypassing any overloaded equality
        // operator.
        if ((object)currentWindow == (object)win)
            currentWindow = null;

        mdiChildrenInMemory.Remove(win);
        int count = mdiChildrenInMemory.Count;
        if (count > 0)
        {
            currentWindow = mdiChildrenInMemory[count - 1];
        }
    }

    /// <summary>
    /// Returns the first MdiClient among the main window's direct child controls, or null.
    /// </summary>
    public static MdiClient GetMdiClient()
    {
        if (GetMainWindow() == null)
            return null;

        foreach (Control c in GetMainWindow().Controls)
        {
            
            if (c is MdiClient)
            {
                return (MdiClient)c;
            }
        }

        return null;
    }

	#endregion	

    /// <summary>
    /// Minimizing hides every minimizable form; any other state change shows them again.
    /// </summary>
    static void gui_resize(object sender, EventArgs e)
    {
        if (guiWinState != gui.WindowState)
        {
            guiWinState = gui.WindowState;
            foreach (Form f in minimizableForms)
                f.Visible = guiWinState != FormWindowState.Minimized;
        }
    }

    /// <summary>
    /// Forms in topMostForms float above other windows only while the main window has focus.
    /// </summary>
    static void gui_gotfocus(object sender, EventArgs e)
    {
        foreach (Form f in topMostForms)
            f.TopMost = true;
    }

    static void gui_lostfocus(object sender, EventArgs e)
    {
        foreach (Form f in topMostForms)
            f.TopMost = false;
    }
}

 /// <summary>
 /// Parses one layout element. The name, type and id attributes fill Key, Label and Kind, a builtin
 /// attribute adds a marker entry, and other attributes are serialized into typeDict. Control
 /// children become NodeAttributes and form children become XmlAttributeReader entries linked to
 /// this reader, and both share the same typeDict. Anything unrecognised is serialized into
 /// typeDict as well, so the caller's list collects leftovers across nested readers.
 /// </summary>
 sealed class LayoutNodeReader
{
    public LayoutNodeReader(XmlNode node , ArrayList typeDict)
    {
        foreach (XmlAttribute mesh in node.Attributes)
        {
            switch (mesh.Name.ToLower())
            {
                case "name":
                    Key = mesh.InnerText;
                    break;

                case "type":
                    Label = mesh.InnerText;
                    break;

                case "builtin":
                    typeDict.Add("builtin");
                    break;

                case "id":
                    Kind = mesh.InnerText;
                    break;

                default:
                    typeDict.Add(ProfileDocument.SerializeNode(mesh));
                    break;
            }
        }

        foreach (XmlNode node1 in node)
        {
            string nodeName = node1.Name.ToLower();

            // For a child whose name matches the decoded constant, its attributes and children are
            // recorded individually instead of the child being serialized as a whole.
            if (nodeName == StringDecoder.DecryptString(-580161912))
            {
                foreach (XmlAttribute att in node1.Attributes)
                {
                    string attName = att.Name.ToLower();

                    if (attName == StringDecoder.DecryptString(-580161912))
                        nodeValue = att.InnerText;
                    else if (attName == StringDecoder.DecryptString(-580161983) || attName == StringDecoder.DecryptString(-580161965) || attName == StringDecoder.DecryptString(-580161949))
                        typeDict.Add(StringDecoder.DecryptString(-580161932) + att.Name + StringDecoder.DecryptString(-580162011));
                    else
                        typeDict.Add(ProfileDocument.SerializeNode(att));
                }

                foreach (XmlNode child in node1)
                    typeDict.Add(ProfileDocument.SerializeNode(child));
            }
            else if (nodeName == "control" || nodeName == StringDecoder.DecryptString(-580161877))
            {
                controls.Add(new NodeAttributes(node1, typeDict));
            }
            else if (nodeName == "form")
            {
                forms.Add(new XmlAttributeReader(node1 , typeDict , this));
            }
            else
            {
                typeDict.Add(ProfileDocument.SerializeNode(node1));
            }
        }
    }

    public string Key;
    public string Label;
    public string Kind;
    string nodeValue;

    /// <summary>
    /// Filled only by the constructor; GetPageNodes returns this live list.
    /// </summary>
    ArrayList forms = new ArrayList();
    /// <summary>
    /// Filled only by the constructor; GetGroupNodes returns this live list.
    /// </summary>
    ArrayList controls = new ArrayList();

    public ArrayList GetPageNodes()
    {
        return forms;
    }

    public ArrayList GetGroupNodes()
    {
        return controls;
    }

    public ArrayList GetSubNodes()
    {
        return null;
    }

    public ArrayList FindGroup(NodeAttributes ctrl)
    {
        return null;
    }
}
