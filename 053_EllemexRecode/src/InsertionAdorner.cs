using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace
  Ellemex.Recode.Helper.DragDrop
{
  /// <summary>
  /// This Adorner paints a visual insert marker at
  /// a specific side of an UIElement. It is typically
  /// used to show where an object will be dropped
  /// while doing Drag'n'Drop.
  /// </summary>
  public class InsertionAdorner : Adorner
  {
    /// <summary>
    /// Is the Adorner horizontal separator.
    /// </summary>
    private bool isSeparatorHorizontal;

    /// <summary>
    /// The layer in which to put the Adorner.
    /// </summary>
    private AdornerLayer adornerLayer;

    /// <summary>
    /// Pen used for drawing the insert marker.
    /// </summary>
    private static Pen grayPen;

    /// <summary>
    /// Triangle used for drawing the beginning and end of the insert
    /// marker.
    /// </summary>
    private static PathGeometry triangle;

    /// <summary>
    /// HalfTriangle used for drawing the beginning and end of the insert
    /// marker.
    /// </summary>
    private static PathGeometry halfTriangle;

    /// <summary>
    /// Should render separator in horizontal mode.
    /// </summary>
    protected bool IsSeparatorHorizontal
    {
      get { return this.isSeparatorHorizontal; }
    }

    public bool IsInFirstHalf { get; set; }

    /// <summary>
    /// Gets the pen used to draw the insertion marker.
    /// </summary>
    protected static Pen GrayPen
    {
      get { return InsertionAdorner.grayPen; }
    }

    #region Life time management

    /// <summary>
    /// Static constructor.
    /// </summary>
    static InsertionAdorner()
    {
      // The pen, the triangle and the half triangle are shared by every instance and frozen, so
      // they are immutable and can be used from any render pass without copying.
      InsertionAdorner.grayPen = new Pen(Brushes.Gray, 2);
      InsertionAdorner.triangle = new PathGeometry();
      InsertionAdorner.halfTriangle = new PathGeometry();

      // Freeze the pen and geometry for performance reasons.
      InsertionAdorner.grayPen.Freeze();

      // The triangle points right from its tip at (5,0) to (0,-5) and (0,5); the figure is
      // unclosed, but a filled geometry closes it implicitly, giving a 10 px tall arrowhead 5 px
      // deep.
      LineSegment firstLine =
        new LineSegment(new Point(0, -5), false);
      firstLine.Freeze();

      LineSegment secondLine =
        new LineSegment(new Point(0, 5), false);
      secondLine.Freeze();

      PathFigure figure = new PathFigure();
      figure.StartPoint = new Point(5, 0);
      figure.Segments.Add(firstLine);
      figure.Segments.Add(secondLine);
      figure.Freeze();

      InsertionAdorner.triangle.Figures.Add(figure);
      InsertionAdorner.triangle.Freeze();

      // The half triangle keeps only the lower half, (5,0) to (0,5) to (0,0), so it fills just one
      // side of the marker line.
      LineSegment lineForHalfTriangle =
        new LineSegment(new Point(0, 5), false);
      lineForHalfTriangle.Freeze();

      LineSegment secondLineForHalfTriangle =
        new LineSegment(new Point(0, 0), false);
      secondLineForHalfTriangle.Freeze();

      PathFigure figureForHalfTriangle = new PathFigure();
      figureForHalfTriangle.StartPoint = new Point(5, 0);
      figureForHalfTriangle.Segments.Add(lineForHalfTriangle);
      figureForHalfTriangle.Segments.Add(secondLineForHalfTriangle);
      figureForHalfTriangle.Freeze();

      InsertionAdorner.halfTriangle.Figures.Add(figureForHalfTriangle);
      InsertionAdorner.halfTriangle.Freeze();
    }

    /// <summary>
    /// Initializes a new instance of the InsertionAdorner class.
    /// </summary>
    /// <param name="isSeparatorHorizontal">Whether the marker is drawn
    /// horizontally.</param>
    /// <param name="isInFirstHalf">Whether the marker is drawn at the
    /// leading side of the element.</param>
    /// <param name="adornedElement">The element which will be
    /// adorned.</param>
    /// <param name="adornerLayer">The layer in which to put this
    /// instance.</param>
    protected InsertionAdorner(
      bool isSeparatorHorizontal,
      bool isInFirstHalf,
      UIElement adornedElement,
      AdornerLayer adornerLayer)
      : base(adornedElement)
    {
      this.isSeparatorHorizontal = isSeparatorHorizontal;
      this.IsInFirstHalf = isInFirstHalf;
      this.adornerLayer = adornerLayer;
      // The marker must not take hit tests, or it would catch the drag events meant for the
      // element under it while a drop is in progress.
      this.IsHitTestVisible = false;

      // The adorner adds itself to the layer on creation; callers must call Detach to take it off
      // again, or the marker stays on screen.
      this.adornerLayer.Add(this);
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Factory method for creating a new InsertionAdorner.
    /// </summary>
    /// <param name="isSeparatorHorizontal">Whether the marker is drawn
    /// horizontally.</param>
    /// <param name="isInFirstHalf">Whether the marker is drawn at the
    /// leading side of the element.</param>
    /// <param name="adornedElement">The element which will be
    /// adorned.</param>
    /// <param name="adornerLayer">The layer in which to put this
    /// InsertionAdorner.</param>
    /// <returns>The newly creted InsertionAdorner instance.</returns>
    public static InsertionAdorner Create(
      bool isSeparatorHorizontal,
      bool isInFirstHalf,
      UIElement adornedElement,
      AdornerLayer adornerLayer)
    {
      return new InsertionAdorner(
        isSeparatorHorizontal, isInFirstHalf, adornedElement, adornerLayer);
    }

    #endregion

    #region Protected & Internal methods

    /// <summary>
    /// Draws the insertion marker.
    /// </summary>
    /// <param name="drawingContext">The drawing context to use for 
    /// drawing.</param>
    protected override void
        OnRender(DrawingContext drawingContext)
    {
      if (drawingContext == null)
      {
        throw new ArgumentNullException("drawingContext");
      }

      Point startPoint;
      Point endPoint;

      // Points are in the adorned element's coordinates, extended by its margin so the marker
      // spans the gap between neighbouring items.
      this.CalculateStartAndEndPoint(out startPoint, out endPoint);

      drawingContext.DrawLine(
          InsertionAdorner.GrayPen,
          startPoint,
          endPoint);

      // Draw the triangles.
      if (this.isSeparatorHorizontal)
      {
        // Head
        InsertionAdorner.DrawTriangle(
            drawingContext,
            startPoint,
            0);

        // Tail
        InsertionAdorner.DrawTriangle(
            drawingContext,
            endPoint,
            180.0);
      }
      else
      {

        // Head
        InsertionAdorner.DrawTriangle(
            drawingContext,
            startPoint,
            90.0);

        // Tail
        InsertionAdorner.DrawTriangle(
            drawingContext,
            endPoint,
            -90.0);

      }
    }

    /// <summary>
    /// Draws a triangle at the specified point with the 
    /// specified orientation angle.
    /// </summary>
    /// <param name="drawingContext">The drawing context.</param>
    /// <param name="origin">The location of the triangle.</param>
    /// <param name="angle">The angle it the triangle.</param>
    protected static void DrawTriangle(
        DrawingContext drawingContext,
        Point origin,
        double angle)
    {
      if (drawingContext == null)
      {
        throw new ArgumentNullException("drawingContext");
      }

      // The translate is pushed first and the rotate second, so the triangle is rotated about its
      // own origin and then moved to the point; swapping them would rotate the position as well.
      drawingContext.PushTransform(
          new TranslateTransform(origin.X, origin.Y));

      drawingContext.PushTransform(
          new RotateTransform(angle));

      drawingContext.DrawGeometry(
          InsertionAdorner.GrayPen.Brush,
          null,
          InsertionAdorner.triangle);

      // Each Push needs one matching Pop, or later drawing in this context would inherit the
      // transforms.
      drawingContext.Pop();
      drawingContext.Pop();
    }

    /// <summary>
    /// Draws a half triangle at the specified point with the 
    /// specified orientation angle.
    /// </summary>
    /// <param name="drawingContext">The drawing context.</param>
    /// <param name="origin">The location of the half triangle.</param>
    /// <param name="angle">The angle it the half triangle.</param>
    protected static void DrawHalfTriangle(
        DrawingContext drawingContext,
        Point origin,
        double angle)
    {
      if (drawingContext == null)
      {
        throw new ArgumentNullException("drawingContext");
      }

      drawingContext.PushTransform(
          new TranslateTransform(origin.X, origin.Y));

      drawingContext.PushTransform(
          new RotateTransform(angle));

      drawingContext.DrawGeometry(
          InsertionAdorner.GrayPen.Brush,
          null,
          InsertionAdorner.halfTriangle);

      drawingContext.Pop();
      drawingContext.Pop();
    }

    /// <summary>
    /// Calculates the Rectangle.
    /// </summary>
    /// <returns></returns>
    protected Rect CalculateRect()
    {
      double width;
      double height;

      width = this.AdornedElement.RenderSize.Width;

      height = this.AdornedElement.RenderSize.Height;

      return new Rect(0, 0, width, height);
    }

    /// <summary>
    /// Calculates the start and end points of the insertion
    /// marker.
    /// </summary>
    /// <param name="startPoint">Start point of the insertion marker.</param>
    /// <param name="endPoint">End point of the insertion marker.</param>
    private void CalculateStartAndEndPoint(
        out Point startPoint,
        out Point endPoint)
    {
      startPoint = new Point();
      endPoint = new Point();

      double width;
      double height;
      FrameworkElement fe;
      Thickness margin;

      width = this.AdornedElement.RenderSize.Width;

      height = this.AdornedElement.RenderSize.Height;

      fe = this.AdornedElement as FrameworkElement;
      // Elements that are not FrameworkElements have no margin, so zero is used.
      margin = fe != null ? fe.Margin : new Thickness(0);

      if (isSeparatorHorizontal)
      {
        // Example: width 100 with margins 4 on each side gives a horizontal line from x = -4 to x
        // = 104, at y = -4 for the first half or height + 4 for the second.
        startPoint.X = 0 - margin.Left;
        endPoint.X = width + margin.Right;

        if (this.IsInFirstHalf)
        {
          startPoint.Y = 0 - margin.Top;
          endPoint.Y = 0 - margin.Top;
        }
        else
        {
          startPoint.Y = height + margin.Bottom;
          endPoint.Y = height + margin.Bottom;
        }
      }
      else
      {
        startPoint.Y = 0 - margin.Top;
        endPoint.Y = height + margin.Bottom;

        // In the first half a vertical marker keeps x = 0, the default of the new Point, which
        // places it at the left edge without the margin.
        if (!this.IsInFirstHalf)
        {
          startPoint.X = width + margin.Right;
          endPoint.X = width + margin.Right;
        }
      }
    }

    /// <summary>
    /// Detaches the InsertionAdorner instance from the
    /// AdornerLayer.
    /// </summary>
    public void Detach()
    {
      this.adornerLayer.Remove(this);
    }

    #endregion
  }
}
