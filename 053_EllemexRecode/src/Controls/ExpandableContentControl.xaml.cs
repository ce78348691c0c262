/*
 * This collapsible section exposes four dependency properties for binding: arbitrary content, a
 * header title, a header image string and an expanded flag. A mouse-down on the header panel flips
 * IsExpanded. The properties are registered without metadata or callbacks, so they only store
 * values, and IsExpanded starts false.
 */
namespace Ellemex.Recode.Controls
{
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// Interaction logic for ExpandableContentControl.xaml
	/// </summary>
	public partial class ExpandableContentControl : UserControl
	{
        public ExpandableContentControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Because no metadata is supplied, the default is null and changes trigger no callback.
        /// </summary>
        public static readonly DependencyProperty ExpandableContentProperty = 
            DependencyProperty.Register("ExpandableContent", typeof(object), typeof(ExpandableContentControl));

        public object ExpandableContent
        {
            get { return (object)GetValue(ExpandableContentProperty); }
            set { SetValue(ExpandableContentProperty, value); }
        }

        public static readonly DependencyProperty HeaderTitleProperty =
            DependencyProperty.Register("HeaderTitle", typeof(string), typeof(ExpandableContentControl));

        public string HeaderTitle
        {
            get { return (string)GetValue(HeaderTitleProperty); }
            set { SetValue(HeaderTitleProperty, value); }
        }

        public static readonly DependencyProperty HeaderImageProperty =
            DependencyProperty.Register("HeaderImage", typeof(string), typeof(ExpandableContentControl));

        public string HeaderImage
        {
            get { return (string)GetValue(HeaderImageProperty); }
            set { SetValue(HeaderImageProperty, value); }
        }

        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register("IsExpanded", typeof(bool), typeof(ExpandableContentControl));

        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        /// <summary>
        /// MouseDown fires for any mouse button, so a right click also toggles the section.
        /// </summary>
        private void StackPanel_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            IsExpanded = !IsExpanded;
        }
	}
}
