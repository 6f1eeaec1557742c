using KeyEventArgs = Syncfusion.Maui.Core.Internals.KeyEventArgs;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>A list box form field: one or (when multi-select) several items chosen from a list.</summary>
    public class ListBoxFormField : FormField
    {
        /// <summary>The chosen items as they were after the last change.</summary>
        private ObservableCollection<string> selection = new ObservableCollection<string>();

        /// <summary>Initializes a new instance of the <see cref="ListBoxFormField"/> class.</summary>
        internal ListBoxFormField(string name, int pageNumber, List<string> items)
            : base(name, pageNumber)
        {
            this.Items = items;
            // Every collection change raises one PropertyChanged, carrying a snapshot of the items
            // before and after. That includes a single Add, a Replace and a Clear.
            this.SelectedItems.CollectionChanged += (sender, e) =>
            {
                ObservableCollection<string> oldValue = this.selection;
                // selection is replaced, not mutated, so the old value handed out earlier stays as
                // it was.
                this.selection = new ObservableCollection<string>(this.SelectedItems);
                // The new value is another copy, so a listener that alters it leaves selection
                // untouched.
                this.OnPropertyChanged(nameof(this.SelectedItems), oldValue, new ObservableCollection<string>(this.selection));
            };
        }

        /// <summary>Occurs when a key goes down while the list is being edited.</summary>
        internal event EventHandler<KeyEventArgs>? KeyDown;

        /// <summary>Occurs when a key goes up while the list is being edited.</summary>
        internal event EventHandler<KeyEventArgs>? KeyUp;

        /// <summary>Gets the items.</summary>
        public List<string> Items { get; }

        /// <summary>Gets the chosen items.</summary>
        public ObservableCollection<string> SelectedItems { get; } = new ObservableCollection<string>();

        /// <summary>Gets a value indicating whether several items can be chosen.</summary>
        public bool IsMultiSelect { get; internal set; }

        /// <summary>Gets or sets a value indicating whether the list has the keyboard.</summary>
        internal bool IsInEditMode { get; set; }

        /// <summary>Hands a key that went down to the list while it is being edited.</summary>
        internal void OnKeyDown(KeyEventArgs args)
        {
            // Keys outside edit mode are dropped, so typing elsewhere never moves this list's
            // selection.
            if (this.IsInEditMode)
            {
                this.KeyDown?.Invoke(this, args);
            }
        }

        /// <summary>Hands a key that went up to the list while it is being edited.</summary>
        internal void OnKeyUp(KeyEventArgs args)
        {
            if (this.IsInEditMode)
            {
                this.KeyUp?.Invoke(this, args);
            }
        }

        /// <inheritdoc/>
        internal override void Reset()
        {
            // Clear raises a single Reset change, giving one notification with an empty new value.
            this.SelectedItems.Clear();
        }
    }
}
