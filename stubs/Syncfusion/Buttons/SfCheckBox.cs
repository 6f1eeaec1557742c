// Stand-in for Syncfusion.Maui.Buttons.SfCheckBox (the maker's button controls): a checked state that a tap
// toggles, its colours, and StateChanged.
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.Buttons
{
    /// <summary>A check box.</summary>
    public class SfCheckBox : View, ITapGestureListener
    {
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool?), typeof(SfCheckBox), false, BindingMode.TwoWay, propertyChanged: OnIsCheckedChanged);
        public static readonly BindableProperty CheckedColorProperty = BindableProperty.Create(nameof(CheckedColor), typeof(Color), typeof(SfCheckBox), null);
        public static readonly BindableProperty UncheckedColorProperty = BindableProperty.Create(nameof(UncheckedColor), typeof(Color), typeof(SfCheckBox), null);

        public SfCheckBox()
        {
            this.AddGestureListener(this);
        }

        /// <summary>Occurs when the checked state changes.</summary>
        public event EventHandler<StateChangedEventArgs>? StateChanged;

        /// <summary>Gets or sets the checked state.</summary>
        public bool? IsChecked { get => (bool?)this.GetValue(IsCheckedProperty); set => this.SetValue(IsCheckedProperty, value); }

        /// <summary>Gets or sets the colour of the box when checked.</summary>
        public Color CheckedColor { get => (Color)this.GetValue(CheckedColorProperty); set => this.SetValue(CheckedColorProperty, value); }

        /// <summary>Gets or sets the colour of the box when not checked.</summary>
        public Color UncheckedColor { get => (Color)this.GetValue(UncheckedColorProperty); set => this.SetValue(UncheckedColorProperty, value); }

        /// <summary>Toggles the state when the box is enabled.</summary>
        void ITapGestureListener.OnTap(TapEventArgs e)
        {
            if (this.IsEnabled)
            {
                this.IsChecked = this.IsChecked != true;
            }
        }

        /// <inheritdoc/>
        protected override Size MeasureOverride(double widthConstraint, double heightConstraint)
        {
            return new Size(Math.Min(32, widthConstraint), Math.Min(32, heightConstraint));
        }

        private static void OnIsCheckedChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SfCheckBox checkBox = (SfCheckBox)bindable;
            checkBox.StateChanged?.Invoke(checkBox, new StateChangedEventArgs((bool?)newValue));
        }
    }
}
