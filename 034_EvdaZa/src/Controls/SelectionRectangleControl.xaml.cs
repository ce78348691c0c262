namespace EvdaZa.Controls {
  using EvdaZa.Diagnostics;
  using EvdaZa.Extensions;
  using System;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Input;

  public partial class SelectionRectangleControl {
    /// <summary>
    /// Selection as fractions of the layout root's size, so it survives resizes; Rect.Empty means
    /// there is no selection yet.
    /// </summary>
    public static readonly DependencyProperty NormalizedSelectionProperty = DependencyProperty.Register("NormalizedSelection", typeof(Rect), typeof(SelectionRectangleControl), new PropertyMetadata(Rect.Empty));
    public static readonly DependencyProperty LeftImageOffsetProperty = DependencyProperty.Register("LeftImageOffset", typeof(double), typeof(SelectionRectangleControl), new PropertyMetadata((double)0));
    public static readonly DependencyProperty TopImageOffsetProperty = DependencyProperty.Register("TopImageOffset", typeof(double), typeof(SelectionRectangleControl), new PropertyMetadata((double)0));
    public static readonly DependencyProperty TargetContainerProperty = DependencyProperty.Register("TargetContainer", typeof(FrameworkElement), typeof(SelectionRectangleControl), new UIPropertyMetadata(null));

    /// <summary>
    /// Mouse position and selection captured at button down; every drag step is computed from
    /// these, not from the previous step.
    /// </summary>
    private Point mouseDownPosition;
    private Rect mouseDownSelection;
    /// <summary>
    /// Zero means a free aspect ratio; any other value is width divided by height.
    /// </summary>
    private double aspectRatio;
    private bool controlKeyPressed;

    public double AspectRatio {
      get {
        return this.aspectRatio;
      }
      set {
        this.aspectRatio = value;
        // First keeps the height and fits the width around the same center; if that leaves the
        // layout bounds, keeps the width and fits the height instead.
        if (this.aspectRatio != 0.0) {
          Rect newSelection = this.ZoomAdjustedBounds;
          Point center = newSelection.CenterPoint();
          newSelection.Width = newSelection.Height * this.aspectRatio;
          newSelection.Offset(center - newSelection.CenterPoint());
          if (!this.IsValidSelection(newSelection)) {
            newSelection = this.ZoomAdjustedBounds;
            newSelection.Height = newSelection.Width / this.aspectRatio;
            newSelection.Offset(center - newSelection.CenterPoint());
          }
          this.Selection = newSelection;
        }
      }
    }

    /// <summary>
    /// Rotates the selected rectangle by 90 degrees if possible.
    /// </summary>
    public void RotateSelectedRectangle() {
      Rect newSelection = this.Selection;

      // invert the current aspect ratio
      double invertedAspectRatio = 0.0;
      // Setting AspectRatio here already refits the selection to the inverted ratio before the
      // swapped rectangle below is built.
      if (this.AspectRatio != 0.0) {
        invertedAspectRatio = this.AspectRatio = 1 / this.AspectRatio;
      }

      // With a free aspect ratio nothing is rotated.
      if (invertedAspectRatio != 0.0) {
        // not free rotation active
        Rect bounds = this.Bounds;
        Point center = newSelection.CenterPoint();
        // Width and height are swapped; the position is filled in by the offsets below.
        Rect rotatedSelection = new Rect() { Width = newSelection.Height, Height = newSelection.Width };

        bool stillToLarge = false;
        // Too wide after swapping: clamp to the bounds width, derive the height from the ratio and
        // center only vertically.
        if (rotatedSelection.Width > bounds.Width) {
          rotatedSelection.Width = bounds.Width;
          rotatedSelection.Height = rotatedSelection.Width / invertedAspectRatio;
          rotatedSelection.Offset(0.0, center.Y - rotatedSelection.Height / 2.0);
          stillToLarge = true;
        }
        if (rotatedSelection.Height > bounds.Height) {
          rotatedSelection.Height = bounds.Height;
          rotatedSelection.Width = rotatedSelection.Height * invertedAspectRatio;
          rotatedSelection.Offset(center.X - rotatedSelection.Width / 2.0, 0.0);
          stillToLarge = true;
        }
        // If nothing was clamped, center the swapped rectangle on the old center.
        if (!stillToLarge) {
          rotatedSelection.Offset(center - rotatedSelection.CenterPoint());
        }

        // move back into bounds, if needed
        double delta;
        // Each side is pushed back in turn; a rectangle larger than the bounds ends aligned to the
        // right and bottom.
        delta = bounds.Left - rotatedSelection.Left;
        if (delta > 0.0) {
          rotatedSelection.Offset(delta, 0.0);
        }
        delta = bounds.Right - rotatedSelection.Right;
        if (delta < 0.0) {
          rotatedSelection.Offset(delta, 0.0);
        }
        delta = bounds.Top - rotatedSelection.Top;
        if (delta > 0.0) {
          rotatedSelection.Offset(0.0, delta);
        }
        delta = bounds.Bottom - rotatedSelection.Bottom;
        if (delta < 0.0) {
          rotatedSelection.Offset(0.0, delta);
        }

        // use the new selection
        this.Selection = rotatedSelection;
      }
    }

    public Rect NormalizedSelection {
      get {
        return (Rect)GetValue(NormalizedSelectionProperty);
      }
      set {
        SetValue(NormalizedSelectionProperty, value);
      }
    }

    public double LeftImageOffset {
      get {
        return (double)GetValue(LeftImageOffsetProperty);
      }
      set {
        SetValue(LeftImageOffsetProperty, value);
      }
    }

    public double TopImageOffset {
      get {
        return (double)GetValue(TopImageOffsetProperty);
      }
      set {
        SetValue(TopImageOffsetProperty, value);
      }
    }

    public FrameworkElement TargetContainer {
      get {
        return (FrameworkElement)GetValue(TargetContainerProperty);
      }
      set {
        SetValue(TargetContainerProperty, value);
      }
    }

    private Rect Bounds {
      get {
        return new Rect(0.0, 0.0, this.layoutRoot.ActualWidth, this.layoutRoot.ActualHeight);
      }
    }
    /// <summary>
    /// The area the image really covers: when the target container is smaller than the layout root
    /// on an axis, that axis uses the container's size shifted by the negative image offset.
    /// </summary>
    private Rect ZoomAdjustedBounds {
      get {
        if (TargetContainer != null) {
          Rect offsetBounds = new Rect();
          if (TargetContainer.ActualWidth < this.layoutRoot.ActualWidth) {
            offsetBounds.X = -LeftImageOffset;
            offsetBounds.Width = TargetContainer.ActualWidth;
          } else {
            offsetBounds.X = 0.0;
            offsetBounds.Width = this.layoutRoot.ActualWidth;
          }
          if (TargetContainer.ActualHeight < this.layoutRoot.ActualHeight) {
            offsetBounds.Y = -TopImageOffset;
            offsetBounds.Height = TargetContainer.ActualHeight;
          } else {
            offsetBounds.Y = 0.0;
            offsetBounds.Height = this.layoutRoot.ActualHeight;
          }
          return offsetBounds;
        } else {
          return this.Bounds;
        }
      }
    }
    private Rect Selection {
      get {
        // make sure, all relevant elements are updated before requesting their actual size!
        UpdateLayout();
        // The selection is read back from the first column and row sizes of the layout grid.
        return new Rect(left.ActualWidth, top.ActualHeight, width.ActualWidth, height.ActualHeight);
      }
      set {
        // ensure that the selected rectangle is inside the layouts area
        value.Intersect(Bounds);

        // do not apply an empty selection
        if (!value.HasEmptyArea()) {
          // set the strips to display the selected rectangle
          left.Width = new GridLength(value.Left);
          // An empty intersection is ignored, so the last visible selection remains.
          top.Height = new GridLength(value.Top);
          width.Width = new GridLength(value.Width);
          height.Height = new GridLength(value.Height);

          // make sure, the normalized selection is adopted to the changes
          CalculateNormalizedSelection();
        }
      }
    }

    /// <summary>
    /// Default selection divisors: with 4 and 2, left is a quarter of the width and the width is
    /// half of it.
    /// </summary>
    private double leftFactor = 4.0;
    private double widthFactor = 2.0;
    private double topFactor = 4.0;
    private double heightFactor = 2.0;

    public SelectionRectangleControl() {
      this.InitializeComponent();
      this.layoutRoot.SizeChanged += new SizeChangedEventHandler(this.layoutRoot_SizeChanged);
    }

    /// <summary>
    /// Rebuilds the columns and rows from the normalized selection so the selection scales with the
    /// control.
    /// </summary>
    private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e) {
      // it's not whether the layoutRoots nor the userControls size that matters but 
      // the size of the rectangle inside the layoutRoot (strips / grids columns and rows dimensions) 

      // only update the selection if we have to
      if (!NormalizedSelection.HasEmptyArea()) {
        // update selection 
        this.left.Width = new GridLength(e.NewSize.Width * NormalizedSelection.Left);
        this.width.Width = new GridLength(e.NewSize.Width * NormalizedSelection.Width);
        this.top.Height = new GridLength(e.NewSize.Height * NormalizedSelection.Top);
        this.height.Height = new GridLength(e.NewSize.Height * NormalizedSelection.Height);
      }
    }

    private void layoutRoot_SizeChanged(object sender, SizeChangedEventArgs e) {
      // update the selection to reflect the size changes, but do not apply empty normalized selection
      if (NormalizedSelection.HasEmptyArea()) {
        // With no normalized selection yet, the first real size produces the default selection.
        this.Reset();
      } else {
        this.left.Width = new GridLength(this.layoutRoot.ActualWidth * NormalizedSelection.Left);
        this.width.Width = new GridLength(this.layoutRoot.ActualWidth * NormalizedSelection.Width);
        this.top.Height = new GridLength(this.layoutRoot.ActualHeight * NormalizedSelection.Top);
        this.height.Height = new GridLength(this.layoutRoot.ActualHeight * NormalizedSelection.Height);
      }
    }

    private void handle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
      this.mouseDownPosition = e.GetPosition(this.layoutRoot);
      this.mouseDownSelection = this.Selection;
      // Control is sampled only at button down, so pressing it mid-drag does not switch to
      // resizing around the center.
      this.controlKeyPressed = ((Keyboard.Modifiers & ModifierKeys.Control) != 0);
      // Capturing the handle keeps moves arriving even when the pointer leaves the small ellipse.
      Mouse.Capture((IInputElement)sender);
      e.Handled = true;
    }

    private void handle_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
      if (sender.Equals(Mouse.Captured)) {
        Mouse.Capture(null);
        e.Handled = true;
      }
    }

    private void handle_MouseMove(object sender, MouseEventArgs e) {
      if (sender.Equals(Mouse.Captured) && (e.LeftButton == MouseButtonState.Pressed)) {
        e.Handled = true;
        // get the position and the current selection's rectangle to edit it
        Point position = e.GetPosition(this.layoutRoot);
        Vector delta = position - this.mouseDownPosition;
        Rect newSelection = this.mouseDownSelection;
        Rect lastSelection = this.mouseDownSelection;

        if (sender.Equals(this.selection)) {
          // move by offset from mouse down position
          // limit, so that it is not placed outside the visible / useful area!
          newSelection.X = Math.Max(0.0, Math.Min(this.Bounds.Width - lastSelection.Width, lastSelection.X + delta.X));
          // Moving clamps the origin so the whole selection stays inside the bounds without
          // changing its size.
          newSelection.Y = Math.Max(0.0, Math.Min(this.Bounds.Height - lastSelection.Height, lastSelection.Y + delta.Y));
          this.Selection = newSelection;
        } else {
          // extend the selection one or two directions
          // creating a Directions enum from the sender's name property!
          string directionName = ((FrameworkElement)sender).Name;
          // The handle's element name must match a Directions member, such as "sizeNW", or parsing
          // throws.
          Directions directions = (Directions)Enum.Parse(typeof(Directions), directionName, true);

          // first create the anchor point, that is not moved (it depends on the directions for extension)
          double aspectRatio = this.AspectRatio;

          // check if this is ok for the direction, otherwise flip it to match above and left offset
          // or do not move it and align it to the correct ratio
          if (directions.Affects(Directions.SizeN)) {
            // North and west handles grow the selection when dragged up or left, so their delta is
            // flipped to mean growth.
            delta.Y = -delta.Y;
          }
          if (directions.Affects(Directions.SizeW)) {
            delta.X = -delta.X;
          }

          // however, we do not want the user to directly modify the vertical or horizontal offset.
          // they will be adopted to match the aspect ratio afterwards - so we must not include
          // them in our calculation!
          if (!directions.Affects(Directions.SizeN | Directions.SizeS)) {
            // An edge handle cannot change the other axis directly; the aspect ratio recomputes it
            // below.
            delta.Y = 0.0;
          }
          if (!directions.Affects(Directions.SizeE | Directions.SizeW)) {
            delta.X = 0.0;
          }
          if (this.controlKeyPressed) {
            // users pressed control key - move both directions about the same amount and push as center
            delta.X *= 2;
            // Resizing about the center needs twice the pointer movement, since both opposite
            // sides move.
            delta.Y *= 2;
            directions = Directions.SizeAll;
          }

          // if the aspect ratio is not free but the aspect ratio of the current selection
          if ((aspectRatio == 0.0) && ((Keyboard.Modifiers & ModifierKeys.Shift) != 0)) {
            // Shift with a free ratio holds the ratio the selection had at button down.
            aspectRatio = lastSelection.Width / lastSelection.Height;
          }
          Point anchor = lastSelection.GetAnchorPoint(directions);

          // do the aspect ratio magic here
          if (aspectRatio != 0.0) {
            // For edge handles the other axis follows the ratio; for corners the axis whose
            // pointer offset from the anchor implies the larger size wins.
            if (delta.X == 0.0) {
              delta = new Vector(delta.Y * aspectRatio, delta.Y);
            } else if (delta.Y == 0.0) {
              delta = new Vector(delta.X, delta.X / aspectRatio);
            } else {
              Vector offset = position - anchor;
              Vector aspect1 = new Vector(offset.X, offset.X / aspectRatio);
              Vector aspect2 = new Vector(offset.Y * aspectRatio, offset.Y);
              if (aspect1.LengthSquared > aspect2.LengthSquared) {
                delta = new Vector(delta.X, delta.X / aspectRatio);
              } else {
                delta = new Vector(delta.Y * aspectRatio, delta.Y);
              }
            }

            // will not work for negative size, do not update the selection anyway!
            if (((lastSelection.Height + delta.Y) < 0.0) || ((lastSelection.Width + delta.X) < 0.0)) {
              // With a fixed ratio, a drag that would flip the selection is ignored instead of
              // clamped.
              return;
            }
          }

          // now that we have the new offsets, update the selection
          if (aspectRatio != 0.0) {
            newSelection.Height = newSelection.Height + delta.Y;
            newSelection.Width = newSelection.Width + delta.X;
            // Minimum size is 16 on the shorter side: ratio 2 gives 32 by 16, ratio 0.5 gives 16
            // by 32.
            if ((newSelection.Height < 16.0) || (newSelection.Width < 16.0)) {
              if (aspectRatio < 1.0) {
                newSelection.Height = 16.0 / aspectRatio;
                newSelection.Width = 16.0;
              } else {
                newSelection.Width = 16.0 * aspectRatio;
                newSelection.Height = 16.0;
              }
            }
          } else {
            // A free ratio clamps each side to 16 on its own.
            newSelection.Height = Math.Max(16.0, newSelection.Height + delta.Y);
            newSelection.Width = Math.Max(16.0, newSelection.Width + delta.X);
          }

          // adopt the locations after dimension changes (location changes must not affect dimensions...)
          newSelection.Offset(anchor - newSelection.GetAnchorPoint(directions));

          // set the new position only if allowed
          if ((aspectRatio == 0.0) || this.IsValidSelection(newSelection)) {
            // set the new position
            this.Selection = newSelection;
          }
        }
      }
    }

    /// <summary>
    /// Sets the new default selection values.
    /// </summary>
    /// <param name="newLeftFactor">Left position factor between 0.0 and 1.0 or a negative value to ignore the change </param>
    /// <param name="newWidthFactor">Width factor between 0.0 and 1.0 or a negative value to ignore the change </param>
    /// <param name="newTopFactor">Top position factor between 0.0 and 1.0 or a negative value to ignore the change </param>
    /// <param name="newHeightFactor">Height factor between 0.0 and 1.0 or a negative value to ignore the change </param>
    public void SetDefaultSelection(double newLeftFactor, double newWidthFactor, double newTopFactor, double newHeightFactor) {
      // update default values
      if (newLeftFactor > 0.0) {
        // Zero counts as "ignore" as well as negative, which also avoids a division by zero in
        // Reset.
        this.leftFactor = newLeftFactor;
      }
      if (newWidthFactor > 0.0) {
        this.widthFactor = newWidthFactor;
      }
      if (newTopFactor > 0.0) {
        this.topFactor = newTopFactor;
      }
      if (newHeightFactor > 0.0) {
        this.heightFactor = newHeightFactor;
      }

      // set the new default dimension
      Reset();
    }

    /// <summary>
    /// Before layout the sizes are zero, so the normalized selection is cleared and rebuilt on the
    /// first size change.
    /// </summary>
    public void Reset() {
      if ((this.layoutRoot.ActualWidth != 0.0) && (this.layoutRoot.ActualHeight != 0.0)) {
        // reset to default values dependening on the grids location and size
        Rect refBounds = this.ZoomAdjustedBounds;
        // The left and top offsets add the image offset only when it is positive.
        this.left.Width = new GridLength((refBounds.Width / this.leftFactor) + Math.Max(refBounds.Left, 0.0));
        this.width.Width = new GridLength(refBounds.Width / this.widthFactor);
        this.top.Height = new GridLength((refBounds.Height / this.topFactor) + Math.Max(refBounds.Top, 0.0));
        this.height.Height = new GridLength(refBounds.Height / this.heightFactor);

        // adopt the normalized selection to reflect the changes
        CalculateNormalizedSelection();
      } else {
        // invalid normalized selection
        NormalizedSelection = Rect.Empty;
      }
    }

    public void SetOriginalRatio() {
      // Zero height gives an infinite or NaN ratio.
      this.AspectRatio = this.layoutRoot.ActualWidth / this.layoutRoot.ActualHeight;
    }

    private void CalculateNormalizedSelection() {
      // Layout has to run first so the ActualWidth and ActualHeight values reflect the new grid
      // lengths.
      UpdateLayout();
      NormalizedSelection = new Rect(                    // makes sure, nothing changes if grid size changes
          this.left.ActualWidth / this.layoutRoot.ActualWidth,
          this.top.ActualHeight / this.layoutRoot.ActualHeight,
          this.width.ActualWidth / this.layoutRoot.ActualWidth,
          this.height.ActualHeight / this.layoutRoot.ActualHeight);
    }

    private bool IsValidSelection(Rect rectangle) {
      Rect bounds = this.Bounds;
      return (rectangle.Left >= bounds.Left && rectangle.Top >= bounds.Top && rectangle.Right <= bounds.Right && rectangle.Bottom <= bounds.Bottom);
    }
  }

  internal static class LocalExtensions {
    public static bool Affects(this Directions self, Directions value) {
      return (self & value) != 0;
    }

    public static Point BottomCenter(this Rect self) {
      return new Point(self.Left + self.Width / 2.0, self.Bottom);
    }

    public static Point TopCenter(this Rect self) {
      return new Point(self.Left + self.Width / 2.0, self.Top);
    }

    public static Point LeftCenter(this Rect self) {
      return new Point(self.Left, self.Top + self.Height / 2.0);
    }

    public static Point RightCenter(this Rect self) {
      return new Point(self.Right, self.Top + self.Height / 2.0);
    }

    public static Point CenterPoint(this Rect self) {
      return new Point(self.Left + self.Width / 2.0, self.Top + self.Height / 2.0);
    }

    /// <summary>
    /// Returns the point held fixed while dragging a handle: the opposite edge center or corner, or
    /// the center for SizeAll.
    /// </summary>
    public static Point GetAnchorPoint(this Rect self, Directions directions) {
      switch (directions) {
        case Directions.SizeN:
          return self.BottomCenter();
        case Directions.SizeE:
          return self.LeftCenter();
        case Directions.SizeS:
          return self.TopCenter();
        case Directions.SizeW:
          return self.RightCenter();
        case Directions.SizeNW:
          return self.BottomRight;
        case Directions.SizeNE:
          return self.BottomLeft;
        case Directions.SizeSW:
          return self.TopRight;
        case Directions.SizeSE:
          return self.TopLeft;
        case Directions.SizeAll:
          return self.CenterPoint();
        // Combined flags other than SizeAll throw here.
        default:
          throw new ArgumentException("Not supported enum value", "directions");
      }
    }
  }
}
