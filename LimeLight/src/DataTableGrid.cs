/// <summary>
/// Shows a LevelTrack's data table in an editable grid and writes each finished cell edit back into
/// the track's swatch items. LoadData binds a DataView over the table and replaces two bound
/// columns with LookupColumn instances. It then runs RefreshRow over every row so each value cell's
/// editor fits the entry in its row's lookup column. OnCellEndEdit creates or fetches the row's
/// swatch, applies the edited text and stores the swatch back with SetItemAt. RaiseChanged opens a
/// file dialog or a selection form for value cells. levelTrack and dataTable are only set by
/// LoadData, so it must run before edits.
/// </summary>
internal sealed class DataTableGrid : ImageGridView
{
    private LevelTrack levelTrack;
    private System.Data.DataTable dataTable;
    /// <summary>
    /// Holds the device names plus one entry inserted at the start and one appended at the end.
    /// This same list instance goes to the lookup column and to new rows' lookup cells.
    /// </summary>
    private readonly System.Collections.ArrayList formatItems;
    public DataTableGrid()
    {
        RowHeadersVisible = false;
        AllowUserToAddRows = true;
        AllowUserToDeleteRows = true;
        ReadOnly = false;
        // In design mode the device list is not read and formatItems stays null.
        if (!DesignMode)
        {
            formatItems = AppController.Devices.GetDistinctNames();
            formatItems.Insert(0, StringDecoder.DecryptString(-580167124));
            formatItems.Insert(formatItems.Count, StringDecoder.DecryptString(-580167118));
        }
    }
    public void LoadData(LevelTrack track)
    {
        levelTrack = track;
        if (track != null)
        {
            dataTable = track.GetDataTable();
            // AllowNew on the view lets rows added in the grid become rows of the track's table.
            System.Data.DataView view = new System.Data.DataView(dataTable);
            view.AllowNew = true;
            DataSource = view;
            LookupColumn column = new LookupColumn();
            column.Name = StringDecoder.DecryptString(-580167225);
            column.HeaderText = StringDecoder.DecryptString(-580167225);
            column.SetEditor(ComboTextBoxCell.CellEditKind.DropDownList);
            column.SetItems(formatItems);
            // Each bound column is swapped for a LookupColumn at the same index so the column
            // order stays as the table defines it. DataPropertyName then binds the new column to
            // the same table field.
            int index = Columns[StringDecoder.DecryptString(-580167225)].Index;
            Columns.Remove(StringDecoder.DecryptString(-580167225));
            Columns.Insert(index, column);
            column.DataPropertyName = StringDecoder.DecryptString(-580167225);
            column.SetEditor(ComboTextBoxCell.CellEditKind.DropDownList);
            column.SetItems(formatItems);
            // When a cell in the lookup column changes, RefreshRow reruns for that row so its
            // value cell's editor and items follow the new entry. Changes in other columns, or
            // with out-of-range indexes, are ignored.
            CellValueChanged += (object sender, System.Windows.Forms.DataGridViewCellEventArgs args) =>
            {
                if (args.ColumnIndex < 0 || args.ColumnIndex >= ColumnCount)
                {
                    return;
                }
                if (args.RowIndex < 0 || args.RowIndex >= RowCount)
                {
                    return;
                }
                if (args.ColumnIndex == Columns[StringDecoder.DecryptString(-580167225)].Index)
                {
                    RefreshRow(args.RowIndex);
                }
                return;
            }
            ;
            column = new LookupColumn();
            column.Name = StringDecoder.DecryptString(-580167220);
            column.HeaderText = StringDecoder.DecryptString(-580167220);
            index = Columns[StringDecoder.DecryptString(-580167220)].Index;
            Columns.Remove(StringDecoder.DecryptString(-580167220));
            Columns.Insert(index, column);
            column.DataPropertyName = StringDecoder.DecryptString(-580167220);
            // Walks dataTable.Rows.Count, so every loaded row gets its value editor set before any
            // user edit.
            RefreshAllRows();
            // The preview column gets a fixed 20-pixel width and no header text. The fill weights
            // below sum to 100 in both branches: 37.5 + 37.5 + 25, or 37.5 + 37.5 + 12.5 + 12.5.
            Columns[StringDecoder.DecryptString(-580167215)].Width = 20;
            Columns[StringDecoder.DecryptString(-580167215)].HeaderText = string.Empty;
            SetFillWeight(StringDecoder.DecryptString(-580167225), 37.5f);
            SetFillWeight(StringDecoder.DecryptString(-580167220), 37.5f);
            // Scroll palettes size one extra column at weight 25. Other palette types split that
            // share into two columns of 12.5 each.
            if (track.GetPaletteType() == LimeLight.LLDataStructure.__palType.scroll)
            {
                SetFillWeight(StringDecoder.DecryptString(-580167194), 25);
            }
            else
            {
                SetFillWeight(StringDecoder.DecryptString(-580167188), 12.5f);
                SetFillWeight(StringDecoder.DecryptString(-580167182), 12.5f);
            }
        }
    }
    protected override void OnCellToolTipTextNeeded(System.Windows.Forms.DataGridViewCellToolTipTextNeededEventArgs args)
    {
        if (args.ColumnIndex < 0 || args.ColumnIndex >= ColumnCount)
        {
            return;
        }
        if (args.RowIndex < 0 || args.RowIndex >= RowCount)
        {
            return;
        }
        System.Windows.Forms.DataGridViewRow row = Rows[args.RowIndex];
        // Only rows whose lookup cell holds the entry appended last to formatItems get a tooltip:
        // the colour value of the track item at that row. A null item leaves no tooltip.
        if (row.Cells[StringDecoder.DecryptString(-580167225)].Value.ToString() == StringDecoder.DecryptString(-580167118))
        {
            ColorSwatch swatch = levelTrack.GetItemChecked(args.RowIndex);
            if (swatch == null)
            {
                return;
            }
            args.ToolTipText = swatch.GetColorValue();
        }
        return;
    }
    protected override void OnCellEndEdit(System.Windows.Forms.DataGridViewCellEventArgs args)
    {
        if (args.ColumnIndex < 0 || args.ColumnIndex >= ColumnCount)
        {
            return;
        }
        if (args.RowIndex < 0 || args.RowIndex >= RowCount)
        {
            return;
        }
        ColorSwatch swatch = null;
        // A row index at or past the track's item count appends a new ColorSwatch. For example,
        // with 3 items, an edit on row 3 adds item 3. Lower indexes reuse the existing item.
        if (levelTrack.GetItemCount() <= args.RowIndex)
        {
            swatch = new ColorSwatch(levelTrack);
            levelTrack.AddItem(swatch);
        }
        else
        {
            swatch = levelTrack.GetItemChecked(args.RowIndex);
        }
        ImageSwatch imageSwatch = null;
        System.Windows.Forms.DataGridViewRow row = Rows[args.RowIndex];
        string text = row.Cells[args.ColumnIndex].Value.ToString();
        int number = -1;
        // On failure, int.TryParse resets number to 0, so text like "abc" passes 0, not -1, to the
        // channel setters below.
        int.TryParse(text, out number);
        // A row counts as an image row when its lookup cell holds the entry appended last to
        // formatItems. In that case the marker at that row is fetched.
        bool isImage = row.Cells[StringDecoder.DecryptString(-580167225)].Value.ToString() == StringDecoder.DecryptString(-580167118);
        if (isImage)
        {
            imageSwatch = levelTrack.GetMarkerAt(args.RowIndex);
        }
        bool useImage = false;
        string columnName = Columns[args.ColumnIndex].Name.ToLower();
        // The column name is lower-cased before it is compared against the decoded names that pick
        // which swatch field the edit changes.
        if (columnName == StringDecoder.DecryptString(-580167176))
        {
            // Picking the last formatItems entry converts the swatch into an ImageSwatch, but only
            // when no marker exists at the row yet. useImage then makes that image swatch the one
            // stored.
            if (text == StringDecoder.DecryptString(-580167118))
            {
                if (imageSwatch == null)
                {
                    ImageSwatch created = swatch.ToSwatchView();
                    created.SetColorFormat(StringDecoder.DecryptString(-580167249));
                    imageSwatch = created;
                    useImage = true;
                }
            }
            else
            {
                swatch.SetColorFormat(text);
                // After the format is set, the value cell gets a Selector editor for the entry
                // inserted first in formatItems. Any other format gets a free-text DropDown.
                if (swatch.GetColorFormat() == StringDecoder.DecryptString(-580167124))
                {
                    ((ComboTextBoxCell)Rows[args.RowIndex].Cells[StringDecoder.DecryptString(-580167220)]).editKind = ComboTextBoxCell.CellEditKind.Selector;
                }
                else
                {
                    ((ComboTextBoxCell)Rows[args.RowIndex].Cells[StringDecoder.DecryptString(-580167220)]).editKind = ComboTextBoxCell.CellEditKind.DropDown;
                }
            }
        }
        else if (columnName == StringDecoder.DecryptString(-580163286))
        {
            // Image rows show the marker's bitmap in the preview column. Other rows store the text
            // as the colour value and show a 16x16 square filled with the swatch's display colour.
            if (isImage)
            {
                row.Cells[StringDecoder.DecryptString(-580167215)].Value = imageSwatch.GetBitmap();
            }
            else
            {
                swatch.SetColorValue(text);
                System.Drawing.Image preview = new System.Drawing.Bitmap(16, 16);
                System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(preview);
                try
                {
                    System.Drawing.Brush brush = new System.Drawing.SolidBrush(swatch.GetDisplayColor());
                    graphics.FillRectangle(brush, new System.Drawing.Rectangle(0, 0, 16, 16));
                }
                finally
                {
                    // Only the Graphics is released here. The bitmap stays alive because the
                    // preview cell holds it.
                    if (graphics != null)
                    {
                        ((System.IDisposable)graphics).Dispose();
                    }
                }
                row.Cells[StringDecoder.DecryptString(-580167215)].Value = preview;
            }
        }
        else if (columnName == StringDecoder.DecryptString(-580167283))
        {
            // The three numeric columns each pass the parsed number to one channel setter of the
            // swatch.
            swatch.SetThirdChannel(number);
        }
        else if (columnName == StringDecoder.DecryptString(-580167277))
        {
            swatch.SetFirstChannel(number);
        }
        else if (columnName == StringDecoder.DecryptString(-580167271))
        {
            swatch.SetSecondChannel(number);
        }
        // One swatch is written back per edit: the newly made image swatch when one was created
        // above, otherwise the colour swatch.
        if (!useImage)
        {
            levelTrack.SetItemAt(args.RowIndex, swatch);
            return;
        }
        levelTrack.SetItemAt(args.RowIndex, imageSwatch);
    }
    private void RefreshAllRows()
    {
        for (int rowIndex = 0; rowIndex < dataTable.Rows.Count; rowIndex++)
        {
            RefreshRow(rowIndex);
        }
    }
    private void RefreshRow(int rowIndex)
    {
        System.Windows.Forms.DataGridViewCell formatCell = Rows[rowIndex].Cells[StringDecoder.DecryptString(-580167225)];
        string format = formatCell.Value.ToString().ToLower();
        ComboTextBoxCell valueCell = Rows[rowIndex].Cells[StringDecoder.DecryptString(-580167220)] as ComboTextBoxCell;
        if (valueCell != null)
        {
            // The format text was lower-cased above, so these comparisons see lower-case values
            // only. The first decoded format returns right after selecting the Selector editor.
            if (format == StringDecoder.DecryptString(-580167244))
            {
                valueCell.editKind = ComboTextBoxCell.CellEditKind.Selector;
                return;
            }
            // This format also gets a Selector. When the value cell names an existing file, a
            // 16x16 bicubic thumbnail of it goes into the preview column. A missing file leaves
            // the preview as it was.
            if (format == StringDecoder.DecryptString(-580167249))
            {
                valueCell.editKind = ComboTextBoxCell.CellEditKind.Selector;
                string fileName = Rows[rowIndex].Cells[StringDecoder.DecryptString(-580167220)].Value.ToString();
                if (System.IO.File.Exists(fileName))
                {
                    System.Drawing.Image source = System.Drawing.Image.FromFile(fileName);
                    System.Drawing.Image preview = new System.Drawing.Bitmap(16, 16);
                    System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(preview);
                    try
                    {
                        graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                        graphics.DrawImage(source, 0, 0, 16, 16);
                    }
                    finally
                    {
                        if (graphics != null)
                        {
                            ((System.IDisposable)graphics).Dispose();
                        }
                    }
                    Rows[rowIndex].Cells[StringDecoder.DecryptString(-580167215)].Value = preview;
                    return;
                }
            }
            else
            {
                // Any other format gets a DropDownList filled from the device values for that
                // format. Each cell gets its own new ArrayList, so rows do not share item lists.
                valueCell.editKind = ComboTextBoxCell.CellEditKind.DropDownList;
                System.Collections.Generic.List<string> values = AppController.Devices.GetValuesFor(format);
                valueCell.dropDownItems = new System.Collections.ArrayList();
                valueCell.dropDownItems.Clear();
                foreach (string value in values)
                {
                    valueCell.dropDownItems.Add(value);
                }
                {
                    // The current value is read, the cell repainted, and the same value assigned
                    // back once the new item list is in place.
                    string current = valueCell.Value.ToString();
                    valueCell.RefreshCell();
                    valueCell.Value = current;
                }
            }
        }
    }
    private void SetFillWeight(string columnName, float weight)
    {
        // Names missing from Columns are skipped, so a column absent for a palette type does not
        // throw.
        if (Columns.Contains(columnName))
        {
            Columns[columnName].AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            Columns[columnName].FillWeight = weight;
        }
    }
    /// <summary>
    /// Left empty without calling base, so bad cell values raise no DataError handlers and show no
    /// default error dialog.
    /// </summary>
    protected override void OnDataError(bool displayErrorDialogIfNoHandler, System.Windows.Forms.DataGridViewDataErrorEventArgs args)
    {
    }
    public override void RaiseChanged(SelectionEventArgs args)
    {
        if (Columns[args.rowIndex].Name == StringDecoder.DecryptString(-580167220))
        {
            if (Rows[args.columnIndex].Cells[StringDecoder.DecryptString(-580167176)].Value.ToString() == StringDecoder.DecryptString(-580167118))
            {
                // The file dialog opens in the templates folder and preselects the current cell
                // value when that path exists.
                System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
                dialog.Title = StringDecoder.DecryptString(-580167238);
                dialog.Filter = StringDecoder.DecryptString(-580167341);
                dialog.Multiselect = false;
                dialog.InitialDirectory = AppController.Paths.GetTemplatesFolder();
                dialog.CheckFileExists = true;
                if (System.IO.File.Exists(args.cellValue))
                {
                    dialog.FileName = args.cellValue;
                }
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Only the file name, not the full path, goes into the cell value and onto the
                    // image swatch.
                    string fileName = System.IO.Path.GetFileName(dialog.FileName);
                    args.cellValue = fileName;
                    TextInputDialog input = new TextInputDialog(StringDecoder.DecryptString(-580167478), StringDecoder.DecryptString(-580167451), fileName, StringDecoder.DecryptString(-580161441), TextInputDialog.UnsetText, TextInputDialog.UnsetText);
                    string name = string.Empty;
                    // Whatever name the input dialog returns becomes the marker's colour value.
                    // The marker's source kind and file name are then set, and it is written back
                    // at the same index.
                    input.ShowInputDialog(out name);
                    ImageSwatch imageSwatch = levelTrack.GetMarkerAt(args.columnIndex);
                    imageSwatch.SetColorValue(name);
                    imageSwatch.SourceKind = FixtureDefinition.__ImageSource.Short;
                    imageSwatch.SetFileName(fileName);
                    levelTrack.SetItemAt(args.columnIndex, imageSwatch);
                    args.selected = true;
                }

            }
            else
            {
                // Other rows open FixtureSelectionForm. Only an HsvColor selection, rendered with
                // Format(false), is taken as the new cell value.
                FixtureSelectionForm form = new FixtureSelectionForm(true);
                if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK && form.GetSelection() is HsvColor)
                {
                    args.cellValue = ((HsvColor)form.GetSelection()).Format(false);
                    args.selected = true;
                }
            }
        }
        // The base call runs on every path, after any dialog has updated args.
        base.RaiseChanged(args);
        return;
    }
    protected override void OnRowsAdded(System.Windows.Forms.DataGridViewRowsAddedEventArgs args)
    {
        // Returns early, without calling base, when the index is out of range, when fewer than
        // four columns exist, or when either lookup cell is not a ComboTextBoxCell.
        if (Rows.Count < args.RowIndex || args.RowIndex < 0)
        {
            return;
        }
        if (ColumnCount < 4)
        {
            return;
        }
        if (!(Rows[args.RowIndex].Cells[StringDecoder.DecryptString(-580167225)] is ComboTextBoxCell))
        {
            return;
        }
        ((ComboTextBoxCell)Rows[args.RowIndex].Cells[StringDecoder.DecryptString(-580167225)]).editKind = ComboTextBoxCell.CellEditKind.DropDown;
        ((ComboTextBoxCell)Rows[args.RowIndex].Cells[StringDecoder.DecryptString(-580167225)]).dropDownItems = formatItems;
        if (!(Rows[args.RowIndex].Cells[StringDecoder.DecryptString(-580167220)] is ComboTextBoxCell))
        {
            return;
        }
        ((ComboTextBoxCell)Rows[args.RowIndex].Cells[StringDecoder.DecryptString(-580167220)]).editKind = ComboTextBoxCell.CellEditKind.DropDown;
        ((ComboTextBoxCell)Rows[args.RowIndex].Cells[StringDecoder.DecryptString(-580167220)]).dropDownItems = new System.Collections.ArrayList();
        base.OnRowsAdded(args);
        return;
    }
}
