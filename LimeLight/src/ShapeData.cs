/*
 * A value-type record of one shape cue: a plugin reference, argument values, a fixture group, fade
 * times, flags and display text, saved to and loaded from a "Shape" XML element. WriteXml stores
 * several fields under element names that differ from the field names, and ReadXml maps those same
 * names back, so both methods must change together. Loading resolves the plugin against the loaded
 * plugin list and rebuilds Values from indexed arg elements. Because ShapeData is a struct,
 * ReadXml fills the instance it is called on, and calling it on a copy leaves the original
 * unchanged.
 */
using System;
using LimeLight.LLDataStructure;
using System.Xml;
using LimeLight;
using LimeLight.LLShapeGen;

public struct ShapeData
{
    public bool Visible;
    public bool IsSelected;
    public float Opacity;
    public object[] Values;
    public bool IsDefault;
    public PluginReference Shape;
    public int Address;
    public int Channel;
    public int Universe;
    /// <summary>
    /// Shape and its Plugin must be set, because they are read here.
    /// </summary>
    public int CountSteps() { return Shape.Plugin.StepCount; }
    /// <summary>
    /// Fixtures must be set, because its count is read here.
    /// </summary>
    public int CountFixtures() { return Fixtures.fixtureCount; }
    public PreviewJobRunner.__ThreeDOrder Order;
    public ShapeGeneratorForm.PreviewStatusHandler Layout;
    public fixtureGroup Fixtures;
    public string Title;        
    public string Comment;
    public string Tag;
    public __Action StartAction;
    public __Action EndAction;
    public float FadeIn;
    public float FadeOut;
    public bool Mirrored;
    public bool Inverted;
    public bool Hidden;
    public bool Reversed;

    //save
    public void WriteXml(XmlTextWriter writer)
    {
        writer.WriteStartElement("Shape");
        // Opacity is stored as CallTime. Both ToString and the TryParse in ReadXml use the current
        // culture's number format.
        writer.WriteElementString("CallTime", Opacity.ToString());
        // Each value becomes an arg element carrying its index. Only float and Color values also
        // get a type attribute and text; any other value writes just the index, which ReadXml
        // skips.
        for (int j = 0; j < Values.Length; j++)
        {
            writer.WriteStartElement("arg");
            writer.WriteAttributeString("index", j.ToString());
            if (Values[j] is float)
            {
                writer.WriteAttributeString("type", "float");
                writer.WriteString(Values[j].ToString());
            }
            else if (Values[j] is System.Drawing.Color)
            {
                writer.WriteAttributeString("type", "Color");
                // Colors are written as a hex string by FormatColorHex and read back with
                // HsvColor.TryParseColor.
                writer.WriteString(HsvColor.FormatColorHex((System.Drawing.Color)Values[j]));
            }

            writer.WriteEndElement();
        }
        writer.WriteElementString("displayvalid", Visible.ToString());
        Shape.WriteXml(writer);

        // Channel is stored as sequencestop, Universe as sequencestart and Address as step, and
        // ReadXml reads them back under the same names.
        writer.WriteElementString("sequencestop", Channel.ToString());
        writer.WriteElementString("sequencestart", Universe.ToString());
        writer.WriteElementString("step", Address.ToString());
        // Enum fields are written by name and parsed back by name.
        writer.WriteElementString("ThreeDorder", System.Enum.GetName(typeof(PreviewJobRunner.__ThreeDOrder), Order));
        writer.WriteElementString("dmxobject", Title);
        writer.WriteElementString("gelatin", Comment);
        writer.WriteElementString("gobos", Tag);
        writer.WriteElementString("saveaction", System.Enum.GetName(typeof(__Action), StartAction));
        writer.WriteElementString("latchaction", System.Enum.GetName(typeof(__Action), EndAction));
        writer.WriteElementString("mastdim", FadeIn.ToString());
        writer.WriteElementString("crossdim", FadeOut.ToString());
        // Mirrored is stored as solo, Inverted as ffm, Hidden as isSolo and Reversed as isffm.
        writer.WriteElementString("solo", Mirrored.ToString());
        writer.WriteElementString("ffm", Inverted.ToString());
        writer.WriteElementString("isSolo", Hidden.ToString());
        writer.WriteElementString("isffm", Reversed.ToString());
        
        // The fixture group is written last, inside the Shape element, before that element is
        // closed.
        Fixtures.SaveToFile(writer);
        writer.WriteEndElement();
    }

    public void ReadXml(XmlNode node, float timeadj)
    {
        // An element with the wrong name is rejected before any field is changed.
        if (node.Name != "Shape")
        {
            throw new LightingException("Got a non 'Shape' node");
        }
        // Arguments are collected by index and copied into Values only after every child element
        // has been read.
        System.Collections.ArrayList args = new System.Collections.ArrayList();
        
        try
        {
            // Child names are compared in lower case. Unknown names match no case and are ignored,
            // and a repeated element overwrites the earlier value.
            foreach (XmlNode n in node)
            {
                // The fixture group is written under the name fixtureGroup.SaveToFile gives it.
                if (n.Name.ToLower() == StringDecoder.DecryptString(-580243905).ToLower())
                {
                    Fixtures = new fixtureGroup(n, timeadj);
                    continue;
                }
                switch (n.Name.ToLower())
                {
                    case "calltime":
                        {
                            if (!float.TryParse(n.InnerText, out Opacity))
                                throw new LightingException("Fail Calltime");
                            continue;
                        }
                    case "arg":
                        {
                            try
                            {
                                int index;
                                // A missing index or type attribute raises NullReferenceException,
                                // which the catch below turns into skipping that arg.
                                if (!int.TryParse(n.Attributes["index"].InnerText, out index))
                                    throw new LightingException("Fail Arg");
                                // Pads with nulls up to the index. For example, a first arg with
                                // index 2 gives three null slots, and then slot 2 is filled.
                                while (args.Count <= index)
                                {
                                    args.Add(null);
                                }
                                // A type other than float or Color leaves the padded slot null.
                                // When the type attribute is missing, the exception is caught and
                                // the slot also stays null.
                                if (n.Attributes["type"].InnerText == "float")
                                {
                                    float tmp;
                                    if (!float.TryParse(n.InnerText, out tmp))
                                        throw new LightingException("Fail Arg");
                                    args[index] = tmp;
                                }
                                else if (n.Attributes["type"].InnerText == "Color")
                                {
                                    System.Drawing.Color tmp;
                                    if (!HsvColor.TryParseColor(n.InnerText, out tmp))
                                        throw new LightingException("Fail Arg");
                                    args[index] = tmp;
                                }
                                continue;
                            }
                            catch (NullReferenceException)
                            {
                                continue;
                            }
                        }
                    case "displayvalid":
                        {
                            if (!bool.TryParse(n.InnerText, out Visible))
                                throw new LightingException("Fail DisplayValid");
                            continue;
                        }
                    case "plugin":
                        {
                            // The parsed reference is swapped for the equal entry in
                            // AppController.Bus.plugins, so the shape uses the registered plugin.
                            // If none is equal, loading fails.
                            Shape = new PluginReference(n);
                            bool success = false;
                            foreach (PluginReference testsetting in AppController.Bus.plugins)
                            {
                                if (Shape.Equals(testsetting))
                                {
                                    Shape = testsetting;
                                    success = true;
                                    break;
                                }
                            }
                            if (!success)
                                throw new LightingException("Setting not found");
                            continue;
                        }
                    case "sequencestop":
                        {
                            if (!int.TryParse(n.InnerText, out Channel))
                                throw new LightingException("Fail SequenceStop");
                            continue;
                        }
                    case "sequencestart":
                        {
                            if (!int.TryParse(n.InnerText, out Universe))
                                throw new LightingException("Fail SequenceStart");
                            continue;
                        }
                    case "step":
                        {
                            if (!int.TryParse(n.InnerText, out Address))
                                throw new LightingException("Fail Step");
                            continue;
                        }
                    case "threedorder":
                        {
                            // An unreadable order is ignored, and Order keeps whatever value it
                            // had.
                            try
                            {
                                Order = (PreviewJobRunner.__ThreeDOrder)Enum.Parse(typeof(PreviewJobRunner.__ThreeDOrder), n.InnerText);
                            }
                            catch (Exception)
                            {
                                continue;
                            }
                            continue;
                        }
                    case "dmxobject":
                        Title = n.InnerText;
                        continue;
                    case "gelatin":
                        Comment = n.InnerText;
                        continue;
                    // Both element names fill Tag.
                    case "gobos":
                    case "gobo":
                        Tag = n.InnerText;
                        continue;
                    case "saveaction":
                        // The name is parsed case-insensitively. An unknown name throws
                        // ArgumentException from Enum.Parse, which the XmlException handler does
                        // not convert.
                        StartAction = (__Action)Enum.Parse(typeof(__Action), n.InnerText, true);
                        continue;
                    case "latchaction":
                        EndAction = (__Action)Enum.Parse(typeof(__Action), n.InnerText, true);
                        continue;
                    case "mastdim":
                        if (!float.TryParse(n.InnerText, out FadeIn))
                            throw new LightingException("Fail MasterDimmer");
                        continue;
                    case "crossdim":
                        if (!float.TryParse(n.InnerText, out this.FadeOut))
                            throw new LightingException("Fail CrossDimmer");
                        continue;
                    case "ffm":
                        if (!bool.TryParse(n.InnerText, out Inverted))
                            throw new LightingException("Failed FFM");
                        continue;
                    case "isffm":
                        if (!bool.TryParse(n.InnerText, out this.Reversed))
                            throw new LightingException("failed isFFM");
                        continue;
                    case "solo":
                        if (!bool.TryParse(n.InnerText, out Mirrored))
                            throw new LightingException("Failed Solo");
                        continue;
                    case "issolo":
                        if (!bool.TryParse(n.InnerText, out this.Hidden))
                            throw new LightingException("failed isSolo");
                        continue;
                }
            }
            // The length is the highest index seen plus one. For example, indexes 0 and 2 give
            // length 3 with Values[1] null, and no arg elements give an empty array. If an
            // exception stops the loop, fields already read stay changed but Values is not
            // replaced.
            this.Values = new object[args.Count];
            for (int i = 0; i < args.Count; i++)
            {
                this.Values[i] = args[i];
            }
        }
        catch (XmlException)
        {
            throw new LightingException("XML Error");
        }
    }

    public static ShapeData CreateDefault()
    {
        // All other fields keep their defaults, so Values, Shape and Fixtures are null, and only
        // IsDefault is true.
        ShapeData data = new ShapeData();
        data.IsDefault = true;
        return data;
    }
}
