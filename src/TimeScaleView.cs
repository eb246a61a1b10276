/*
 * Defines a ListView view whose own style and item style are resources keyed on its runtime type
 * and a name.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Calvirel.BrabeLor.CustomerControls
{
    public class TimeScaleView : ViewBase
    {
        protected override object DefaultStyleKey
        {
            // A resource is found only if its key pairs this exact type with this name.
            get { return new ComponentResourceKey(GetType(), "ScaleView"); }
        }

        protected override object ItemContainerDefaultStyleKey
        {
            get { return new ComponentResourceKey(GetType(), "ScaleViewItem"); }
        }
    }
}
