/*
 * Builds a shape effect from a ShapeData on thread-pool threads, either as a preview or as a real
 * generate. A preview collects fixture levels into a StaticState and inserts it as a cue. A
 * generate applies the same levels to the project's override state. Both create and register a new
 * FixtureGroup2, then call BuildSteps, which uses GetStepIndex and the shape plugin to give every
 * fixture in the grid a step array. Static fields carry the preview between calls: CancelPreview
 * and StartGenerate read previewBusy, previewState and previewCue, and the UI gets each result
 * when data.Layout is invoked on the main window.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using LimeLight;
using LimeLight.LLDataStructure;
using LimeLight.LLShapeGen;

public static class PreviewJobRunner
{
  /// <summary>
  /// True from the start of RunPreview until it finishes or bails out; CancelPreview and
  /// StartGenerate check it to choose between acting on the stored preview now and deferring. Being
  /// volatile, a write from the pool thread is seen by readers on other threads.
  /// </summary>
  private static volatile bool previewBusy = false;
  /// <summary>
  /// Levels gathered by the latest preview; non-null while not busy means StartGenerate can merge
  /// it instead of rebuilding.
  /// </summary>
  private static StaticState previewState = (StaticState) null;
  /// <summary>
  /// Cue inserted for the latest preview, which CancelPreview removes from the master cue.
  /// </summary>
  private static CueBinding previewCue = (CueBinding) null;
  /// <summary>
  /// Set by CancelPreview while a preview runs; RunPreview reads it once, just before inserting its
  /// cue.
  /// </summary>
  private static volatile bool cancelRequested = false;

  /// <summary>
  /// Returns at once; the outcome reaches the UI later through data.Layout.
  /// </summary>
  public static void QueuePreview(ShapeData b)
  {
    System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(PreviewJobRunner.RunPreview), (object) b);
  }

  public static void RunPreview(object b)
  {
    // A cancel left from an earlier run is cleared before this run is marked busy.
    PreviewJobRunner.cancelRequested = false;
    PreviewJobRunner.previewBusy = true;
    FormManager.GetMainWindow().showStatusWithIcon(StringDecoder.DecryptString(-580194253), StringDecoder.DecryptString(-580146551));
    // The previous preview state is replaced at the start, so a failure below leaves no stale
    // state to merge.
    PreviewJobRunner.previewState = new StaticState(AppController.ActiveProject().GetNextStaticStateNumber(), StringDecoder.DecryptString(-580192310));
    ShapeData data = (ShapeData) b;
    FixtureGroup2 group = new FixtureGroup2(AppController.ActiveProject().GetNextSceneNumber());
    group.SetDisplayName(StringDecoder.DecryptString(-580192275) + group.GetLevel().ToString());
    group.PrimaryAttribute = data.Title;
    group.SecondaryAttribute = data.Comment;
    group.TertiaryAttribute = data.Tag;
    group.SetTertiaryFlag(data.Visible);
    group.SetSecondaryFlag(data.Visible);
    group.SetPrimaryFlag(data.Visible);
    group.Mode = EffectMode.fzg;
    group.CustomData = data;
    // The group joins the project's scenes before its steps are built, so it stays registered even
    // when BuildSteps fails.
    AppController.ActiveProject().AddScene(group);
    // Per-fixture channels for this group are found by appending a suffix to this prefix, which
    // embeds the group's level.
    string prefix = StringDecoder.DecryptString(-580177851) + group.GetLevel().ToString() + StringDecoder.DecryptString(-580159507);
    // On failure the state is dropped and busy cleared before PreviewFailed is reported.
    if (!PreviewJobRunner.BuildSteps(data, group))
    {
      PreviewJobRunner.previewState = (StaticState) null;
      PreviewJobRunner.previewBusy = false;
      FormManager.GetMainWindow().Invoke((Delegate) data.Layout, (object) ShapeGeneratorForm.PreviewStatus.PreviewFailed);
    }
    else
    {
      // When the shape is not selected, the method returns here, no longer busy, and the layout
      // callback is not told a result.
      if (!data.IsSelected)
      {
        PreviewJobRunner.previewBusy = false;
        return;
      }
      // First pass attaches a shape generator to each fixture, using the steps BuildSteps stored
      // for it, and records the second channel at Opacity and the third at 1; the first channel is
      // looked up here but only set in the next pass.
      foreach (FixtureItem item in (IEnumerable) data.Fixtures)
      {
        ShapeSettings settings = new ShapeSettings(EffectMode.fzg);
        settings.SetSteps(group.FindShapeRecord(item.Fixture).steps);
        settings.LeaveAction = data.EndAction;
        settings.EnterAction = data.StartAction;
        settings.Rank = data.FadeIn;
        item.Fixture.AddShapeGen(group, settings);
        PreviewJobRunner.DebugDumpShape(settings, item.Fixture.FixtureId, 0);
        Fixture fixture = item.Fixture;
        Channel namedAttribByType1 = fixture.GetNamedAttribByType(AttributeKeys.GetShapeKind(), prefix + StringDecoder.DecryptString(-580245932));
        Channel namedAttribByType2 = fixture.GetNamedAttribByType(AttributeKeys.GetShapeKind(), prefix + StringDecoder.DecryptString(-580152223));
        if (namedAttribByType2 != null)
          PreviewJobRunner.previewState.AddLevel(new FixtureSetting(fixture, namedAttribByType2.GetTitle(), new Span(data.Opacity), 1f));
        Channel namedAttribByType3 = fixture.GetNamedAttribByType(AttributeKeys.GetShapeKind(), prefix + StringDecoder.DecryptString(-580153438));
        if (namedAttribByType3 != null)
          PreviewJobRunner.previewState.AddLevel(new FixtureSetting(fixture, namedAttribByType3.GetTitle(), new Span(1f), 1f));
      }
      // Only after every fixture has its generator and other levels does this pass give each
      // fixture's first channel the level 2.
      foreach (FixtureItem item in (IEnumerable) data.Fixtures)
      {
        Fixture fixture = item.Fixture;
        Channel namedAttribByType = fixture.GetNamedAttribByType(AttributeKeys.GetShapeKind(), prefix + StringDecoder.DecryptString(-580245932));
        if (namedAttribByType != null)
          PreviewJobRunner.previewState.AddLevel(new FixtureSetting(fixture, namedAttribByType.GetTitle(), new Span(2f), 1f));
      }
      // After a cancel the state is kept but no cue is inserted, and Layout is still told
      // Previewing.
      if (!PreviewJobRunner.cancelRequested)
        PreviewJobRunner.previewCue = AppController.Show.InsertCueItem(PreviewJobRunner.previewState);
      PreviewJobRunner.previewBusy = false;
      FormManager.GetMainWindow().Invoke((Delegate) data.Layout, (object) ShapeGeneratorForm.PreviewStatus.Previewing);
      FormManager.GetMainWindow().showStatusWithIcon(StringDecoder.DecryptString(-580192261), StringDecoder.DecryptString(-580164314));
    }
  }

  /// <summary>
  /// While idle, the stored cue is removed and the state dropped at once; while busy, only the flag
  /// is set, so the running preview skips inserting its cue.
  /// </summary>
  public static void CancelPreview(int id)
  {
    if (!PreviewJobRunner.previewBusy)
    {
      if (PreviewJobRunner.previewCue != null)
        AppController.Show.GetMasterCue().RemoveItem(PreviewJobRunner.previewCue);
      PreviewJobRunner.previewState = (StaticState) null;
    }
    else
      PreviewJobRunner.cancelRequested = true;
  }

  /// <summary>
  /// If a finished preview exists, its state is merged directly instead of being rebuilt. Otherwise,
  /// or while a preview is still being built, the full generation runs in the background.
  /// </summary>
  public static void StartGenerate(ShapeData b)
  {
    if (PreviewJobRunner.previewState != null && !PreviewJobRunner.previewBusy)
    {
      AppController.Show.PrimaryState.MergeStaticState(PreviewJobRunner.previewState);
      FormManager.GetMainWindow().Invoke((Delegate) b.Layout, (object) ShapeGeneratorForm.PreviewStatus.Normal);
    }
    else
      System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(PreviewJobRunner.RunGenerate), (object) b);
  }

  /// <summary>
  /// Same group setup as RunPreview, but levels go straight to the project's override state through
  /// ApplyAttrib and nothing is stored in previewState.
  /// </summary>
  public static void RunGenerate(object b)
  {
    FormManager.GetMainWindow().showStatusWithIcon(StringDecoder.DecryptString(-580192363), StringDecoder.DecryptString(-580146551));
    ShapeData data = (ShapeData) b;
    FixtureGroup2 group = new FixtureGroup2(AppController.ActiveProject().GetNextSceneNumber());
    group.SetDisplayName(StringDecoder.DecryptString(-580192275) + group.GetLevel().ToString());
    group.PrimaryAttribute = data.Title;
    group.SecondaryAttribute = data.Comment;
    group.TertiaryAttribute = data.Tag;
    group.SetTertiaryFlag(data.Visible);
    group.SetSecondaryFlag(data.Visible);
    group.SetPrimaryFlag(data.Visible);
    group.Mode = EffectMode.fzg;
    group.CustomData = data;
    AppController.ActiveProject().AddScene(group);
    string prefix = StringDecoder.DecryptString(-580177851) + group.GetLevel().ToString() + StringDecoder.DecryptString(-580159507);
    FixtureAttribApplier.BindingTarget target = AppController.ActiveProject().GetOverrideState();
    if (!PreviewJobRunner.BuildSteps(data, group))
    {
      FormManager.GetMainWindow().showStatusWithIcon(StringDecoder.DecryptString(-580192342), StringDecoder.DecryptString(-580164307));
      AppController.Log(LogDetail.Normal, StringDecoder.DecryptString(-580192440), StringDecoder.DecryptString(-580192424), StringDecoder.DecryptString(-580192506));
      FormManager.GetMainWindow().Invoke((Delegate) data.Layout, (object) ShapeGeneratorForm.PreviewStatus.GenerateFailed);
    }
    else
    {
      // Unlike the preview, an unselected shape still reaches the Normal status and the log entry
      // below.
      if (data.IsSelected)
      {
        foreach (FixtureItem item in (IEnumerable) data.Fixtures)
        {
          ShapeSettings settings = new ShapeSettings(EffectMode.fzg);
          settings.SetSteps(group.FindShapeRecord(item.Fixture).steps);
          settings.LeaveAction = data.EndAction;
          settings.EnterAction = data.StartAction;
          settings.Rank = data.FadeIn;
          item.Fixture.AddShapeGen(group, settings);
          Fixture fixture = item.Fixture;
          Channel namedAttribByType1 = fixture.GetNamedAttribByType(AttributeKeys.GetShapeKind(), prefix + StringDecoder.DecryptString(-580245932));
          // The first channel is set to 0 here and raised to 2 in the second pass once every
          // fixture is done.
          if (namedAttribByType1 != null)
            FixtureAttribApplier.ApplyAttrib(namedAttribByType1, 0.0f, target);
          Channel namedAttribByType2 = fixture.GetNamedAttribByType(AttributeKeys.GetShapeKind(), prefix + StringDecoder.DecryptString(-580152223));
          if (namedAttribByType2 != null)
            FixtureAttribApplier.ApplyAttrib(namedAttribByType2, data.Opacity, target);
          Channel namedAttribByType3 = fixture.GetNamedAttribByType(AttributeKeys.GetShapeKind(), prefix + StringDecoder.DecryptString(-580153438));
          if (namedAttribByType3 != null)
            FixtureAttribApplier.ApplyAttrib(namedAttribByType3, 1f, target);
        }
        foreach (FixtureItem item in (IEnumerable) data.Fixtures)
        {
          Fixture fixture = item.Fixture;
          Channel namedAttribByType = fixture.GetNamedAttribByType(AttributeKeys.GetShapeKind(), prefix + StringDecoder.DecryptString(-580245932));
          if (namedAttribByType != null)
            FixtureAttribApplier.ApplyAttrib(namedAttribByType, 2f, target);
        }
      }
      GC.Collect();
      long num;
      for (num = 0L; num < 100000000L; ++num)
      {
      }
      FormManager.GetMainWindow().showStatusWithIcon(StringDecoder.DecryptString(-580192484), StringDecoder.DecryptString(-580164314));
      FormManager.GetMainWindow().Invoke((Delegate) data.Layout, (object) ShapeGeneratorForm.PreviewStatus.Normal);
      AppController.Log(LogDetail.Normal, StringDecoder.DecryptString(-580192440), StringDecoder.DecryptString(-580192462) + group.GetLevel().ToString(), StringDecoder.DecryptString(-580192549));
    }
  }

  /// <summary>
  /// Returns false when the shape has no plugin, when the plugin rejects the chase info (both shown
  /// in a message box) or when an exception is thrown; otherwise it appends one FixtureStepPair per
  /// fixture found on the grid to group.ShapeRecords.
  /// </summary>
  public static bool BuildSteps(ShapeData data, FixtureGroup2 group)
  {
    data.Fixtures.UpdatePos();
    ArrayList discreteColumns = data.Fixtures.DiscreteColumns;
    ArrayList discreteRows = data.Fixtures.DiscreteRows;
    // One slot per step index, caching the step array built for it so fixtures landing on the same
    // index share one array; GetStepIndex keeps indices below data.Address by its modulo, and an
    // Address of 0 makes that modulo throw DivideByZeroException, which the catch turns into
    // false.
    ArrayList arrayList = new ArrayList();
    for (int index = 0; index < data.Address; ++index)
      arrayList.Add((object) null);
    if (group.ShapeRecords == null)
      group.ShapeRecords = new ArrayList();
    if (data.Shape.Plugin == null)
    {
      int num = (int) MessageBox.Show(StringDecoder.DecryptString(-580192531), StringDecoder.DecryptString(-580176392), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      return false;
    }
    // The plugin returns error text, and any non-empty text aborts the build.
    string str = data.Shape.Plugin.SetChaseInfo(data.Address, data.Channel, data.Universe);
    if (str != string.Empty)
    {
      int num = (int) MessageBox.Show(str, StringDecoder.DecryptString(-580176392), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      return false;
    }
    try
    {
      for (int index1 = 0; index1 < discreteRows.Count; ++index1)
      {
        for (int index2 = 0; index2 < discreteColumns.Count; ++index2)
        {
          // The grid is scanned row by row, columns inner; empty cells are skipped.
          Fixture fixtAt = data.Fixtures.getFixtAt((int) discreteColumns[index2], (int) discreteRows[index1], false);
          if (fixtAt != null)
          {
            // Null until the colour branch creates this fixture's mapping.
            PresetItem fixt = group.FindAttributeMapping(fixtAt.FixtureId);
            int index3 = PreviewJobRunner.GetStepIndex(index2, index1, discreteColumns.Count, discreteRows.Count, data.Address, data.Order, data.Inverted, data.Hidden, data.Reversed);
            // Non-colour steps are built once per index and shared, while colour shapes (judged by
            // Values[0]) are rebuilt for each fixture because their levels depend on that
            // fixture's nearest colours and mapping.
            if (arrayList[index3] == null || data.Values[0] is Color)
            {
              ShapeStep[] stepArray = new ShapeStep[data.CountSteps()];
              for (int index4 = 0; index4 < data.CountSteps(); ++index4)
              {
                // The step value is used both as an index into Values, truncated, and as the blend
                // fraction; e.g. Values 0 and 100 with step 0.25 reads Values[0], a float, and
                // gives levelZ = 0 + 0.25 × 100 = 25.
                float step = data.Shape.Plugin.GetStep(index3, index4);
                if (data.Values[(int) step] is float)
                {
                  stepArray[index4].levelZ = (float) data.Values[0] + step * ((float) data.Values[1] - (float) data.Values[0]);
                  stepArray[index4].levelX = 0.0f;
                  stepArray[index4].levelY = 0.0f;
                }
                else if (data.Values[(int) step] is Color)
                {
                  // GetNearestColour gives null when the fixture has no colour to match.
                  ArrayList nearestColour = fixtAt.GetNearestColour((Color) data.Values[(int) step], ColourStack.__ColSpace.Hsl) ?? new ArrayList();
                  // The first fixture to need a colour mapping creates it from up to three nearest
                  // colours; with no match, its names stay empty and it is no gobo.
                  if (fixt == null)
                  {
                    string hN1 = string.Empty;
                    string hN2 = string.Empty;
                    string hN3 = string.Empty;
                    if (nearestColour.Count > 0)
                    {
                      hN1 = ((ColourEntry) nearestColour[0]).Item.GetTitle();
                      if (nearestColour.Count > 1)
                      {
                        hN2 = ((ColourEntry) nearestColour[1]).Item.GetTitle();
                        if (nearestColour.Count > 2)
                          hN3 = ((ColourEntry) nearestColour[2]).Item.GetTitle();
                      }
                    }
                    fixt = group.CreateAttributeMapping(fixtAt.FixtureId, hN1, hN2, hN3, nearestColour.Count > 0 && ((ColourEntry) nearestColour[0]).Item.IsGobo());
                  }
                  if (fixt != null)
                  {
                    // Each nearest colour whose title matches the mapping's Name, Description or
                    // Notes puts its Time into levelX, levelY or levelZ in that order; other
                    // colours are ignored.
                    foreach (ColourEntry colourEntry in nearestColour)
                    {
                      if (colourEntry.Item.GetTitle() == fixt.Name)
                      {
                        stepArray[index4].levelX = colourEntry.Time;
                      }
                      else
                      {
                        if (colourEntry.Item.GetTitle() == fixt.Description)
                          stepArray[index4].levelY = colourEntry.Time;
                        else if (colourEntry.Item.GetTitle() == fixt.Notes)
                          stepArray[index4].levelZ = colourEntry.Time;
                      }
                    }
                  }
                }
                else if (data.Values[(int) step] is int)
                {
                  // An int value marks a palette step, carrying the value in levelX.
                  stepArray[index4].isPal = true;
                  stepArray[index4].levelX = (float) (int) data.Values[(int) step];
                  stepArray[index4].levelY = 0.0f;
                  stepArray[index4].levelZ = 0.0f;
                }
              }
              arrayList[index3] = (object) stepArray;
            }
            // Non-colour pairs share the cached array object, so a later change to one fixture's
            // steps shows on every fixture with that index.
            group.ShapeRecords.Add((object) new FixtureStepPair(fixtAt, (ShapeStep[]) arrayList[index3]));
          }
        }
      }
    }
    catch (Exception ex)
    {
      // Pairs added before the exception stay in ShapeRecords when false is returned.
      Console.WriteLine(StringDecoder.DecryptString(-580192581) + DateTime.Now.ToString(StringDecoder.DecryptString(-580192680)));
      AppController.LogMessage(LogDetail.Important, StringDecoder.DecryptString(-580192653), ex.Message);
      return false;
    }
    return true;
  }

  /// <summary>
  /// Flips are applied before the swap, so they refer to the original axes; BuildSteps passes
  /// data.Inverted, data.Hidden and data.Reversed as flipColumns, flipRows and swapAxes. With 4
  /// columns and 3 rows, cell (column 2, row 1) gives 6 for Wrap, 2 for Link and 1×4+(4−2−1)=5 for
  /// BackAndForth, and a count of 5 turns 6 into 1.
  /// </summary>
  private static int GetStepIndex(int column, int row, int columns, int rows, int count, PreviewJobRunner.__ThreeDOrder order, bool flipColumns, bool flipRows, bool swapAxes)
  {
    if (flipColumns)
      column = columns - column - 1;
    if (flipRows)
      row = rows - row - 1;
    if (swapAxes)
    {
      int num = column;
      column = row;
      row = num;
      int size = columns;
      columns = rows;
      rows = size;
    }
    // An order outside the three cases leaves -1, which is returned as is and makes the cache
    // lookup in BuildSteps throw.
    int num1 = -1;
    switch (order)
    {
      case PreviewJobRunner.__ThreeDOrder.Wrap:
        num1 = row * columns + column;
        break;
      case PreviewJobRunner.__ThreeDOrder.Link:
        num1 = column;
        break;
      case PreviewJobRunner.__ThreeDOrder.BackAndForth:
        if (row % 2 == 0)
        {
          num1 = row * columns + column;
          break;
        }
        num1 = row * columns + (columns - column - 1);
        break;
    }
    if (num1 >= 0)
      return num1 % count;
    return -1;
  }

  /// <summary>
  /// Calls to it, with their argument evaluation, are left out of builds without DEBUG defined, and
  /// the body is empty anyway.
  /// </summary>
  [Conditional("DEBUG")]
  private static void DebugDumpShape(ShapeSettings settings, int fixtureId, int depth)
  {
  }

  /// <summary>
  /// Writes to the console only in builds with DEBUG defined; elsewhere the calls disappear.
  /// </summary>
  [Conditional("DEBUG")]
  public static void DebugLog(string b)
  {
    Console.WriteLine(b);
  }

  /// <summary>
  /// Orders used by GetStepIndex: Wrap numbers cells row by row, Link uses only the column so every
  /// row repeats it, BackAndForth reverses odd rows.
  /// </summary>
  [InternalMarker]
  public enum __ThreeDOrder : int
  {
    Wrap = 0,
    Link = 1,
    BackAndForth = 2,
  }
}
