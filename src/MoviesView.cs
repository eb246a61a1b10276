/*
 * Defines a list view layout that carries item and thumbnail sizes as dependency properties. It
 * points the list, and each item container, at styles looked up by a component resource key built
 * on this type.
 */
using System.Windows;
using System.Windows.Controls;

namespace Calvirel.BrabeLor.CustomerControls
{
    public class MoviesView : System.Windows.Controls.ViewBase
    {
        /// <summary>
        /// AddOwner reuses WrapPanel's property, including its default metadata, so a template can
        /// pass these values to a WrapPanel unchanged.
        /// </summary>
        public static readonly DependencyProperty ItemWidthProperty =
            WrapPanel.ItemWidthProperty.AddOwner(typeof(MoviesView));

        public static readonly DependencyProperty ItemHeightProperty =
            WrapPanel.ItemHeightProperty.AddOwner(typeof(MoviesView));

        /// <summary>
        /// The (double) cast is required: a bare 0 would be boxed as an int and fail the property's
        /// type check at registration.
        /// </summary>
        public static readonly DependencyProperty ThumbNailWidthProperty =
            DependencyProperty.Register("ThumbNailWidth", typeof(double), typeof(MoviesView), new PropertyMetadata((double)0));

        public static readonly DependencyProperty ThumbNailHeightProperty =
            DependencyProperty.Register("ThumbNailHeight", typeof(double), typeof(MoviesView), new PropertyMetadata((double)0));

        public double ItemWidth
        {
            get { return (double)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }

        public double ItemHeight
        {
            get { return (double)GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }

        public double ThumbNailWidth
        {
            get { return (double)GetValue(ThumbNailWidthProperty); }
            set { SetValue(ThumbNailWidthProperty, value); }
        }

        public double ThumbNailHeight
        {
            get { return (double)GetValue(ThumbNailHeightProperty); }
            set { SetValue(ThumbNailHeightProperty, value); }
        }

        protected override object DefaultStyleKey
        {
            // The key is built from the runtime type, so a subclass looks its styles up under its
            // own type.
            get { return new ComponentResourceKey(this.GetType(), "MoviesView"); }
        }

        protected override object ItemContainerDefaultStyleKey
        {
            // Gives every generated item container the style keyed "MoviesViewItem".
            get { return new ComponentResourceKey(this.GetType(), "MoviesViewItem"); }
        }
    }
}
