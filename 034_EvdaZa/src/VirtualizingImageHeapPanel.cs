using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace EvdaZa
{
    /// <summary>
    /// ImageHeap like ItemPanel with virtualization
    /// </summary>
    public class VirtualizingImageHeapPanel : VirtualizingPanelBase
    {
        /// <summary>
        /// ImageHeap like ItemPanel with virtualization
        /// </summary>
        public VirtualizingImageHeapPanel()
        {
            // Defaults give five stacked items, each offset by 30 percent of the panel size over
            // the whole stack.
            MaxVisibleChildren = 5;
            StackOffset = new Size(30, 30);
            HorizontalContentAlignment = HorizontalAlignment.Center;
        }

        /// <summary>
        /// Anzahl der max sichtbaren Stack Inhalten
        /// </summary>
        public int MaxVisibleChildren { get; set; }

        /// <summary>
        /// Gets or sets the StackOffset property.
        /// </summary>
        public Size StackOffset { get; set; }

        /// <summary>
        /// Gets or sets the HorizontalContentAlignment property.
        /// </summary>
        public HorizontalAlignment HorizontalContentAlignment { get; set; }

        /// <summary>
        /// Returns the height and the width 
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            // An unbounded size would give infinite item sizes, so a fixed 200 by 200 is used
            // instead.
            if (double.IsInfinity(availableSize.Width) || double.IsInfinity(availableSize.Height))
            {
                availableSize.Width = 200;
                availableSize.Height = 200;
            }

            var itemsOwner = ItemsControl.GetItemsOwner(this);

            // Calculate how many items would fit in memory and create only this number
            var itemsCountInMemory = Math.Min(itemsOwner.Items.Count - 1, MaxVisibleChildren - 1);
            // item count determines amount of UI items for panel. Note that height of items will be their DESIRED height
            GenerateVisuals(0, itemsCountInMemory);
            CleanUpItems(0, itemsCountInMemory);

            if (this.Children.Count > 0)
            {
                var itemSize = CalculateChildSize(availableSize);

                // Set the ZIndex, so it is drwan like a heap
                var zIndex = this.Children.Count;
                // The earlier children get a higher z-index, so item 0 is drawn on top of the
                // pile.
                foreach (UIElement child in this.Children)
                {
                    child.SetValue(ZIndexProperty, zIndex);
                    zIndex--;
                }

                // Calculate Size per item
                foreach (UIElement child in this.Children)
                {
                 child.Measure(itemSize);   
                }
            }

            return availableSize;
        }

        /// <summary>
        /// Returns the ArrangeSize 
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            if (this.Children.Count == 0)
            {
                return new Size(0, 0);
            }

            var childOffsetSize = CalculateChildOffset(finalSize);
            var childSize = CalculateChildSize(finalSize);

            // In the loop below, each later item moves right by one offset and up toward the top.
            // Item 0 sits at the bottom left of the stack.
            var offsetWidth = CalculateHorizontalOffset(childOffsetSize.Width, childSize.Width);

            for (int i = 0; i < this.Children.Count; i++)
            {
                var position = new Point();
                position.X += (i * childOffsetSize.Width) + offsetWidth;
                // start for bottom
                position.Y += (CalculationChildCount() - 1 - i) * childOffsetSize.Height;
                this.Children[i].Arrange(new Rect(position, childSize));
            }
            return finalSize;
        }

        /// <summary>
        /// Centers a short stack by half the width of the missing steps. It then shifts left by the
        /// smallest overhang, fully for Left alignment and by half otherwise, to keep the items
        /// within the panel.
        /// </summary>
        private double CalculateHorizontalOffset(double offsetWidth, double itemWidth)
        {
            double rtnValue = 0;

            // if Center and less item than max show calculate Offset
            if (HorizontalContentAlignment == HorizontalAlignment.Center && this.Children.Count < MaxVisibleChildren)
            {
                var missingItems = MaxVisibleChildren - this.Children.Count;
                rtnValue = (missingItems * offsetWidth) / 2;
            }

            // subtract the offset from item width to prevent item overlay outside of the panel
            if (HorizontalContentAlignment != HorizontalAlignment.Right)
            {
                // some item can have different width than other check if we need to subtract for correct match
                double match = itemWidth;
                var i = 0;
                foreach (UIElement child in this.Children)
                {
                    var posMatch = (itemWidth - child.DesiredSize.Width) + (offsetWidth * i);

                    if (match > posMatch)
                    {
                        match = posMatch;
                    }
                    i++;
                }

                if (HorizontalContentAlignment != HorizontalAlignment.Left)
                {
                    rtnValue -= (match / 2);
                }
                else
                {
                    rtnValue -= match;
                }
            }

            return rtnValue;
        }

        private void GenerateVisuals(int firstItemIndex, int lastItemIndex)
        {
            var itemsOwner = ItemsControl.GetItemsOwner(this);

            if (firstItemIndex < itemsOwner.Items.Count)
            {
                // children Property must be accessed to force InternalChildren to be initialized
                var children = InternalChildren;
                var generator = ItemContainerGenerator;
                GeneratorPosition startPosition = generator.GeneratorPositionFromIndex(firstItemIndex);
                int childIndex = startPosition.Offset == 0 ? startPosition.Index : startPosition.Index + 1;
                using (generator.StartAt(startPosition, GeneratorDirection.Forward, true))
                {
                    bool newlyRealized;
                    for (int i = firstItemIndex; i <= lastItemIndex; i++, childIndex++)
                    {
                        var child = generator.GenerateNext(out newlyRealized) as FrameworkElement;
                        if (child == null) break;
                        if (newlyRealized)
                        {
                            InsertNewContainer(childIndex, child);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Only Stretch with fewer items spreads them over the real count. Other alignments keep
        /// slots sized for MaxVisibleChildren.
        /// </summary>
        private int CalculationChildCount()
        {
            if (HorizontalContentAlignment == HorizontalAlignment.Stretch &&
                this.Children.Count < MaxVisibleChildren)
            {
                return this.Children.Count;
            }
            else
            {
                return MaxVisibleChildren;
            }
        }

        /// <summary>
        /// The child size is the panel size minus the total offset of the other items. With width
        /// 200, five items and offset 30%, each step is 15, so the width is 200 - 4*15 = 140.
        /// </summary>
        private Size CalculateChildSize(Size size)
        {
            int items = CalculationChildCount();
            Size childOffsetSize = CalculateChildOffset(size);
            return new Size()
            {
                Height = size.Height - ((items - 1) * childOffsetSize.Height),
                Width = size.Width - ((items - 1) * childOffsetSize.Width),
            };
        }

        /// <summary>
        /// StackOffset is read as a percentage of the panel size, shared by MaxVisibleChildren - 1
        /// steps. With one or fewer items, the offset is zero.
        /// </summary>
        private Size CalculateChildOffset(Size size)
        {
            int items = MaxVisibleChildren;
            int itemCount = items > 1 ? items - 1 : items;
            if (items > 1)
            {
                double onePercentWidth = size.Width / 100;
                double onePercentHeight = size.Height / 100;
                Size offset = StackOffset;
                double width = (onePercentWidth * offset.Width) / itemCount;
                double height = (onePercentHeight * offset.Height) / itemCount;
                return new Size(width, height);
            }
            return new Size();
        }
    }
}
