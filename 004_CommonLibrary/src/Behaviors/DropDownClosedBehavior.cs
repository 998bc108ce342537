/*
 * Lets XAML turn a ComboBox's DropDownClosed event into a bindable flag: once the bound ComboBox
 * closes its dropdown, IsDropDownClosedChanged becomes true.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace CommonLibrary.Behaviors
{
    public class DropDownClosedBehavior : Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty ComboBoxProperty = DependencyProperty.Register("ComboBox", typeof(ComboBox), typeof(DropDownClosedBehavior), new PropertyMetadata(default(ComboBox)));

        public ComboBox ComboBox
        {
            get { return (ComboBox)GetValue(ComboBoxProperty); }
            set { SetValue(ComboBoxProperty, value); }
        }

        public static readonly DependencyProperty IsDropDownClosedChangedProperty = DependencyProperty.Register("IsDropDownClosedChanged", typeof(bool), typeof(DropDownClosedBehavior), new PropertyMetadata(false));

        [Bindable(true)]
        public bool IsDropDownClosedChanged
        {
            get { return (bool)GetValue(IsDropDownClosedChangedProperty); }
            set { SetValue(IsDropDownClosedChangedProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            // The ComboBox is hooked only if it is already set when the behavior attaches;
            // assigning it later adds no handler.
            if (ComboBox != null)
                ComboBox.DropDownClosed += ComboBox_DropDownClosed;

        }


        private void ComboBox_DropDownClosed(object sender, EventArgs e)
        {
            // This only ever sets true, so a binding sees a change on the first close; later
            // closes raise no change unless the bound value was reset to false.
            this.IsDropDownClosedChanged = true;
        }

    }
}
