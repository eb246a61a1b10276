/*
 * Defines a ListView view styled by resources keyed on its type and a name, one key for the view
 * and one for its items.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Calvirel.BrabeLor.CustomerControls
{
    public class IconView:System.Windows.Controls.ViewBase
    {
        protected override object DefaultStyleKey
        {
            // GetType() returns the runtime type, so a subclass looks up resources keyed on
            // itself.
            get { return new ComponentResourceKey(GetType(), "IconView"); }
        }
 
        protected override object ItemContainerDefaultStyleKey
        {
            get { return new ComponentResourceKey(GetType(), "IconViewItem"); }
        }
    }
}
