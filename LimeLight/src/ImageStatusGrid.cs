/*
 * A grid that draws one of the first four images of its image list beside up to four chosen rows.
 * Each marker row is set on its own, starting at -1. GetCellImage tests the rows in order, so if
 * two markers name the same row, the earlier image wins. Columns are made unsortable as they are
 * added.
 */
#pragma warning disable 1591
internal sealed class ImageStatusGrid : ImageGridView {
    private int firstImageRow = -1;
    private int secondImageRow = -1;
    private int thirdImageRow = -1;
    private int fourthImageRow = -1;
    
    public ImageStatusGrid() {}
    
    protected override void OnColumnAdded(System.Windows.Forms.DataGridViewColumnEventArgs e) {
        base.OnColumnAdded(e);
        // Unsortable columns keep row indices stable, so a set marker row keeps pointing at the
        // same data.
        e.Column.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
    }
    
    protected override System.Drawing.Image GetCellImage(System.Windows.Forms.DataGridViewCellPaintingEventArgs e) {
        // With fewer than four images, no row gets an image.
        if (GetImageList() != null && GetImageList().Images.Count >= 4) {
            if (e.RowIndex == GetFirstImageRow()) {
                return GetImageList().Images[0];
            }
            
            if (e.RowIndex == GetSecondImageRow()) {
                return GetImageList().Images[1];
            }
            
            if (e.RowIndex == GetThirdImageRow()) {
                return GetImageList().Images[2];
            }
            
            if (e.RowIndex == GetFourthImageRow()) {
                return GetImageList().Images[3];
            }
        }
        
        return null;
    }
    
    public void SetFirstImageRow(int row) {
        firstImageRow = row;
    }
    
    public int GetFirstImageRow() {
        return firstImageRow;
    }
    
    public void SetSecondImageRow(int row) {
        secondImageRow = row;
    }
    
    public int GetSecondImageRow() {
        return secondImageRow;
    }
    
    public void SetThirdImageRow(int row) {
        thirdImageRow = row;
    }
    
    public int GetThirdImageRow() {
        return thirdImageRow;
    }
    
    public void SetFourthImageRow(int row) {
        fourthImageRow = row;
    }
    
    public int GetFourthImageRow() {
        return fourthImageRow;
    }
    
    public void RefreshImageColumn() {
        for (int row = 0; row < RowCount; row++) {
            // Column -1 is the row header, so only the header cells are repainted and GetCellImage
            // is asked again for each row.
            InvalidateCell(-1, row);
        }
    }
}
#pragma warning restore 1591
