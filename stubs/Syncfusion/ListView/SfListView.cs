// Stand-in for Syncfusion.Maui.ListView.SfListView (the maker's list view): a view per item of ItemsSource made from ItemTemplate (its binding context is the item),
// one a row or SpanCount a row, kept in step with the source; the host taps and long-presses items through the listeners.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.ListView
{
    /// <summary>A list of items made from a template.</summary>
    public class SfListView : SfView, ITapGestureListener, ILongPressGestureListener
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView), null, propertyChanged: OnItemsSourceChanged);
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfListView), null, propertyChanged: (b, o, n) => ((SfListView)b).RefreshItem());
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfListView), null);

        private readonly List<(object Item, View View)> itemViews = new List<(object Item, View View)>();

        public SfListView()
        {
            this.Children.Add(this.Container);
            this.AddGestureListener(this);
        }

        /// <summary>Occurs when an item is tapped.</summary>
        public event EventHandler<ItemTappedEventArgs>? ItemTapped;

        /// <summary>Occurs when an item is long-pressed.</summary>
        public event EventHandler<ItemLongPressEventArgs>? ItemLongPress;

        /// <summary>Occurs when the view of an item goes away.</summary>
        public event EventHandler<ItemDisappearingEventArgs>? ItemDisappearing;

        /// <summary>Occurs when the scroll state changes.</summary>
        public event EventHandler<ScrollStateChangedEventArgs>? ScrollStateChanged;

        public IEnumerable? ItemsSource { get => (IEnumerable?)this.GetValue(ItemsSourceProperty); set => this.SetValue(ItemsSourceProperty, value); }

        public DataTemplate? ItemTemplate { get => (DataTemplate?)this.GetValue(ItemTemplateProperty); set => this.SetValue(ItemTemplateProperty, value); }

        public object? SelectedItem { get => this.GetValue(SelectedItemProperty); set => this.SetValue(SelectedItemProperty, value); }

        /// <summary>Gets the selected items.</summary>
        public ObservableCollection<object> SelectedItems { get; } = new ObservableCollection<object>();

        /// <summary>Gets or sets how the items are placed.</summary>
        public ItemsLayout ItemsLayout { get; set; } = new LinearLayout();

        /// <summary>Gets or sets whether items take the height of their content.</summary>
        public AutoFitMode AutoFitMode { get; set; }

        /// <summary>Gets or sets the height of a row.</summary>
        public double ItemSize { get; set; } = 48;

        /// <summary>Gets or sets the background of selected items.</summary>
        public Color? SelectionBackground { get; set; }

        /// <summary>Gets the view that holds the item views.</summary>
        internal VisualContainer Container { get; } = new VisualContainer();

        /// <summary>Makes the item views of the range again; the stand-in makes them all again.</summary>
        public void RefreshItem(int startIndex, int endIndex, bool canReload)
        {
            this.RefreshItem();
        }

        /// <summary>Makes the item views again.</summary>
        public void RefreshItem()
        {
            foreach ((object item, View view) in this.itemViews)
            {
                this.Container.Remove(view);
                this.ItemDisappearing?.Invoke(this, new ItemDisappearingEventArgs(item));
            }

            this.itemViews.Clear();
            foreach (object item in this.ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>())
            {
                object? content = this.ItemTemplate?.CreateContent();
                View view = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item?.ToString() };
                view.BindingContext = item;
                this.itemViews.Add((item!, view));
                this.Container.Add(view);
            }

            this.InvalidateMeasure();
        }

        /// <summary>Selects and reports the tapped item.</summary>
        public void OnTap(TapEventArgs e)
        {
            object? item = this.ItemAt(e.TapPoint);
            if (item != null)
            {
                this.SelectedItem = item;
                this.SelectedItems.Clear();
                this.SelectedItems.Add(item);
                this.ItemTapped?.Invoke(this, new ItemTappedEventArgs(item, e.TapPoint));
            }
        }

        /// <summary>Reports the long-pressed item.</summary>
        public void OnLongPress(LongPressEventArgs e)
        {
            object? item = this.ItemAt(e.TouchPoint);
            if (item != null)
            {
                this.ItemLongPress?.Invoke(this, new ItemLongPressEventArgs(item));
            }
        }

        /// <inheritdoc/>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            int span = this.Span;
            double width = double.IsInfinity(widthConstraint) ? 200 : widthConstraint;
            double rowHeight = 0;
            double height = 0;
            for (int index = 0; index < this.itemViews.Count; index++)
            {
                Size size = this.itemViews[index].View.Measure(width / span, this.AutoFitMode == AutoFitMode.None ? this.ItemSize : double.PositiveInfinity);
                rowHeight = Math.Max(rowHeight, this.AutoFitMode == AutoFitMode.None ? this.ItemSize : size.Height);
                if (index % span == span - 1 || index == this.itemViews.Count - 1)
                {
                    height += rowHeight;
                    rowHeight = 0;
                }
            }

            this.Container.Measure(width, height);
            return new Size(width, height);
        }

        /// <inheritdoc/>
        protected override Size ArrangeContent(Rect bounds)
        {
            this.Container.Arrange(new Rect(0, 0, bounds.Width, bounds.Height));
            int span = this.Span;
            double y = 0;
            double rowHeight = 0;
            for (int index = 0; index < this.itemViews.Count; index++)
            {
                View view = this.itemViews[index].View;
                double height = this.AutoFitMode == AutoFitMode.None ? this.ItemSize : view.DesiredSize.Height;
                view.Arrange(new Rect(index % span * bounds.Width / span, y, bounds.Width / span, height));
                rowHeight = Math.Max(rowHeight, height);
                if (index % span == span - 1)
                {
                    y += rowHeight;
                    rowHeight = 0;
                }
            }

            return bounds.Size;
        }

        private int Span => this.ItemsLayout is GridLayout grid ? Math.Max(1, grid.SpanCount) : 1;

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SfListView listView = (SfListView)bindable;
            if (oldValue is INotifyCollectionChanged oldCollection)
            {
                oldCollection.CollectionChanged -= listView.OnCollectionChanged;
            }

            if (newValue is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += listView.OnCollectionChanged;
            }

            listView.RefreshItem();
        }

        private void OnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            this.RefreshItem();
        }

        private object? ItemAt(Point point)
        {
            return this.itemViews.FirstOrDefault(entry => entry.View.Bounds.Contains(point)).Item;
        }
    }
}
