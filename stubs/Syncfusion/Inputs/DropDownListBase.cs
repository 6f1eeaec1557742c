// Stand-in for Syncfusion.Maui.Inputs.DropDownListBase (the maker's base of its combo box and autocomplete):
// items with display and value paths, the selected item and value kept in step, typed text that filters the
// items and selects the one it names, and SelectionChanged.
using System.Collections;
using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.Inputs
{
    /// <summary>A text input with a drop-down list of items.</summary>
    public abstract class DropDownListBase : SfView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(DropDownListBase), null, propertyChanged: (b, o, n) => ((DropDownListBase)b).UpdateFilteredItems());
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(DropDownListBase), null, BindingMode.TwoWay, propertyChanged: OnSelectedItemChanged);
        public static readonly BindableProperty SelectedValueProperty = BindableProperty.Create(nameof(SelectedValue), typeof(object), typeof(DropDownListBase), null, BindingMode.TwoWay, propertyChanged: OnSelectedValueChanged);
        public static readonly BindableProperty DisplayMemberPathProperty = BindableProperty.Create(nameof(DisplayMemberPath), typeof(string), typeof(DropDownListBase), string.Empty);
        public static readonly BindableProperty SelectedValuePathProperty = BindableProperty.Create(nameof(SelectedValuePath), typeof(string), typeof(DropDownListBase), string.Empty);
        /// <summary>
        /// MaxDropDownHeight is only stored in this stub, which never opens a drop-down list; in
        /// Syncfusion's control it caps the height of the list that drops down.
        /// </summary>
        public static readonly BindableProperty MaxDropDownHeightProperty = BindableProperty.Create(nameof(MaxDropDownHeight), typeof(double), typeof(DropDownListBase), 400d);
        /// <summary>
        /// PlaceholderColor, TextColor and the font properties are only stored here and never reach
        /// the input view, so the text keeps its own look; the Syncfusion control styles its
        /// placeholder and text with them.
        /// </summary>
        public static readonly BindableProperty PlaceholderColorProperty = BindableProperty.Create(nameof(PlaceholderColor), typeof(Color), typeof(DropDownListBase), null);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(DropDownListBase), null);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(DropDownListBase), 14d);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(DropDownListBase), null);
        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(DropDownListBase), FontAttributes.None);

        private readonly SfInputView inputView = new SfInputView();
        private bool syncing;

        protected DropDownListBase()
        {
            this.Children.Add(new Label { Text = "\u25BE", VerticalTextAlignment = TextAlignment.Center });
            this.Children.Add(this.inputView);
            this.inputView.TextChanged += this.OnInputTextChanged;
        }

        /// <summary>Occurs when the selected item changes.</summary>
        public event EventHandler<SelectionChangedEventArgs>? SelectionChanged;

        public IEnumerable? ItemsSource { get => (IEnumerable?)this.GetValue(ItemsSourceProperty); set => this.SetValue(ItemsSourceProperty, value); }

        public object? SelectedItem { get => this.GetValue(SelectedItemProperty); set => this.SetValue(SelectedItemProperty, value); }

        /// <summary>Gets or sets the value of the selected item, read through <see cref="SelectedValuePath"/>.</summary>
        public object? SelectedValue { get => this.GetValue(SelectedValueProperty); set => this.SetValue(SelectedValueProperty, value); }

        public string DisplayMemberPath { get => (string)this.GetValue(DisplayMemberPathProperty); set => this.SetValue(DisplayMemberPathProperty, value); }

        public string SelectedValuePath { get => (string)this.GetValue(SelectedValuePathProperty); set => this.SetValue(SelectedValuePathProperty, value); }

        public double MaxDropDownHeight { get => (double)this.GetValue(MaxDropDownHeightProperty); set => this.SetValue(MaxDropDownHeightProperty, value); }

        public string Placeholder { get => this.inputView.Placeholder; set => this.inputView.Placeholder = value; }

        public Color PlaceholderColor { get => (Color)this.GetValue(PlaceholderColorProperty); set => this.SetValue(PlaceholderColorProperty, value); }

        public Color TextColor { get => (Color)this.GetValue(TextColorProperty); set => this.SetValue(TextColorProperty, value); }

        public double FontSize { get => (double)this.GetValue(FontSizeProperty); set => this.SetValue(FontSizeProperty, value); }

        public string FontFamily { get => (string)this.GetValue(FontFamilyProperty); set => this.SetValue(FontFamilyProperty, value); }

        public FontAttributes FontAttributes { get => (FontAttributes)this.GetValue(FontAttributesProperty); set => this.SetValue(FontAttributesProperty, value); }

        /// <summary>Gets or sets the text in the input, as the user types it.</summary>
        public string Text { get => this.inputView.Text ?? string.Empty; set => this.inputView.Text = value; }

        /// <summary>Gets the items that match the typed text, as the drop-down shows them.</summary>
        public IReadOnlyList<object> FilteredItems { get; private set; } = Array.Empty<object>();

        /// <summary>Gets the text input.</summary>
        internal SfInputView InputView => this.inputView;

        /// <summary>Gets a value indicating whether typed text matches items anywhere in their text (else at the start).</summary>
        protected abstract bool SearchesByContains { get; }

        /// <inheritdoc/>
        protected override Size ArrangeContent(Rect bounds)
        {
            const double buttonWidth = 24;
            this.inputView.Arrange(new Rect(bounds.X, bounds.Y, Math.Max(0, bounds.Width - buttonWidth), bounds.Height));
            this.Children[0].Arrange(new Rect(bounds.Right - buttonWidth, bounds.Y, buttonWidth, bounds.Height));
            return bounds.Size;
        }

        private static void OnSelectedItemChanged(BindableObject bindable, object oldValue, object newValue)
        {
            DropDownListBase view = (DropDownListBase)bindable;
            if (!view.syncing)
            {
                view.syncing = true;
                view.SelectedValue = newValue == null ? null : view.ReadPath(newValue, view.SelectedValuePath);
                view.Text = newValue == null ? string.Empty : view.ReadPath(newValue, view.DisplayMemberPath)?.ToString() ?? string.Empty;

                view.syncing = false;
            }

            view.SelectionChanged?.Invoke(view, new SelectionChangedEventArgs(oldValue, newValue));
        }

        private static void OnSelectedValueChanged(BindableObject bindable, object oldValue, object newValue)
        {
            DropDownListBase view = (DropDownListBase)bindable;
            if (view.syncing)
            {
                return;
            }

            view.SelectedItem = newValue == null ? null : view.Items().FirstOrDefault(item => Equals(view.ReadPath(item, view.SelectedValuePath), newValue));
        }

        private void OnInputTextChanged(object? sender, TextChangedEventArgs e)
        {
            this.UpdateFilteredItems();
            if (this.syncing)
            {
                return;
            }

            string text = e.NewTextValue ?? string.Empty;
            this.syncing = true;
            object? match = this.Items().FirstOrDefault(item => string.Equals(this.ReadPath(item, this.DisplayMemberPath)?.ToString(), text, StringComparison.OrdinalIgnoreCase));
            this.SelectedValue = match == null ? null : this.ReadPath(match, this.SelectedValuePath);
            this.SelectedItem = match;
            this.syncing = false;
        }

        private void UpdateFilteredItems()
        {
            string text = this.Text;
            this.FilteredItems = this.Items().Where(item =>
            {
                string display = this.ReadPath(item, this.DisplayMemberPath)?.ToString() ?? string.Empty;
                return this.SearchesByContains ? display.Contains(text, StringComparison.OrdinalIgnoreCase) : display.StartsWith(text, StringComparison.OrdinalIgnoreCase);
            }).ToList();
        }

        private IEnumerable<object> Items()
        {
            return this.ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>();
        }

        private object? ReadPath(object item, string path)
        {
            return string.IsNullOrEmpty(path) ? item : item.GetType().GetProperty(path)?.GetValue(item);
        }
    }
}
