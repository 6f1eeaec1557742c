// Stand-in for Syncfusion.Maui.TabView.SfTabView (the maker's tab view): a header bar and the content of the selected tab below it.
using System.Collections;
using System.Collections.Specialized;
using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.TabView
{
    /// <summary>Shows one of several tabs.</summary>
    public class SfTabView : SfView
    {
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(double), typeof(SfTabView), 0d, propertyChanged: (b, o, n) => ((SfTabView)b).OnSelectedIndexChanged((double)o, (double)n));

        private TabItemCollection items = new TabItemCollection();

        public SfTabView()
        {
            this.items.CollectionChanged += this.OnItemsChanged;
        }

        /// <summary>Occurs when the selected tab changes.</summary>
        public event EventHandler<TabSelectionChangedEventArgs>? SelectionChanged;

        /// <summary>Gets or sets the tabs.</summary>
        public TabItemCollection Items
        {
            get => this.items;
            set
            {
                this.items.CollectionChanged -= this.OnItemsChanged;
                this.items = value ?? new TabItemCollection();
                this.items.CollectionChanged += this.OnItemsChanged;
                this.ShowSelected();
            }
        }

        /// <summary>Gets or sets the source of the tabs' items.</summary>
        public IList? ItemsSource { get; set; }

        /// <summary>Gets or sets the index of the selected tab.</summary>
        public double SelectedIndex { get => (double)this.GetValue(SelectedIndexProperty); set => this.SetValue(SelectedIndexProperty, value); }

        /// <summary>Gets or sets the height of the header bar.</summary>
        public double TabBarHeight { get; set; } = 48;

        /// <summary>Gets or sets a value indicating whether a swipe changes the tab.</summary>
        public bool EnableSwiping { get; set; }

        /// <summary>Gets or sets the alignment of the header texts.</summary>
        public TextAlignment HeaderHorizontalTextAlignment { get; set; } = TextAlignment.Center;

        /// <summary>Gets or sets whether the selection indicator fits the header text or the whole header.</summary>
        public IndicatorWidthMode IndicatorWidthMode { get; set; }

        /// <inheritdoc/>
        protected override Size ArrangeContent(Rect bounds)
        {
            foreach (View child in this.Children)
            {
                child.Arrange(new Rect(bounds.X, bounds.Y + this.TabBarHeight, bounds.Width, Math.Max(0, bounds.Height - this.TabBarHeight)));
            }

            return bounds.Size;
        }

        private void OnItemsChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            this.ShowSelected();
        }

        private void OnSelectedIndexChanged(double oldIndex, double newIndex)
        {
            this.ShowSelected();
            this.SelectionChanged?.Invoke(this, new TabSelectionChangedEventArgs(oldIndex, newIndex));
        }

        private void ShowSelected()
        {
            this.Clear();
            int index = (int)this.SelectedIndex;
            if (index >= 0 && index < this.items.Count)
            {
                this.Add(this.items[index]);
            }
        }
    }
}
