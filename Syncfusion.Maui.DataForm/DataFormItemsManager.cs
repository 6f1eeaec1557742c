using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Generates the items of the form and their editors and item views, keeps their rows, and passes the form's
    /// settings and styles on to them.
    /// </summary>
    internal class DataFormItemsManager
    {
        #region Fields

        /// <summary>
        /// The form.
        /// </summary>
        private readonly SfDataForm dataForm;

        /// <summary>
        /// The editor kinds registered for property names.
        /// </summary>
        private readonly Dictionary<string, DataFormEditorType> propertyEditors = new Dictionary<string, DataFormEditorType>();

        /// <summary>
        /// The editor kinds registered for property types.
        /// </summary>
        private readonly Dictionary<Type, DataFormEditorType> typeEditors = new Dictionary<Type, DataFormEditorType>();

        /// <summary>
        /// The custom editors registered for property names.
        /// </summary>
        private readonly Dictionary<string, IDataFormEditor> customEditors = new Dictionary<string, IDataFormEditor>();

        /// <summary>
        /// The item views in the order of the items.
        /// </summary>
        private readonly List<IDataFormItemView> itemViews = new List<IDataFormItemView>();

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormItemsManager"/> class.
        /// </summary>
        /// <param name="dataForm">The form.</param>
        internal DataFormItemsManager(SfDataForm dataForm)
        {
            this.dataForm = dataForm;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the item views of the default layout and the group header views; null until the first generation.
        /// </summary>
        internal List<DataFormItemView>? DataFormItemsView { get; private set; }

        /// <summary>
        /// Gets the item views of the text input layout; null until the first generation.
        /// </summary>
        internal List<DataFormItemTextInputLayout>? TextInputLayoutsView { get; private set; }

        #endregion

        #region Editor registration

        /// <summary>
        /// Registers the editor kind of a property.
        /// </summary>
        internal void RegisterPropertyEditor(string propertyName, DataFormEditorType editor)
        {
            this.propertyEditors[propertyName] = editor;
        }

        /// <summary>
        /// Registers the editor kind of the properties of a type.
        /// </summary>
        internal void RegisterTypeEditor(Type type, DataFormEditorType editor)
        {
            this.typeEditors[type] = editor;
        }

        /// <summary>
        /// Registers a custom editor for a property.
        /// </summary>
        internal void RegisterCustomEditor(string propertyName, IDataFormEditor editor)
        {
            this.customEditors[propertyName] = editor;
        }

        #endregion

        #region Generation

        /// <summary>
        /// Generates an item for each public property of the data object, or, when the form does not generate items,
        /// joins the app's items to the data object's properties and keeps them.
        /// </summary>
        internal ObservableCollection<DataFormViewItem> GenerateDataFormItems(object? dataObject)
        {
            // Without generation, the app's own Items collection is returned as it is (not a
            // copy), joined first to the new object's properties; a null object skips the join.
            if (!this.dataForm.AutoGenerateItems)
            {
                if (dataObject != null)
                {
                    this.UpdateCustomDataFormItemsInfo(DataFormItemHelper.GetPropertyInfoCollection(dataObject.GetType()));
                }

                return this.dataForm.Items;
            }

            var items = new ObservableCollection<DataFormViewItem>();
            // A null data object gives an empty collection, not null.
            if (dataObject == null)
            {
                return items;
            }

            foreach (PropertyInfo property in DataFormItemHelper.GetPropertyInfoCollection(dataObject.GetType()))
            {
                DisplayAttribute? display = property.GetCustomAttribute<DisplayAttribute>();
                // Only an explicit AutoGenerateField of false drops the property; no attribute, or
                // the field not set, keeps it.
                if (display?.GetAutoGenerateField() == false)
                {
                    continue;
                }

                DataFormItem item = this.CreateDataFormItem(property);
                item.FieldName = property.Name;
                item.PropertyInfo = property;
                item.LabelText = display?.GetName() ?? property.Name;
                item.PlaceholderText = display?.GetPrompt();
                item.GroupName = display?.GetGroupName();
                // The item is read-only when the setter is not public, when Editable says no
                // editing, or when ReadOnly says read-only.
                item.IsReadOnly = property.SetMethod?.IsPublic != true || property.GetCustomAttribute<EditableAttribute>()?.AllowEdit == false || property.GetCustomAttribute<ReadOnlyAttribute>()?.IsReadOnly == true;
                // The event handler may replace the item, or set it to null to leave the property
                // out.
                DataFormItem? generated = ((IDataFormItemInfo)this.dataForm).RaiseGenerateDataFormItemEvent(new GenerateDataFormItemEventArgs(item)).DataFormItem;
                if (generated == null)
                {
                    continue;
                }

                // Ungrouped items stay at the top level in property order.
                if (string.IsNullOrEmpty(generated.GroupName))
                {
                    items.Add(generated);
                    continue;
                }

                // A group is placed where its first member is found, and later members join it
                // even when not adjacent. For example, A (group G), B, C (group G) gives [G {A,
                // C}, B].
                DataFormGroupItem? group = items.OfType<DataFormGroupItem>().FirstOrDefault(groupItem => groupItem.Name == generated.GroupName);
                if (group == null)
                {
                    group = new DataFormGroupItem { Name = generated.GroupName };
                    items.Add(group);
                }

                group.Items.Add(generated);
            }

            return items;
        }

        /// <summary>
        /// Creates the editors and the item views of the items.
        /// </summary>
        internal void GenerateEditorViews(ObservableCollection<DataFormViewItem> items)
        {
            // The lists are created once and kept; clearing empties them but never sets them back
            // to null.
            this.DataFormItemsView ??= new List<DataFormItemView>();
            this.TextInputLayoutsView ??= new List<DataFormItemTextInputLayout>();
            foreach (DataFormViewItem item in items)
            {
                item.DataFormInfo = this.dataForm;
                if (item is DataFormGroupItem group)
                {
                    var header = new DataFormItemView(group, this.dataForm);
                    // The header goes into the view list before its children, so it comes ahead of
                    // them in the row order.
                    this.DataFormItemsView.Add(header);
                    this.itemViews.Add(header);
                    foreach (DataFormItem child in group.Items.OfType<DataFormItem>())
                    {
                        child.DataFormInfo = this.dataForm;
                        // A child keeps a group name of its own; only a child without one takes
                        // the group's name.
                        child.GroupName ??= group.Name;
                        this.CreateItemView(child);
                    }
                }
                else if (item is DataFormItem dataFormItem)
                {
                    this.CreateItemView(dataFormItem);
                }
            }

            // Rows depend on the order of the whole view list, so they are computed only after
            // every view exists.
            this.UpdateRowIndexes();
        }

        /// <summary>
        /// Joins the app's items to the properties of a new data object and shows its values.
        /// </summary>
        internal void UpdateCustomDataFormItemsInfo(List<PropertyInfo> propertyInfos)
        {
            foreach (DataFormItem item in DataFormItemHelper.GetDataFormItems(this.dataForm.Items))
            {
                // Field names match property names exactly; an item with no match gets a null
                // PropertyInfo, so it reads null and writes nothing.
                item.PropertyInfo = propertyInfos.FirstOrDefault(property => property.Name == item.FieldName);
                // Only built-in editors that already have a view are refreshed here.
                if (item.DataFormEditorBase is IDataFormEditorBase editor && item.DataFormEditorView != null)
                {
                    editor.UpdateEditorView(item, item.DataFormEditorView);
                }
            }
        }

        /// <summary>
        /// Removes the item views and detaches the editors.
        /// </summary>
        internal void ClearDataFormItemsViews()
        {
            foreach (IDataFormItemView itemView in this.itemViews)
            {
                // Events are detached before the view leaves the layout, so a removed view no
                // longer reaches its editor.
                if (itemView.DataFormItemBase is DataFormItem item && item.DataFormEditorBase is IDataFormEditorBase editor && item.DataFormEditorView != null)
                {
                    editor.UnWireEvents(item.DataFormEditorView);
                }

                ((IDataFormItemInfo)this.dataForm).RemoveLayoutChildren((View)itemView);
            }

            // The lists are emptied but kept, so the next generation fills the same instances.
            this.itemViews.Clear();
            this.DataFormItemsView?.Clear();
            this.TextInputLayoutsView?.Clear();
        }

        /// <summary>
        /// Follows the changes of the app's item collection.
        /// </summary>
        internal void WireDateFormItemsCollectionChanged(INotifyCollectionChanged items)
        {
            items.CollectionChanged += this.OnDataFormItemsCollectionChanged;
        }

        /// <summary>
        /// Stops following the changes of the app's item collection.
        /// </summary>
        internal void UnWireDateFormItemsCollectionChanged(INotifyCollectionChanged items)
        {
            items.CollectionChanged -= this.OnDataFormItemsCollectionChanged;
        }

        /// <summary>
        /// Gets the row of the header of the collapsed group that holds a property's item.
        /// </summary>
        /// <returns>The row, or -1 when the item is not in a collapsed group.</returns>
        internal int GetInvisibleItemIndex(string fieldName)
        {
            DataFormItem? item = DataFormItemHelper.GetDataFormItem(this.dataForm, fieldName);
            // An item without a group name, or a field with no item, gives -1.
            DataFormGroupItem? group = string.IsNullOrEmpty(item?.GroupName) ? null : DataFormViewHelper.GetDataFormGroupItem(this.dataForm, item.GroupName);
            return group != null && !group.IsExpanded ? group.RowIndex : -1;
        }

        #endregion

        #region Styles

        /// <summary>
        /// Applies a changed editor text style property to the editors; an empty name (a new style) applies all of them.
        /// </summary>
        internal void UpdateEditorTextStyle(string? propertyName)
        {
            // "Empty" stands for a new style, and the editors then apply every style property.
            string name = string.IsNullOrEmpty(propertyName) ? "Empty" : propertyName;
            foreach (DataFormItem item in this.GetViewItems())
            {
                if (item.DataFormEditorBase is IDataFormEditorBase editor && item.DataFormEditorView != null)
                {
                    editor.UpdateEditorTextStyle(item, item.DataFormEditorView, name);
                }
            }
        }

        /// <summary>
        /// Applies the label text style to the labels and hints.
        /// </summary>
        internal void UpdateLabelTextStyle()
        {
            foreach (IDataFormItemView itemView in this.itemViews)
            {
                if (itemView.DataFormItemBase is DataFormItem item && item.LabelView != null)
                {
                    DataFormTextStyle style = DataFormViewHelper.GetLabelTextStyle(item, DataFormViewHelper.GetLabelPosition(item));
                    item.LabelView.FontSize = style.FontSize;
                    item.LabelView.FontFamily = style.FontFamily;
                    item.LabelView.FontAttributes = style.FontAttributes;
                    item.LabelView.TextColor = style.TextColor;
                }

                (itemView as DataFormItemTextInputLayout)?.UpdateLabelStyles();
            }

            this.UpdateLayout();
        }

        /// <summary>
        /// Applies the error and valid message styles.
        /// </summary>
        internal void UpdateValidMessageAndErrorLabelStyle()
        {
            this.RedrawItemViews();
            this.UpdateLayout();
        }

        /// <summary>
        /// Applies the editor border colour.
        /// </summary>
        internal void UpdateEditorBorderStroke()
        {
            this.RedrawItemViews();
        }

        /// <summary>
        /// Applies the focused editor border colour.
        /// </summary>
        internal void UpdateEditorFocusedBorderStroke()
        {
            this.RedrawItemViews();
        }

        /// <summary>
        /// Applies the hint colour.
        /// </summary>
        internal void UpdateHintLabelTextStyle()
        {
            this.RedrawItemViews();
        }

        #endregion

        #region Layout

        /// <summary>
        /// Lays the items out in the new number of columns.
        /// </summary>
        internal void UpdateDataFormColumnCount()
        {
            this.UpdateRowIndexes();
            this.UpdateLayout();
        }

        /// <summary>
        /// Makes the editors read-only or editable as the form and the items are.
        /// </summary>
        internal void UpdateDataFormReadOnly()
        {
            foreach (DataFormItem item in this.GetViewItems())
            {
                if (item.DataFormEditorBase is IDataFormEditorBase editor)
                {
                    editor.UpdateReadOnly(item);
                }
                else if (item.DataFormEditorBase is IDataFormEditor customEditor)
                {
                    customEditor.UpdateReadOnly(item);
                }
            }

            this.RedrawItemViews();
        }

        /// <summary>
        /// Applies a new label position or label and editor widths.
        /// </summary>
        internal void UpdateItemDefaultLayoutSetting()
        {
            this.UpdateLabelTextStyle();
            // Before the first generation there are no views, and this does nothing.
            foreach (DataFormItemView itemView in this.DataFormItemsView ?? new List<DataFormItemView>())
            {
                itemView.InvalidateMeasure();
            }
        }

        /// <summary>
        /// Applies a new container type to the text input layouts.
        /// </summary>
        internal void UpdateItemTextInputLayoutSetting(TextInputLayoutContainerType containerType)
        {
            foreach (DataFormItemTextInputLayout textInputLayout in this.TextInputLayoutsView ?? new List<DataFormItemTextInputLayout>())
            {
                textInputLayout.UpdateSettings();
            }

            this.UpdateLayout();
        }

        #endregion

        #region Groups

        /// <summary>
        /// Shows a changed property of a group in its header.
        /// </summary>
        internal void UpdateGroupHeaderChanged(DataFormGroupItem dataFormGroupItem, string propertyName)
        {
            DataFormItemView? header = this.DataFormItemsView?.FirstOrDefault(view => view.DataFormItemBase == dataFormGroupItem);
            if (header == null)
            {
                return;
            }

            // A group with a custom view keeps that view's own background.
            if (propertyName == nameof(DataFormGroupItem.HeaderBackground) && dataFormGroupItem.CustomView == null)
            {
                header.Background = dataFormGroupItem.HeaderBackground;
            }

            header.InvalidateDrawable();
        }

        /// <summary>
        /// Lays the items of an expanded group out.
        /// </summary>
        internal void ExpandGroup(DataFormGroupItem dataFormGroupItem)
        {
            this.UpdateRowIndexes();
            this.UpdateLayout();
        }

        /// <summary>
        /// Takes the items of a collapsed group out of the layout.
        /// </summary>
        internal void CollapseGroup(DataFormGroupItem dataFormGroupItem)
        {
            this.UpdateRowIndexes();
            this.UpdateLayout();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Creates an item's editor and editor view, and its item view for the layout type.
        /// </summary>
        private void CreateItemView(DataFormItem item)
        {
            item.LabelText ??= item.FieldName;
            // A custom editor registered for the field name takes precedence over the built-in
            // one; customEditor stays null otherwise, and the lines below depend on that.
            object? editor = this.customEditors.TryGetValue(item.FieldName, out IDataFormEditor? customEditor) ? customEditor : this.CreateEditor(item);
            item.DataFormEditorBase = editor;
            item.DataFormEditorView = editor is IDataFormEditorBase editorBase ? editorBase.CreateEditorView(item) : customEditor?.CreateEditorView(item);
            // A list item with no source of its own takes one from the provider, then the enum's
            // values. A property of a nullable enum type also gets the enum's values; any other
            // type gets null.
            if (item is DataFormListItem listItem && listItem.ItemsSource == null)
            {
                Type? type = item.PropertyInfo == null ? null : Nullable.GetUnderlyingType(item.PropertyInfo.PropertyType) ?? item.PropertyInfo.PropertyType;
                listItem.ItemsSource = this.dataForm.ItemsSourceProvider?.GetSource(item.FieldName) as IEnumerable ?? (type?.IsEnum == true ? Enum.GetValues(type) : null);
            }

            // Only built-in editors are initialized here; a custom editor gets only the read-only
            // update below.
            if (item.DataFormEditorView != null && editor is IDataFormEditorBase initializer)
            {
                initializer.InitializeView(item, item.DataFormEditorView);
            }

            customEditor?.UpdateReadOnly(item);
            // Called only from GenerateEditorViews, which creates both view lists first, so the
            // null-forgiving accesses below hold.
            if (this.dataForm.LayoutType == DataFormLayoutType.TextInputLayout)
            {
                var textInputLayout = new DataFormItemTextInputLayout(item, this.dataForm);
                this.TextInputLayoutsView!.Add(textInputLayout);
                this.itemViews.Add(textInputLayout);
                return;
            }

            var itemView = new DataFormItemView(item, this.dataForm);
            if (item.DataFormEditorView != null)
            {
                // The editor view is added before the leading view.
                itemView.AddView(item.DataFormEditorView);
            }

            if (item.ShowLeadingView && item.LeadingView != null)
            {
                itemView.AddView(item.LeadingView);
            }

            this.DataFormItemsView!.Add(itemView);
            this.itemViews.Add(itemView);
        }

        /// <summary>
        /// Creates the item of the kind of editor that fits a property.
        /// </summary>
        private DataFormItem CreateDataFormItem(PropertyInfo property)
        {
            // Any kind not listed, Text included, gets a text item.
            return this.GetEditorType(property) switch
            {
                DataFormEditorType.Password => new DataFormPasswordItem(),
                DataFormEditorType.Numeric => new DataFormNumericItem(),
                DataFormEditorType.CheckBox => new DataFormCheckBoxItem(),
                DataFormEditorType.ComboBox => new DataFormComboBoxItem(),
                DataFormEditorType.AutoComplete => new DataFormAutoCompleteItem(),
                DataFormEditorType.MultilineText => new DataFormMultilineItem(),
                DataFormEditorType.Date => new DataFormDateItem(),
                DataFormEditorType.Time => new DataFormTimeItem(),
                DataFormEditorType.Picker => new DataFormPickerItem(),
                _ => new DataFormTextItem(),
            };
        }

        /// <summary>
        /// Gets the kind of editor of a property: registered for its name or its type, or by its data type and type.
        /// </summary>
        private DataFormEditorType GetEditorType(PropertyInfo property)
        {
            Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            // A registration for the property name beats one for its type. Types are matched after
            // unwrapping Nullable, so registering int also covers int?.
            if (this.propertyEditors.TryGetValue(property.Name, out DataFormEditorType editor) || this.typeEditors.TryGetValue(type, out editor))
            {
                return editor;
            }

            // The DataType attribute is checked before the property type, so a string marked as
            // Password gets a password editor.
            DataType? dataType = property.GetCustomAttribute<DataTypeAttribute>()?.DataType;
            if (dataType == DataType.Password)
            {
                return DataFormEditorType.Password;
            }

            if (dataType == DataType.MultilineText)
            {
                return DataFormEditorType.MultilineText;
            }

            if (type == typeof(bool))
            {
                return DataFormEditorType.CheckBox;
            }

            // Enums are checked before the numeric range below, because an enum's type code is
            // that of its underlying integer type.
            if (type.IsEnum)
            {
                return DataFormEditorType.ComboBox;
            }

            if (type == typeof(DateTime) || type == typeof(DateOnly))
            {
                return DataFormEditorType.Date;
            }

            if (type == typeof(TimeSpan) || type == typeof(TimeOnly))
            {
                return DataFormEditorType.Time;
            }

            // Type codes from SByte to Decimal cover the integer and floating-point types; char,
            // string and the rest get a text editor.
            return Type.GetTypeCode(type) is >= TypeCode.SByte and <= TypeCode.Decimal ? DataFormEditorType.Numeric : DataFormEditorType.Text;
        }

        /// <summary>
        /// Creates the editor of an item's kind; none for an item of no kind (a plain <see cref="DataFormItem"/>).
        /// </summary>
        private IDataFormEditorBase? CreateEditor(DataFormItem item)
        {
            // A type arm also matches derived item types, so the first arm that fits decides the
            // editor.
            return item switch
            {
                DataFormPasswordItem => new DataFormPasswordEditor(this.dataForm),
                DataFormNumericItem => new DataFormNumericEditor(this.dataForm),
                DataFormCheckBoxItem => new DataFormCheckBoxEditor(this.dataForm),
                DataFormComboBoxItem => new DataFormComboBoxEditor(this.dataForm),
                DataFormAutoCompleteItem => new DataFormAutoCompleteEditor(this.dataForm),
                DataFormMultilineItem => new DataFormMultilineTextEditor(this.dataForm),
                DataFormTextItem => new DataFormTextEditor(this.dataForm),
                DataFormDateItem => new DataFormDateEditor(this.dataForm),
                DataFormTimeItem => new DataFormTimeEditor(this.dataForm),
                DataFormPickerItem => new DataFormPickerEditor(this.dataForm),
                _ => null,
            };
        }

        /// <summary>
        /// Gives each item view its row and column: a group header a row of its own, the items of a collapsed group
        /// or a hidden item none (-1), the other items the next column, starting a row when the columns are full or the group changes.
        /// </summary>
        private void UpdateRowIndexes()
        {
            // A column count of zero or less lays the items out in one column.
            int columnCount = Math.Max(1, this.dataForm.ColumnCount);
            int row = -1;
            // Starting with the column count treated as full makes the first visible item open row
            // 0.
            int column = columnCount;
            string? groupName = null;
            foreach (IDataFormItemView itemView in this.itemViews)
            {
                DataFormViewItem item = itemView.DataFormItemBase;
                DataFormGroupItem? group = (item as DataFormItem)?.GroupName is string name ? DataFormViewHelper.GetDataFormGroupItem(this.dataForm, name) : null;
                // Hidden items and items of a collapsed group take no row or column. The collapsed
                // group's header keeps its own row.
                if (!item.IsVisible || group?.IsExpanded == false)
                {
                    item.RowIndex = -1;
                    continue;
                }

                // A new row starts at a group header, at a full row, or when the group name
                // changes. With two columns, A, B and C without a group, then header G and D in G
                // give A 0/0, B 0/1, C 1/0, G 2/0, D 3/0.
                if (item.IsGroup || column >= columnCount || groupName != (item as DataFormItem)?.GroupName)
                {
                    row++;
                    column = 0;
                }

                item.RowIndex = row;
                item.ColumnIndex = column;
                // A header takes the whole row, so the next item always starts a new row.
                column = item.IsGroup ? columnCount : column + 1;
                groupName = (item as DataFormItem)?.GroupName;
            }
        }

        /// <summary>
        /// Gets the items that have item views.
        /// </summary>
        private IEnumerable<DataFormItem> GetViewItems()
        {
            // Group headers are left out, because only DataFormItem instances pass the type
            // filter.
            return this.itemViews.Select(view => view.DataFormItemBase).OfType<DataFormItem>();
        }

        /// <summary>
        /// Redraws the item views and applies the form's colours and label styles to the text input layouts.
        /// </summary>
        private void RedrawItemViews()
        {
            foreach (IDataFormItemView itemView in this.itemViews)
            {
                if (itemView is DataFormItemTextInputLayout textInputLayout)
                {
                    textInputLayout.UpdateSettings();
                    textInputLayout.UpdateLabelStyles();
                }

                (itemView as Core.SfView)?.InvalidateDrawable();
            }
        }

        /// <summary>
        /// Lays the items out again.
        /// </summary>
        private void UpdateLayout()
        {
            ((IDataFormInfo)this.dataForm).UpdateLayout();
        }

        /// <summary>
        /// Shows the app's changed item collection.
        /// </summary>
        private void OnDataFormItemsCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            // Changes before the form is loaded are ignored.
            if (!this.dataForm.IsLoaded)
            {
                return;
            }

            // Any change, whatever its action, rebuilds all the views.
            this.ClearDataFormItemsViews();
            if (this.dataForm.DataObject != null)
            {
                // Items are joined to the properties before their views are built, so new items
                // read the object's values.
                this.UpdateCustomDataFormItemsInfo(DataFormItemHelper.GetPropertyInfoCollection(this.dataForm.DataObject.GetType()));
            }

            this.GenerateEditorViews(this.dataForm.Items);
            this.UpdateLayout();
        }

        #endregion
    }
}
