/*
 * This window lets the user set the video crop by dragging corner or edge handles, or by dragging
 * the whole frame. Each mouse move builds a new margin for CropFrame in root-grid pixels.
 * ApplyCrop scales that margin to source-resolution pixels, lets VideoCropVM.ApplyAspectRatio
 * adjust it, and stores the result in Crop. Button-down records _startPoint and captures the
 * mouse, and button-up releases the capture. Frame moves therefore depend on a preceding
 * button-down.
 */
namespace Ellemex.Recode.Controls
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Shapes;

	using Ellemex.Recode.CommonContracts;
	using Ellemex.Recode.Helper;
	using Ellemex.Recode.ViewModels;

	/// <summary>
	/// CropVideoOverlayControl.xaml ist ein Overlay, in dem der Benutzer den Bildausschnitt des Videos festlegen kann.
	/// </summary>
	public partial class CropVideoOverlayControl : Window
	{
        static CropVideoOverlayControl()
        {
            DesignerSupport.Initialize();
        }

        /// <summary>
        /// The data context must be a MasterPlaybackVM with CropSettings for ApplyCrop to have any
        /// effect.
        /// </summary>
        public CropVideoOverlayControl(object dataContext)
        {

            InitializeComponent();

            this.DataContext = dataContext;
        }

        /// <summary>
        /// This is the last pointer position relative to root. The frame drag applies only the
        /// delta since this point and then advances it.
        /// </summary>
        private Point _startPoint;

        /// <summary>
        /// The handle's alignment selects the edges it moves. A handle aligned Top and Left moves
        /// both, while a centre alignment on one axis leaves that axis alone.
        /// </summary>
        private void Ellipse_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Point currentPoint = e.GetPosition(this.root);

                Thickness newMargin = this.CropFrame.Margin;

                Ellipse ell = sender as Ellipse;
                
                HorizontalEdge horizontalEdge = HorizontalEdge.None;
                VerticalEdge verticalEdge = VerticalEdge.None;
                
                if (ell.VerticalAlignment == VerticalAlignment.Top)
                {
                    verticalEdge = VerticalEdge.Top;
                    newMargin.Top = currentPoint.Y;
                }
                else if (ell.VerticalAlignment == VerticalAlignment.Bottom)
                {
                    verticalEdge = VerticalEdge.Bottom;
                    // Bottom and right margins are measured from the far side. For example, a root
                    // height of 400 with the pointer at 350 gives a bottom margin of 50.
                    newMargin.Bottom = this.root.ActualHeight - currentPoint.Y;
                }

                if (ell.HorizontalAlignment == HorizontalAlignment.Left)
                {
                    horizontalEdge = HorizontalEdge.Left;
                    newMargin.Left = currentPoint.X;
                }
                else if (ell.HorizontalAlignment == HorizontalAlignment.Right)
                {
                    horizontalEdge = HorizontalEdge.Right;
                    newMargin.Right = this.root.ActualWidth - currentPoint.X;
                }

                // The dragged edges and resizeRect true let the aspect-ratio step resize from the
                // side being pulled.
                this.ApplyCrop(newMargin, horizontalEdge, verticalEdge, true);
            }
        }

        private void ApplyCrop(Thickness margin, HorizontalEdge horEdge, VerticalEdge vertEdge, bool resizeRect)
        {
            MasterPlaybackVM model = this.DataContext as MasterPlaybackVM;

            // safety checks
            if (model == null || model.CropSettings == null || root.ActualHeight == 0 || root.ActualWidth == 0)
                return;

            VideoCropVM cropVM = model.CropSettings;

            // Grid size to Source Size
            double sourceToGridVert = cropVM.SourceResolution.Vertical / root.ActualHeight;
            double sourceToGridHor = cropVM.SourceResolution.Horizontal / root.ActualWidth;

            // Calculate new Rectangle
            CropRectD newCropRect = new CropRectD();
            newCropRect.Left = margin.Left * sourceToGridHor;
            newCropRect.Top = margin.Top * sourceToGridVert;
            newCropRect.Right = margin.Right * sourceToGridHor;
            newCropRect.Bottom = margin.Bottom * sourceToGridVert;

            // adjust rectangle dimensions
            cropVM.ApplyAspectRatio(ref newCropRect, horEdge, vertEdge, resizeRect);

            cropVM.Crop = newCropRect;
        }

        private void Element_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Capturing keeps MouseMove arriving while the pointer leaves the small element during
            // a drag.
            this._startPoint = e.GetPosition(this.root);

            (sender as FrameworkElement).CaptureMouse();
        }

        private void Element_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            (sender as FrameworkElement).ReleaseMouseCapture();
        }

        private void CropFrame_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {

                Point currentPoint = e.GetPosition(this.root);

                Thickness newMargin = this.CropFrame.Margin;

                // Opposite edges change by the same delta, so the frame moves without changing
                // size. For example, dragging down 10 adds 10 to Top and removes 10 from Bottom.
                newMargin.Top += currentPoint.Y - this._startPoint.Y;
                newMargin.Bottom -= currentPoint.Y - this._startPoint.Y;

                newMargin.Left += currentPoint.X - this._startPoint.X;
                newMargin.Right -= currentPoint.X - this._startPoint.X;

                this._startPoint = currentPoint;

                // With no edge and resizeRect false, the crop is moved rather than resized.
                this.ApplyCrop(newMargin, HorizontalEdge.None, VerticalEdge.None, false);
            }
        }
	}
}
