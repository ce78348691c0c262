using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace MITETOR.MetaDataWPF.View.Controls
{
    /// <summary>
    /// Interaction logic for TrackDataView.xaml
    /// </summary>
    public partial class TrackDataView : UserControl
    {
        /// <summary>
        /// Builds the track grid and registers a column resize handler so header drags can be
        /// clamped to the configured width limits.
        /// </summary>
        public TrackDataView()
        {
            this.InitializeComponent();

            // EnforceMinColumnWidth is false by default.
            // Otherwise there can be trouble with dragging the columns corresponding to all tracks, if all tracks are matched against CDDB.
            this.EnforceMinColumnWidth = true;
            this.EnforceMaxColumnWidth = false;

            // MinColumnWidth given in 640x640 DCUT mode.
            // Ideally they should fit with each field's XAML definition.
            this.MinColumnWidth = 60;
            this.MaxColumnWidth = 800;

            // handledEventsToo is true because the column header handles the Thumb drag itself;
            // without it Thumb_DragDelta would never see the event.
            this.AddHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(this.Thumb_DragDelta), true);
        }

        public bool EnforceMinColumnWidth { get; set; }
        public bool EnforceMaxColumnWidth { get; set; }

        /// <summary>
        /// Used only when EnforceMinColumnWidth is true; 60 keeps a dragged column from collapsing
        /// below a readable width.
        /// </summary>
        public float MinColumnWidth { get; set; }

        /// <summary>
        /// Used only when EnforceMaxColumnWidth is true, which the constructor leaves off, so 800
        /// has no effect by default.
        /// </summary>
        public float MaxColumnWidth { get; set; }

        #region Controller methods

        /// <summary>
        /// Setting true appends the column at the end of the grid, not at its XAML position, so
        /// toggling a column off and on changes the column order.
        /// </summary>
        public bool ShowAlbumArtColumn
        {
            get { return this.GridView.Columns.Contains(this.AlbumArtColumn); }
            set { this.AddOrRemoveColumn(value, this.AlbumArtColumn); }
        }

        public bool ShowTrackColumn
        {
            get { return this.GridView.Columns.Contains(this.TrackColumn); }
            set { this.AddOrRemoveColumn(value, this.TrackColumn); }
        }

        public bool ShowTitleColumn
        {
            get { return this.GridView.Columns.Contains(this.TitleColumn); }
            set { this.AddOrRemoveColumn(value, this.TitleColumn); }
        }

        public bool ShowArtistColumn
        {
            get { return this.GridView.Columns.Contains(this.ArtistColumn); }
            set { this.AddOrRemoveColumn(value, this.ArtistColumn); }
        }

        public bool ShowAlbumColumn
        {
            get { return this.GridView.Columns.Contains(this.AlbumColumn); }
            set { this.AddOrRemoveColumn(value, this.AlbumColumn); }
        }

        public bool ShowGenreColumn
        {
            get { return this.GridView.Columns.Contains(this.GenreColumn); }
            set { this.AddOrRemoveColumn(value, this.GenreColumn); }
        }

        public bool ShowYearColumn
        {
            get { return this.GridView.Columns.Contains(this.YearColumn); }
            set { this.AddOrRemoveColumn(value, this.YearColumn); }
        }

        public bool ShowMatchColumn
        {
            get { return this.GridView.Columns.Contains(this.MatchColumn); }
            set { this.AddOrRemoveColumn(value, this.MatchColumn); }
        }

        /// <summary>
        /// Width changes apply even while the column is hidden, because the column object is kept
        /// and only detached from the grid.
        /// </summary>
        public double AlbumArtColumnWidth
        {
            get => this.AlbumArtColumn.Width;
            set => this.AlbumArtColumn.Width = value;
        }

        public double TrackColumnWidth
        {
            get => this.TrackColumn.Width;
            set => this.TrackColumn.Width = value;
        }

        public double TitleColumnWidth
        {
            get => this.TitleColumn.Width;
            set => this.TitleColumn.Width = value;
        }

        public double ArtistColumnWidth
        {
            get => this.ArtistColumn.Width;
            set => this.ArtistColumn.Width = value;
        }

        public double AlbumColumnWidth
        {
            get => this.AlbumColumn.Width;
            set => this.AlbumColumn.Width = value;
        }

        public double GenreColumnWidth
        {
            get => this.GenreColumn.Width;
            set => this.GenreColumn.Width = value;
        }

        public double YearColumnWidth
        {
            get => this.YearColumn.Width;
            set => this.YearColumn.Width = value;
        }

        public double MatchColumnWidth
        {
            get => this.MatchColumn.Width;
            set => this.MatchColumn.Width = value;
        }

        /// <summary>
        /// Contains checks make repeated adds or removes harmless, so a column is never listed
        /// twice in the grid.
        /// </summary>
        private void AddOrRemoveColumn(bool addColumn, GridViewColumn column)
        {
            if (addColumn)
            {
                if (!this.GridView.Columns.Contains(column)) this.GridView.Columns.Add(column);
            }
            else
            {
                if (this.GridView.Columns.Contains(column)) this.GridView.Columns.Remove(column);
            }
        }

        #endregion

        /// <summary>
        /// Forces update of the columnheaders to match the size of the cells.
        /// It has to be done after the columns are populated ant their width is calculated based on their visibility.
        /// This workaround subtracts a small number from every column width.
        /// This doesn't prevent the column header to be out of sync when swapping columns.
        /// </summary>
        private void listViewTracks_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // A tiny change is enough to force WPF to re-measure the headers against the
                // cells; each selection change shrinks every column by another 0.0001.
                double delta = 0.0001;

                // A column still on Auto width has NaN as its Width, and NaN minus delta stays
                // NaN, so auto-sized columns stay auto-sized.
                this.AlbumArtColumnWidth -= delta;
                this.ArtistColumnWidth -= delta;
                this.TrackColumnWidth -= delta;
                this.TitleColumnWidth -= delta;
                this.AlbumColumnWidth -= delta;
                this.GenreColumnWidth -= delta;
                this.YearColumnWidth -= delta;
                this.MatchColumnWidth -= delta;
            }
            catch (Exception)
            { 
                // Ignore exceptions.
            }
        }

        /// <summary>
        /// This is here to be able to put a minimum witdth constraint on columns.
        /// Could not find any built-in property that could guarantuee this.
        /// It could not prevent all situation but that is ok.
        /// </summary>
        void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            try
            {
                // A Thumb that isn't a column header's resize grip leaves c null; the resulting
                // exception is swallowed below.
                Thumb originalSource = e.OriginalSource as Thumb;
                GridViewColumnHeader c = originalSource.TemplatedParent as GridViewColumnHeader;

                // Does not work that well.
                if (this.EnforceMinColumnWidth && c.Column.ActualWidth < this.MinColumnWidth)
                {
                    c.Column.Width = this.MinColumnWidth;
                }
                if (this.EnforceMaxColumnWidth && c.Column.ActualWidth > this.MaxColumnWidth)
                {
                    c.Column.Width = this.MaxColumnWidth;
                }
            }
            catch (Exception)
            { 
                // Ignore exceptions.
            }
        }
    }
}
