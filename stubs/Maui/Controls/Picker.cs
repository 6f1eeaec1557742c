// Stand-in for .NET MAUI's Microsoft.Maui.Controls.Picker: a list of items of which one is selected by index
// (SelectedIndexChanged), the title shown while none is, and the look of its text (a style target of the theme XAML too).
using System.Collections;

namespace Microsoft.Maui.Controls
{
    /// <summary>A picker of one item from a list.</summary>
    public class Picker : View
    {
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(Picker), -1, BindingMode.TwoWay, propertyChanged: OnSelectedIndexChanged, coerceValue: CoerceSelectedIndex);
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(Picker), null, propertyChanged: (bindable, oldValue, newValue) => bindable.CoerceValue(SelectedIndexProperty));
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Picker), null);
        public static readonly BindableProperty TitleColorProperty = BindableProperty.Create(nameof(TitleColor), typeof(Color), typeof(Picker), null);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Picker), null);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(Picker), 14d);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(Picker), null);
        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(Picker), FontAttributes.None);

        /// <summary>Occurs when the selected index changes.</summary>
        public event EventHandler? SelectedIndexChanged;

        /// <summary>Gets or sets the items.</summary>
        public IList? ItemsSource { get => (IList?)this.GetValue(ItemsSourceProperty); set => this.SetValue(ItemsSourceProperty, value); }

        /// <summary>Gets or sets the index of the selected item; -1 when none is, and kept within the items.</summary>
        public int SelectedIndex { get => (int)this.GetValue(SelectedIndexProperty); set => this.SetValue(SelectedIndexProperty, value); }

        /// <summary>Gets the selected item.</summary>
        public object? SelectedItem => this.SelectedIndex >= 0 ? this.ItemsSource![this.SelectedIndex] : null;

        /// <summary>Gets or sets the text shown while no item is selected.</summary>
        public string Title { get => (string)this.GetValue(TitleProperty); set => this.SetValue(TitleProperty, value); }

        public Color TitleColor { get => (Color)this.GetValue(TitleColorProperty); set => this.SetValue(TitleColorProperty, value); }

        public Color TextColor { get => (Color)this.GetValue(TextColorProperty); set => this.SetValue(TextColorProperty, value); }

        public double FontSize { get => (double)this.GetValue(FontSizeProperty); set => this.SetValue(FontSizeProperty, value); }

        public string FontFamily { get => (string)this.GetValue(FontFamilyProperty); set => this.SetValue(FontFamilyProperty, value); }

        public FontAttributes FontAttributes { get => (FontAttributes)this.GetValue(FontAttributesProperty); set => this.SetValue(FontAttributesProperty, value); }

        private static object CoerceSelectedIndex(BindableObject bindable, object value)
        {
            return Math.Clamp((int)value, -1, (((Picker)bindable).ItemsSource?.Count ?? 0) - 1);
        }

        private static void OnSelectedIndexChanged(BindableObject bindable, object oldValue, object newValue)
        {
            Picker picker = (Picker)bindable;
            picker.SelectedIndexChanged?.Invoke(picker, EventArgs.Empty);
        }
    }
}
