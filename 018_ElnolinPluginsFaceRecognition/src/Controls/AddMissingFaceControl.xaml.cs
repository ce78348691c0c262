/*
 * Lets the user place, move, resize and name a rectangle over a container element. The rectangle's
 * position and size live in LeftOffset, TopOffset, FaceWidth and FaceHeight. Mouse handlers on
 * faceArea and its named resize handles update these four values. Each change is then pushed to
 * faceArea's canvas position and, through UpdateControlLayout, to the grid rows and columns around
 * it. When the container is resized, the rectangle is rescaled in proportion. Confirming a name in
 * the autocomplete box stores it and queues the view model's AddMissingFaceCommand. NormalizedRect
 * reports the rectangle as fractions of the container size.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Elnolin.Plugins.FaceRecognition.ViewModels;
using Directions = EvdaZa.Controls.Directions;

namespace Elnolin.Plugins.FaceRecognition.Controls
{
  public partial class AddMissingFaceControl : UserControl
  {
    public static readonly DependencyProperty FaceWidthProperty = DependencyProperty.Register("FaceWidth", typeof(double), typeof(AddMissingFaceControl), new PropertyMetadata(0.0));

    public static readonly DependencyProperty FaceHeightProperty = DependencyProperty.Register("FaceHeight", typeof(double), typeof(AddMissingFaceControl), new PropertyMetadata(0.0));

    /// <summary>
    /// Binds two-way by default; real value changes are forwarded to the instance overload of
    /// IsEditingName_Changed.
    /// </summary>
    public static readonly DependencyProperty IsEditingNameProperty = DependencyProperty.Register("IsEditingName", typeof(bool), typeof(AddMissingFaceControl), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, IsEditingName_Changed));

    /// <summary>
    /// Snapshot taken at mouse press. Moves and resizes are computed from this snapshot plus the
    /// total mouse displacement, not step by step, so earlier clamping does not pile up during a
    /// drag.
    /// </summary>
    private Point mouseDownPosition;

    private Rect mouseDownFace;

    private bool isMouseCaptured;

    /// <summary>
    /// Remembers the last placement of the name area so the grid row is only switched when the
    /// in-view state actually flips.
    /// </summary>
    private bool isNameAreaOutOfVisible;

    /// <summary>
    /// Throws if the container is null, because every bound and scale factor is read from its
    /// actual size.
    /// </summary>
    public AddMissingFaceControl(FrameworkElement container)
    {
      if (container == null) throw new ArgumentNullException("container");
      Container = container;
      InitializeComponent();
    }

    public double FaceWidth
    {
      get { return (double) GetValue(FaceWidthProperty); }
      set { SetValue(FaceWidthProperty, value); }
    }

    public double FaceHeight
    {
      get { return (double) GetValue(FaceHeightProperty); }
      set { SetValue(FaceHeightProperty, value); }
    }

    public FrameworkElement Container { get; private set; }

    public Rect NormalizedRect
    {
      get
      {
        // Forces pending layout first so the container's ActualWidth and ActualHeight are current.
        // Example: container 800x600 with the face at (200,150) sized 100x60 gives (0.25, 0.25,
        // 0.125, 0.1).
        UpdateLayout();
        return new Rect(LeftOffset/Container.ActualWidth, TopOffset/Container.ActualHeight, FaceWidth/Container.ActualWidth,
                        FaceHeight/Container.ActualHeight);
      }
    }

    private Rect Bounds
    {
      get { return new Rect(0, 0, Container.ActualWidth, Container.ActualHeight); }
    }


    /// <summary>
    /// Plain properties rather than dependency properties, so setting them alone moves nothing; the
    /// handlers here apply them with Canvas.SetLeft/SetTop and UpdateControlLayout.
    /// </summary>
    public double LeftOffset { get; set; }

    public double TopOffset { get; set; }


    public bool IsEditingName
    {
      get { return (bool) GetValue(IsEditingNameProperty); }
      set { SetValue(IsEditingNameProperty, value); }
    }

    private static void IsEditingName_Changed(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      // Ignores notifications where the value did not actually change.
      if (!e.NewValue.Equals(e.OldValue))
        ((AddMissingFaceControl) sender).IsEditingName_Changed((bool) e.NewValue);
    }

    private void IsEditingName_Changed(bool newValue)
    {
      // Entering edit mode sets the box's text to an empty string; leaving edit mode sets it to
      // null.
      if (newValue)
        autoCompleteTextBox.Text = string.Empty;
      else
        autoCompleteTextBox.Text = null;
    }

    /// <summary>
    /// The default value is the placeholder resource string; ActualFaceName treats that string as
    /// "no name".
    /// </summary>
    public static readonly DependencyProperty FaceNameProperty = DependencyProperty.Register("FaceName", typeof(string), typeof(AddMissingFaceControl), new PropertyMetadata(Elnolin.Plugins.FaceRecognition.Resources.Strings.IDS_PLUGIN_FACES_ADD_NAME));

    public string FaceName
    {
      get { return (string)GetValue(FaceNameProperty); }
      set
      {
        // Through this setter, a blank or whitespace name is replaced by the placeholder, so
        // FaceName does not end up empty.
        if (string.IsNullOrWhiteSpace(value))
        {
          value = Elnolin.Plugins.FaceRecognition.Resources.Strings.IDS_PLUGIN_FACES_ADD_NAME;
        }
        SetValue(FaceNameProperty, value);
      }
    }

    public string ActualFaceName
    {
      get
      {
        // Maps the placeholder, or a blank value, back to null, so callers can tell that no real
        // name was chosen.
        if (string.IsNullOrWhiteSpace(FaceName) || FaceName.Equals(Elnolin.Plugins.FaceRecognition.Resources.Strings.IDS_PLUGIN_FACES_ADD_NAME))
        {
          return null;
        }
        return FaceName;
      }
    }


    private void self_Loaded(object sender, RoutedEventArgs e)
    {
      Container.SizeChanged += Container_SizeChanged;
      autoCompleteTextBox.TextConfirmed += AutoCompleteTextBox_TextConfirmed;
      // Queued on the dispatcher so the grid is sized after the current load work has finished.
      Dispatcher.BeginInvoke
        (
          new Action(() => UpdateControlLayout())
        );
    }

    private void self_Unloaded(object sender, RoutedEventArgs e)
    {
      // Detaches both handlers, so the container's event no longer holds a reference to this
      // control after unload.
      Container.SizeChanged -= Container_SizeChanged;
      autoCompleteTextBox.TextConfirmed -= AutoCompleteTextBox_TextConfirmed;
    }

    private void AutoCompleteTextBox_TextConfirmed(object sender, TextConfirmedEventArgs e)
    {
      if (e != null)
      {
        // Assigning through FaceName applies the placeholder rule when the confirmed text is
        // blank.
        FaceName = e.Text;
        IsEditingName = false;
        var viewModel = DataContext as FaceRecognitionNameFaceViewModel;
        if (viewModel != null)
        {
          // The command runs later on the dispatcher, after the name and edit-mode changes have
          // been processed.
          Dispatcher.BeginInvoke(new Action(() => viewModel.AddMissingFaceCommand.Execute(null)));
        }
      }
    }

    private void Container_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      if (e == null) return;
      if (e.WidthChanged)
      {
        // Scale factor is new width over old width; a previous width of 0 gives a factor of 1 and
        // avoids dividing by zero. Example: 400 to 600 gives 1.5, so LeftOffset goes from 100 to
        // 150 and FaceWidth from 80 to 120.
        double xDistance = e.PreviousSize.Width > 0 ? e.NewSize.Width/e.PreviousSize.Width : 1;
        LeftOffset *= xDistance;
        FaceWidth *= xDistance;
        Canvas.SetLeft(faceArea, LeftOffset);
        // During a drag, the press snapshot is scaled as well, so later mouse displacements are
        // measured in the new size.
        if (isMouseCaptured)
        {
          mouseDownPosition.X *= xDistance;
          mouseDownFace.X *= xDistance;
          mouseDownFace.Width *= xDistance;
        }
      }
      if (e.HeightChanged)
      {
        double yDistance = e.PreviousSize.Height > 0 ? e.NewSize.Height/e.PreviousSize.Height : 1;
        TopOffset *= yDistance;
        FaceHeight *= yDistance;
        Canvas.SetTop(faceArea, TopOffset);
        if (isMouseCaptured)
        {
          mouseDownPosition.Y *= yDistance;
          mouseDownFace.Y *= yDistance;
          mouseDownFace.Height *= yDistance;
        }
        // Queued, so the name area is checked after the new height has been laid out.
        Dispatcher.BeginInvoke(new Action(() => UpdateNameAreaPosition()));
      }
      UpdateControlLayout();
    }

    private void handle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      // Measured relative to the container, in the same coordinates as the offsets.
      mouseDownPosition = e.GetPosition(Container);
      mouseDownFace = new Rect(LeftOffset, TopOffset, FaceWidth, FaceHeight);
      // Captures the mouse so move and up events keep reaching this handle even when the pointer
      // leaves it.
      Mouse.Capture((IInputElement) sender);
      isMouseCaptured = true;
      e.Handled = true;
    }

    private void handle_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      // Releases only if this sender holds the capture taken in MouseLeftButtonDown.
      if (sender.Equals(Mouse.Captured))
      {
        isMouseCaptured = false;
        Mouse.Capture(null);
        e.Handled = true;
      }
    }

    private void handle_MouseMove(object sender, MouseEventArgs e)
    {
      if (sender.Equals(Mouse.Captured) && e.LeftButton == MouseButtonState.Pressed)
      {
        e.Handled = true;
        Point point = e.GetPosition(Container);
        Vector displacement = point - mouseDownPosition;

        if (sender.Equals(faceArea))
        {
          // Keeps the whole rectangle inside the container. Example: container 500 wide, face 100
          // wide starting at X 350, dragged +100: min(400, 450) gives 400.
          LeftOffset = Math.Max(0, Math.Min(Bounds.Width - mouseDownFace.Width, mouseDownFace.X + displacement.X));
          TopOffset = Math.Max(0, Math.Min(Bounds.Height - mouseDownFace.Height, mouseDownFace.Y + displacement.Y));

          Canvas.SetLeft(faceArea, LeftOffset);
          Canvas.SetTop(faceArea, TopOffset);
        } else
        {
          string name = ((FrameworkElement) sender).Name;
          // The handle's element name must match a Directions member, ignoring case; Enum.Parse
          // throws for any other name.
          Directions side = (Directions) Enum.Parse(typeof (Directions), name, true);
          // Dragging a north or west handle up or left should grow the rectangle, so that axis is
          // inverted.
          if ((side & Directions.SizeN) != 0)
          {
            displacement.Y = -displacement.Y;
          }
          if ((side & Directions.SizeW) != 0)
          {
            displacement.X = -displacement.X;
          }
          // Edge handles without a vertical or horizontal part ignore movement along that axis.
          if ((side & (Directions.SizeN | Directions.SizeS)) == 0)
          {
            displacement.Y = 0;
          }
          if ((side & (Directions.SizeE | Directions.SizeW)) == 0)
          {
            displacement.X = 0;
          }
          Rect newFace = mouseDownFace;

          // Width and height never go below 16 here.
          newFace.Width = Math.Max(16, newFace.Width + displacement.X);
          newFace.Height = Math.Max(16, newFace.Height + displacement.Y);

          // Growth measured after the 16 minimum is applied. North and west handles use it to
          // shift the origin so the opposite edge stays fixed. Example: Y 100, height 50, north
          // handle dragged up 20: height becomes 70 and Y becomes 80, so the bottom stays at 150.
          double displacementX = newFace.Width - mouseDownFace.Width;
          double displacementY = newFace.Height - mouseDownFace.Height;

          // East and south handles (SizeE, SizeS, SizeSE) have no case here and keep the original
          // origin.
          switch (side)
          {
              case Directions.SizeN:
              case Directions.SizeNE:
              {
                  newFace.Y -= displacementY;
              } break;
              case Directions.SizeW:
              case Directions.SizeSW:
              {
                  newFace.X -= displacementX;
              } break;
              case Directions.SizeNW:
              {
                  newFace.Y -= displacementY;
                  newFace.X -= displacementX;
              } break;
          }
          // A left or top overshoot is cut from the size so the far edge does not move; a right or
          // bottom overshoot just trims the size.
          if (newFace.X < Bounds.Left)
          {
            newFace.Width = newFace.Width - (Bounds.Left - newFace.X);
            newFace.X = Bounds.Left;
          }
          if (newFace.Y < Bounds.Top)
          {
            newFace.Height = newFace.Height - (Bounds.Top - newFace.Y);
            newFace.Y = Bounds.Top;
          }
          if (newFace.Right > Bounds.Right)
          {
            newFace.Width = Bounds.Right - newFace.X;
          }
          if (newFace.Bottom > Bounds.Bottom)
          {
            newFace.Height = Bounds.Bottom - newFace.Y;
          }

          LeftOffset = newFace.X;
          TopOffset = newFace.Y;

          Canvas.SetLeft(faceArea, LeftOffset);
          Canvas.SetTop(faceArea, TopOffset);

          FaceWidth = newFace.Width;
          FaceHeight = newFace.Height;
        }
        
        // Resizes the grid and rechecks where the name area fits after each drag step.
        UpdateControlLayout();
        UpdateNameAreaPosition();
      }
    }

    private void UpdateControlLayout()
    {
      // The grid's column and row lengths follow the rectangle, so the overlay content sized
      // around it lines up with the face.
      left.Width = new GridLength(LeftOffset);
      width.Width = new GridLength(FaceWidth);
      top.Height = new GridLength(TopOffset);
      height.Height = new GridLength(FaceHeight);
    }

    private void FaceNameTextBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      // Clicking the name box enters edit mode, which clears the text box through
      // IsEditingName_Changed.
      IsEditingName = true;
    }

    private void FaceNameTextBox_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      // Marks the double-click as handled so it stops routing further.
      e.Handled = true;
    }

    private void UpdateNameAreaPosition()
    {
      // Does nothing when the DataContext is not a FaceRecognitionNameFaceViewModel.
      var viewModel = DataContext as FaceRecognitionNameFaceViewModel;
      if (viewModel != null)
      {
        UpdateNameAreaPosition(viewModel.CurrentVisibleBottom);
      }
    }

    public void UpdateNameAreaPosition(double visibleAreaBottom)
    {
      // A negative visible bottom is ignored and leaves the current placement unchanged.
      if (visibleAreaBottom < 0)
      {
        return;
      }
      // The name area is out of view if it would end below the visible bottom. Example: top 300,
      // face height 100, name height 30 gives 430, which is past a bottom of 420.
      bool new_isNameAreaOutOfVisible = (Canvas.GetTop(faceArea) + faceArea.ActualHeight + FaceNameArea.ActualHeight) > visibleAreaBottom;
      if (isNameAreaOutOfVisible != new_isNameAreaOutOfVisible)
      {
        isNameAreaOutOfVisible = new_isNameAreaOutOfVisible;
        if (isNameAreaOutOfVisible)
        {
          // Out of view: the name area moves to row 1 and is aligned to the bottom; otherwise it
          // goes to row 2 and is aligned to the top.
          Grid.SetRow(FaceNameArea, 1);
          FaceNameArea.VerticalAlignment = VerticalAlignment.Bottom;
        } else
        {
          Grid.SetRow(FaceNameArea, 2);
          FaceNameArea.VerticalAlignment = VerticalAlignment.Top;
        }
      }
    }
  }
}
