/*
 * Hosts a bindable data form that builds editor items from a data object or from a caller-supplied
 * item collection, lays them out inside a vertical scroll container, and validates and commits the
 * edited values. The constructor creates the items manager, the layout and the scroll view. Items
 * are first generated during a measure pass, and are rebuilt when DataObject or Items change after
 * the control has loaded. Callbacks for style, color and layout settings pass their changes to the
 * items manager, most of them only once the form is loaded. Explicit interface members let the
 * manager and the layout read shared state, raise the form's events and drive scrolling.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Reflection;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Form control that owns one items manager, one layout and one scroll view for its lifetime;
    /// it exposes item and view state to its helpers through the item-info, form-info and theme
    /// interfaces.
    /// </summary>
    public class SfDataForm : Syncfusion.Maui.Core.SfView, IDataFormItemInfo, IDataFormInfo, Syncfusion.Maui.Themes.IParentThemeElement, Syncfusion.Maui.Themes.IThemeElement
    {
        #region Fields

        /// <summary>
        /// Builds and updates the item views; created once in InitiaizeDataForm and reached by the
        /// property callbacks through this field.
        /// </summary>
        private DataFormItemsManager? itemManager;

        /// <summary>
        /// Sole child added to the form; it hosts the layout and reports vertical scroll offsets
        /// back to it.
        /// </summary>
        private ScrollViewExt scrollView;

        /// <summary>
        /// Arranges item views inside the scroll view; its ViewPortSize is set in MeasureContent
        /// and used for every scroll calculation below.
        /// </summary>
        private DataFormLayout dataFormLayout;
        #endregion

        #region Constructor

        /// <summary>
        /// Order matters here: the scroll view has to exist before InitiaizeDataForm assigns its
        /// content and subscribes to its Scrolled event.
        /// </summary>
        public SfDataForm()
        {
            Syncfusion.Maui.Core.LicenseHelper.ValidateLicense(this, false, Syncfusion.Licensing.Platform.MAUI, string.Empty);
            // Loads the form's theme dictionary so the dynamic resource keys below can be looked
            // up; while a key cannot be found, the property keeps the value its default creator
            // gave it.
            Syncfusion.Maui.Themes.ThemeElement.InitializeThemeResources(this, "SfDataFormTheme");
            this.SetDynamicResource(EditorBorderColorProperty, "SfDataFormNormalEditorStroke");
            this.SetDynamicResource(DisabledEditorBorderColorProperty, "SfDataFormDisabledEditorStroke");
            this.SetDynamicResource(FocusedBorderColorProperty, "SfDataFormFocusedEditorStroke");
            this.SetDynamicResource(HintlabelTextColorProperty, "SfDataFormNormalLabelTextColor");
            this.scrollView = new ScrollViewExt();
            // Start alignment keeps the scroll view at the top of the form rather than stretched
            // or centred vertically.
            this.scrollView.VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.Start;
            this.InitiaizeDataForm();
            // These minimums are also the fallback size that MeasureContent uses when a constraint
            // is infinite, for example inside an unbounded stack.
            this.MinimumHeightRequest = 300;
            this.MinimumWidthRequest = 300;
        }
        #endregion

        #region GenerateDataFormItem Event

		/// <summary>
		/// Raised through IDataFormItemInfo.RaiseGenerateDataFormItemEvent, which hands the same
		/// args object back to the caller after the handlers have run.
		/// </summary>
		public event EventHandler<GenerateDataFormItemEventArgs> GenerateDataFormItem;
        #endregion

        #region ValidateProperty Event
		
		/// <summary>
		/// The manager can check CanRaiseValidatePropertyEvent first, so it can skip building event
		/// args when nobody is subscribed.
		/// </summary>
		public event EventHandler<DataFormValidatePropertyEventArgs> ValidateProperty;
        #endregion

        #region ValidateFormEvent

        /// <summary>
        /// Raised once at the end of the parameterless Validate, after every item has been checked,
        /// whatever the result.
        /// </summary>
        public event EventHandler<DataFormValidateFormEventArgs> ValidateForm;
        #endregion

        #region DependencyProperty
        
        /// <summary>
		/// Identifies the <see cref="DataObject"/> bindable property.
		/// </summary>
		public static readonly Microsoft.Maui.Controls.BindableProperty DataObjectProperty =
			Microsoft.Maui.Controls.BindableProperty.Create(nameof(DataObject), typeof(object), typeof(SfDataForm), default(object), propertyChanged: OnDataObjectChanged);

       
        /// <summary>
        /// Assigning a new object moves the PropertyChanged subscription from the old object to the
        /// new one; once the form is loaded, it also regenerates the items or refreshes their
        /// property info, depending on AutoGenerateItems.
        /// </summary>
        public object DataObject
        {
            get { return (object)GetValue(DataObjectProperty); }
            set { SetValue(DataObjectProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="Items"/> bindable property.
        /// </summary>
        public static readonly Microsoft.Maui.Controls.BindableProperty ItemsProperty =
            Microsoft.Maui.Controls.BindableProperty.Create(nameof(Items), typeof(ObservableCollection<DataFormViewItem>), typeof(SfDataForm), default(ObservableCollection<DataFormViewItem>), propertyChanged: OnDataFormItemsChanged);

        /// <summary>
        /// The constructor sets this to an empty collection. With AutoGenerateItems on,
        /// InitializeDataFormItems replaces it with the generated collection; with it off, the
        /// caller's collection is watched for changes through the manager.
        /// </summary>
        public ObservableCollection<DataFormViewItem> Items
        {
            get { return (ObservableCollection<DataFormViewItem>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }
        /// <summary>
		/// Identifies the <see cref="ColumnCount"/> bindable property.
		/// </summary>
		public static readonly Microsoft.Maui.Controls.BindableProperty ColumnCountProperty =
			Microsoft.Maui.Controls.BindableProperty.Create(nameof(ColumnCount), typeof(int), typeof(SfDataForm), 1, propertyChanged: OnDataFormColumnCountChanged);

     
        /// <summary>
        /// The default is 1; a change is passed to the manager only after the form has loaded and
        /// the manager exists.
        /// </summary>
        public int ColumnCount
        {
            get { return (int)GetValue(ColumnCountProperty); }
            set { SetValue(ColumnCountProperty, value); }
        }
        /// <summary>
		/// Identifies the <see cref="AutoGenerateItems"/> bindable property.
		/// </summary>
		public static readonly Microsoft.Maui.Controls.BindableProperty AutoGenerateItemsProperty =
			Microsoft.Maui.Controls.BindableProperty.Create(nameof(AutoGenerateItems), typeof(bool), typeof(SfDataForm), true);

      
        /// <summary>
        /// No change callback. The value is read when DataObject or Items change: true means a new
        /// DataObject causes full regeneration and Items assignments are ignored; false means
        /// caller-built items are kept.
        /// </summary>
        public bool AutoGenerateItems
        {
            get { return (bool)GetValue(AutoGenerateItemsProperty); }
            set { SetValue(AutoGenerateItemsProperty, value); }
        }
        /// <summary>
		/// Identifies the <see cref="IsReadOnly"/> bindable property.
		/// </summary>
		public static readonly Microsoft.Maui.Controls.BindableProperty IsReadOnlyProperty =
			Microsoft.Maui.Controls.BindableProperty.Create(nameof(IsReadOnly), typeof(bool), typeof(SfDataForm), false, propertyChanged: OnIsReadOnlyChanged);

      
        /// <summary>
        /// Toggling this reaches the manager only when default-layout item views already exist and
        /// the form is loaded; with none built, the flag just waits for generation.
        /// </summary>
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }
        /// <summary>
		/// Identifies the <see cref="CommitMode"/> bindable property.
		/// </summary>
		public static readonly Microsoft.Maui.Controls.BindableProperty CommitModeProperty =
			Microsoft.Maui.Controls.BindableProperty.Create(nameof(CommitMode), typeof(DataFormCommitMode), typeof(SfDataForm), DataFormCommitMode.LostFocus);

      
        /// <summary>
        /// Stored only; nothing in this class reads it, so any commit timing is decided wherever
        /// the mode is read.
        /// </summary>
        public DataFormCommitMode CommitMode
        {
            get { return (DataFormCommitMode)GetValue(CommitModeProperty); }
            set { SetValue(CommitModeProperty, value); }
        }
        /// <summary>
		/// Identifies the <see cref="ValidationMode"/> bindable property.
		/// </summary>
		public static readonly Microsoft.Maui.Controls.BindableProperty ValidationModeProperty =
			Microsoft.Maui.Controls.BindableProperty.Create(nameof(ValidationMode), typeof(DataFormValidationMode), typeof(SfDataForm), DataFormValidationMode.LostFocus);

      
        /// <summary>
        /// Stored only here, like CommitMode; Validate and Commit below run regardless of this
        /// mode.
        /// </summary>
        public DataFormValidationMode ValidationMode
        {
            get { return (DataFormValidationMode)GetValue(ValidationModeProperty); }
            set { SetValue(ValidationModeProperty, value); }
        }
        /// <summary>
		/// Identifies the <see cref="ItemsSourceProvider"/> bindable property.
		/// </summary>
		public static readonly Microsoft.Maui.Controls.BindableProperty ItemsSourceProviderProperty =
			Microsoft.Maui.Controls.BindableProperty.Create(nameof(ItemsSourceProvider), typeof(IDataFormSourceProvider), typeof(SfDataForm), default(IDataFormSourceProvider), propertyChanged: null);

      
        /// <summary>
        /// Stored without a change callback; swapping the provider does not by itself rebuild any
        /// editor here.
        /// </summary>
        public IDataFormSourceProvider ItemsSourceProvider
        {
            get { return (IDataFormSourceProvider)GetValue(ItemsSourceProviderProperty); }
            set { SetValue(ItemsSourceProviderProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="EditorTextStyle"/> bindable property.
        /// </summary>
        public static readonly Microsoft.Maui.Controls.BindableProperty EditorTextStyleProperty =
            Microsoft.Maui.Controls.BindableProperty.Create(nameof(EditorTextStyle), typeof(DataFormTextStyle), typeof(SfDataForm), default(DataFormTextStyle), propertyChanged: OnEditorTextStyleChanged, defaultValueCreator: (b) => new DataFormTextStyle { TextColor = Microsoft.Maui.Graphics.Color.FromArgb("1C1B1F"), FontSize = -1 });
        
        /// <summary>
        /// The default creator makes a separate style object for each form instance, so changing
        /// one form's default style does not affect another form.
        /// </summary>
        public DataFormTextStyle EditorTextStyle
        {
            get { return (DataFormTextStyle)GetValue(EditorTextStyleProperty); }
            set { SetValue(EditorTextStyleProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="LabelTextStyle"/> bindable property.
        /// </summary>
        public static readonly Microsoft.Maui.Controls.BindableProperty LabelTextStyleProperty =
            Microsoft.Maui.Controls.BindableProperty.Create(nameof(LabelTextStyle), typeof(DataFormTextStyle), typeof(SfDataForm), default(DataFormTextStyle), propertyChanged: OnLabelTextStyleChanged, defaultValueCreator: (b) => new DataFormTextStyle { TextColor = Microsoft.Maui.Graphics.Color.FromArgb("49454F"), FontSize = -1 });
        
        /// <summary>
        /// Replacing the whole style reparents it and rewires its PropertyChanged event; once the
        /// form is loaded, every label is refreshed.
        /// </summary>
        public DataFormTextStyle LabelTextStyle
        {
            get { return (DataFormTextStyle)GetValue(LabelTextStyleProperty); }
            set { SetValue(LabelTextStyleProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="ErrorLabelTextStyle"/> bindable property.
        /// </summary>
        public static readonly Microsoft.Maui.Controls.BindableProperty ErrorLabelTextStyleProperty =
            Microsoft.Maui.Controls.BindableProperty.Create(nameof(ErrorLabelTextStyle), typeof(DataFormTextStyle), typeof(SfDataForm), default(DataFormTextStyle), propertyChanged: OnValidMessageAndErrorLabelChanged, defaultValueCreator: (b) => new DataFormTextStyle { TextColor = Microsoft.Maui.Graphics.Color.FromArgb("B3261E"), FontSize = 12 });
        
        /// <summary>
        /// Shares its change callback and its per-property handler with ValidMessageLabelTextStyle,
        /// so a change to either one refreshes both kinds of message label together.
        /// </summary>
        public DataFormTextStyle ErrorLabelTextStyle
        {
            get { return (DataFormTextStyle)GetValue(ErrorLabelTextStyleProperty); }
            set { SetValue(ErrorLabelTextStyleProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="ValidMessageLabelTextStyle"/> bindable property.
        /// </summary>
        public static readonly Microsoft.Maui.Controls.BindableProperty ValidMessageLabelTextStyleProperty =
            Microsoft.Maui.Controls.BindableProperty.Create(nameof(ValidMessageLabelTextStyle), typeof(DataFormTextStyle), typeof(SfDataForm), default(DataFormTextStyle), propertyChanged: OnValidMessageAndErrorLabelChanged, defaultValueCreator: (b) => new DataFormTextStyle { TextColor = Microsoft.Maui.Graphics.Color.FromArgb("205107"), FontSize = 12 });
        
        /// <summary>
        /// Same callback path as ErrorLabelTextStyle.
        /// </summary>
        public DataFormTextStyle ValidMessageLabelTextStyle
        {
            get { return (DataFormTextStyle)GetValue(ValidMessageLabelTextStyleProperty); }
            set { SetValue(ValidMessageLabelTextStyleProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="DefaultLayoutSettings"/> bindable property.
        /// </summary>
        public static readonly Microsoft.Maui.Controls.BindableProperty DefaultLayoutSettingsProperty =
            Microsoft.Maui.Controls.BindableProperty.Create(nameof(DefaultLayoutSettings), typeof(DataFormDefaultLayoutSettings), typeof(SfDataForm), default(DataFormDefaultLayoutSettings), propertyChanged: OnDefaultLayoutSettingsChanged, defaultValueCreator: (b) => new DataFormDefaultLayoutSettings { LabelPosition = DataFormLabelPosition.Left, LabelWidth = DataFormViewHelper.GetDefaultLabelWidth(), EditorWidth = DataFormViewHelper.GetDefaultEditorWidth() });
        
        /// <summary>
        /// The default creator builds left-positioned labels, with widths taken from the view
        /// helper, new for each form instance.
        /// </summary>
        public DataFormDefaultLayoutSettings DefaultLayoutSettings
        {
            get { return (DataFormDefaultLayoutSettings)GetValue(DefaultLayoutSettingsProperty); }
            set { SetValue(DefaultLayoutSettingsProperty, value); }
        }
        /// <summary>
		/// Identifies the <see cref="LayoutType"/> bindable property.
		/// </summary>
		public static readonly Microsoft.Maui.Controls.BindableProperty LayoutTypeProperty =
			Microsoft.Maui.Controls.BindableProperty.Create(nameof(LayoutType), typeof(DataFormLayoutType), typeof(SfDataForm), DataFormLayoutType.Default);

      
        /// <summary>
        /// MeasureContent checks this to decide which view list, default item views or
        /// text-input-layout views, must be empty before it triggers generation.
        /// </summary>
        public DataFormLayoutType LayoutType
        {
            get { return (DataFormLayoutType)GetValue(LayoutTypeProperty); }
            set { SetValue(LayoutTypeProperty, value); }
        }
        /// <summary>
		/// Identifies the <see cref="TextInputLayoutSettings"/> bindable property.
		/// </summary>
		public static readonly Microsoft.Maui.Controls.BindableProperty TextInputLayoutSettingsProperty =
			Microsoft.Maui.Controls.BindableProperty.Create(nameof(TextInputLayoutSettings), typeof(TextInputLayoutSettings), typeof(SfDataForm), default(TextInputLayoutSettings), propertyChanged: OnTextInputLayoutSettingsChanged, defaultValueCreator: (b) => new TextInputLayoutSettings { ContainerType = TextInputLayoutContainerType.Outlined ,ShowHelperText = true });

      
        /// <summary>
        /// Its default is an outlined container with helper text shown; only ContainerType changes
        /// are passed on to existing items.
        /// </summary>
        public TextInputLayoutSettings TextInputLayoutSettings
        {
            get { return (TextInputLayoutSettings)GetValue(TextInputLayoutSettingsProperty); }
            set { SetValue(TextInputLayoutSettingsProperty, value); }
        }
        /// <summary>
		/// Identifies the <see cref="ItemManager"/> bindable property.
		/// </summary>
		public static readonly Microsoft.Maui.Controls.BindableProperty ItemManagerProperty =
			Microsoft.Maui.Controls.BindableProperty.Create(nameof(ItemManager), typeof(DataFormItemManager), typeof(SfDataForm), default(DataFormItemManager), propertyChanged: null);

      
        /// <summary>
        /// A public bindable slot separate from the private itemManager field, which is the object
        /// the form actually drives; nothing in this class reads this value.
        /// </summary>
        public DataFormItemManager ItemManager
        {
            get { return (DataFormItemManager)GetValue(ItemManagerProperty); }
            set { SetValue(ItemManagerProperty, value); }
        }
        /// <summary>
		/// Identifies the <see cref="GroupHeaderTemplate"/> bindable property.
		/// </summary>
		public static readonly Microsoft.Maui.Controls.BindableProperty GroupHeaderTemplateProperty =
			Microsoft.Maui.Controls.BindableProperty.Create(nameof(GroupHeaderTemplate), typeof(Microsoft.Maui.Controls.DataTemplate), typeof(SfDataForm), default(Microsoft.Maui.Controls.DataTemplate), propertyChanged: null);

      
        /// <summary>
        /// Stored only; nothing in this class reads it.
        /// </summary>
        public Microsoft.Maui.Controls.DataTemplate GroupHeaderTemplate
        {
            get { return (Microsoft.Maui.Controls.DataTemplate)GetValue(GroupHeaderTemplateProperty); }
            set { SetValue(GroupHeaderTemplateProperty, value); }
        }
        /// <summary>
		/// Identifies the <see cref="DisabledEditorBorderColor"/> bindable property.
		/// </summary>
		internal static readonly Microsoft.Maui.Controls.BindableProperty DisabledEditorBorderColorProperty =
			Microsoft.Maui.Controls.BindableProperty.Create(nameof(DisabledEditorBorderColor), typeof(Microsoft.Maui.Graphics.Color), typeof(SfDataForm), propertyChanged: OnEditorBorderStrokeChanged,defaultValueCreator:(b)=> Microsoft.Maui.Graphics.Color.FromArgb("#611c1b1f"));
	
		/// <summary>
		/// Bound to a theme key in the constructor; it shares OnEditorBorderStrokeChanged with
		/// EditorBorderColor, so either change restrokes every editor border.
		/// </summary>
		internal Microsoft.Maui.Graphics.Color DisabledEditorBorderColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(DisabledEditorBorderColorProperty); }
            set { SetValue(DisabledEditorBorderColorProperty, value); }
        }
        /// <summary>
		/// Identifies the <see cref="EditorBorderColor"/> bindable property.
		/// </summary>
		internal static readonly Microsoft.Maui.Controls.BindableProperty EditorBorderColorProperty =
			Microsoft.Maui.Controls.BindableProperty.Create(nameof(EditorBorderColor), typeof(Microsoft.Maui.Graphics.Color), typeof(SfDataForm), propertyChanged: OnEditorBorderStrokeChanged, defaultValueCreator: (b) => Microsoft.Maui.Graphics.Color.FromArgb("#49454F"));

       
        /// <summary>
        /// Resolved from the normal editor stroke theme key; the manager reads it through
        /// IDataFormInfo.EditorBorderColor.
        /// </summary>
        internal Microsoft.Maui.Graphics.Color EditorBorderColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(EditorBorderColorProperty); }
            set { SetValue(EditorBorderColorProperty, value); }
        }
        /// <summary>
		/// Identifies the <see cref="FocusedBorderColor"/> bindable property.
		/// </summary>
		internal static readonly Microsoft.Maui.Controls.BindableProperty FocusedBorderColorProperty =
			Microsoft.Maui.Controls.BindableProperty.Create(nameof(FocusedBorderColor), typeof(Microsoft.Maui.Graphics.Color), typeof(SfDataForm), propertyChanged: OnEditorFocusedBorderStrokeChanged, defaultValueCreator: (b) => Microsoft.Maui.Graphics.Color.FromArgb("#6750A4"));

       
        /// <summary>
        /// Resolved from the focused stroke theme key; a change calls only the focused-border
        /// update on the manager.
        /// </summary>
        internal Microsoft.Maui.Graphics.Color FocusedBorderColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(FocusedBorderColorProperty); }
            set { SetValue(FocusedBorderColorProperty, value); }
        }
        /// <summary>
		/// Identifies the <see cref="HintlabelTextColor"/> bindable property.
		/// </summary>
		internal static readonly Microsoft.Maui.Controls.BindableProperty HintlabelTextColorProperty =
			Microsoft.Maui.Controls.BindableProperty.Create(nameof(HintlabelTextColor), typeof(Microsoft.Maui.Graphics.Color), typeof(SfDataForm), propertyChanged: OnHintLabelTextColorChanged, defaultValueCreator: (b) => Microsoft.Maui.Graphics.Color.FromArgb("#49454F"));

       
        /// <summary>
        /// Resolved from the label text color theme key and passed to the manager's hint label
        /// refresh.
        /// </summary>
        internal Microsoft.Maui.Graphics.Color HintlabelTextColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(HintlabelTextColorProperty); }
            set { SetValue(HintlabelTextColorProperty, value); }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Set to true when the control theme changes and exposed read-only through IDataFormInfo,
        /// so helpers can tell whether theme values were applied.
        /// </summary>
        internal bool IsAppliedTheme { get; set; }
        #endregion

        #region Public Methods

        /// <summary>
        /// Maps one property name to a built-in editor type; like the other overloads, it does
        /// nothing if the manager is missing.
        /// </summary>
        public void RegisterEditor(string propertyName, DataFormEditorType editor)
        {
            this.itemManager?.RegisterPropertyEditor(propertyName, editor);
        }

        /// <summary>
        /// Maps every property of the given type to a built-in editor, rather than a single named
        /// property.
        /// </summary>
        public void RegisterEditor(Type type, DataFormEditorType editor)
        {
            this.itemManager?.RegisterTypeEditor(type, editor);
        }

        /// <summary>
        /// Registers a caller-supplied editor implementation for one property name.
        /// </summary>
        public void RegisterEditor(string propertyName, IDataFormEditor editor)
        {
            this.itemManager?.RegisterCustomEditor(propertyName, editor);
        }

        /// <summary>
        /// Checks every top-level item, and every child of each group, and returns false if any of
        /// them fails.
        /// </summary>
        public bool Validate()
        {
            bool isValid = true;
            // The loop keeps going after a failure, so every item gets validated instead of
            // stopping at the first invalid one.
            foreach (DataFormViewItem item in this.Items)
            {
                // Group items are checked through their child collection; any other view item that
                // is not a DataFormItem, for example a plain view item, is skipped.
                if (item.IsGroup && item is DataFormGroupItem groupItem)
                {
                    if (!DataFormItemHelper.ValidateDataFormGroupItem(groupItem.Items, this))
                    {
                        isValid = false;
                    }
                }
                else if (item is DataFormItem dataFormItem)
                {
                    if (!DataFormItemHelper.ValidateDataFormItem(dataFormItem, this))
                    {
                        isValid = false;
                    }
                }
            }

            // The event args are built from the form's current state after validation has run, so
            // handlers see the results of this pass.
            if (this.ValidateForm != null)
            {
                DataFormValidateFormEventArgs validateFormEventArgs = DataFormItemHelper.GetValidateFormEventArgDetails(this);
                this.ValidateForm(this, validateFormEventArgs);
            }

            return isValid;
        }

        /// <summary>
        /// Validates only the named properties and does not raise ValidateForm; an empty list
        /// returns true.
        /// </summary>
        public bool Validate(List<string> propertyName)
        {
            bool isValid = true;
            foreach (string name in propertyName)
            {
                DataFormItem dataFormItem = DataFormItemHelper.GetDataFormItem(this, name);
                // A name with no matching item is skipped and does not count as a failure.
                if (dataFormItem != null && !DataFormItemHelper.ValidateDataFormItem(dataFormItem, this))
                {
                    isValid = false;
                }
            }

            return isValid;
        }

        public DataFormGroupItem GetDataFormGroupItem(string groupName)
        {
            return DataFormViewHelper.GetDataFormGroupItem(this, groupName);
        }

        public DataFormItem GetDataFormItem(string propertyName)
        {
            return DataFormItemHelper.GetDataFormItem(this, propertyName);
        }

        /// <summary>
        /// Runs a full Validate first, which also raises ValidateForm, then commits every item; the
        /// validation result is not consulted before committing.
        /// </summary>
        public void Commit()
        {
            this.Validate();
            foreach (DataFormViewItem item in this.Items)
            {
                if (item.IsGroup && item is DataFormGroupItem groupItem)
                {
                    DataFormItemHelper.CommitDataFormGroupItem(groupItem.Items);
                }
                else
                {
                    // Any non-group view item goes to the item-level commit helper, including
                    // items that the Validate loop skipped.
                    DataFormItemHelper.CommitDataFormItem(item);
                }
            }
        }

        /// <summary>
        /// Rebuilds one editor's displayed value from its item; this is the path that model
        /// PropertyChanged notifications take.
        /// </summary>
        public void UpdateEditor(string propertyName)
        {
            DataFormItem dataFormItem = DataFormItemHelper.GetDataFormItem(this, propertyName);
            // No-op until the item's editor view and editor base both exist, for example before
            // generation or for a name with no item.
            if (dataFormItem != null && dataFormItem.DataFormEditorView != null && dataFormItem.DataFormEditorBase is IDataFormEditorBase editor)
            {
                editor.UpdateEditorView(dataFormItem, dataFormItem.DataFormEditorView);
            }
        }

        /// <summary>
        /// Quietly does nothing before the layout and manager exist; after that it resolves the
        /// field to an index and scrolls just enough to show it.
        /// </summary>
        public void ScrollTo(string fieldName)
        {
            if (this.dataFormLayout == null || this.itemManager == null)
                return;

            int index = DataFormItemHelper.GetItemIndex(fieldName, this.itemManager.TextInputLayoutsView, this.itemManager.DataFormItemsView);
            // A negative index means the field is not in either visible view list, so the
            // manager's list of items that are not shown is searched instead.
            if (index < 0)
            {
                index = this.itemManager.GetInvisibleItemIndex(fieldName);
            }

            this.ScrollToItem(index);
        }
        #endregion

        #region Override Methods

        /// <summary>
        /// The style and settings objects are not children in the visual tree, so the form's
        /// binding context is pushed into each one by hand, letting bindings set on them resolve
        /// against the same context.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (this.EditorTextStyle != null)
            {
                Microsoft.Maui.Controls.BindableObject.SetInheritedBindingContext(this.EditorTextStyle, this.BindingContext);
            }

            if (this.LabelTextStyle != null)
            {
                Microsoft.Maui.Controls.BindableObject.SetInheritedBindingContext(this.LabelTextStyle, this.BindingContext);
            }

            if (this.ErrorLabelTextStyle != null)
            {
                Microsoft.Maui.Controls.BindableObject.SetInheritedBindingContext(this.ErrorLabelTextStyle, this.BindingContext);
            }

            if (this.ValidMessageLabelTextStyle != null)
            {
                Microsoft.Maui.Controls.BindableObject.SetInheritedBindingContext(this.ValidMessageLabelTextStyle, this.BindingContext);
            }

            if (this.DefaultLayoutSettings != null)
            {
                Microsoft.Maui.Controls.BindableObject.SetInheritedBindingContext(this.DefaultLayoutSettings, this.BindingContext);
            }

            if (this.TextInputLayoutSettings != null)
            {
                Microsoft.Maui.Controls.BindableObject.SetInheritedBindingContext(this.TextInputLayoutSettings, this.BindingContext);
            }

            // Generated items get the same context, so bindings inside individual items keep
            // working after the context changes.
            this.SetItemsBindingContext();
        }

        /// <summary>
        /// Reports the whole available size, or the minimum size on an unbounded axis, and builds
        /// the items and layout children on demand.
        /// </summary>
        protected override Microsoft.Maui.Graphics.Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            // An infinite constraint falls back to the minimum request: with the default settings,
            // an unbounded height in a vertical stack measures as 300.
            double width = double.IsFinite(widthConstraint) ? widthConstraint : this.MinimumWidthRequest;
            double height = double.IsFinite(heightConstraint) ? heightConstraint : this.MinimumHeightRequest;

            // Generation runs from measuring only while the manager has built neither view list;
            // once either list exists, this is skipped, and later rebuilds come from the
            // DataObject and Items callbacks.
            if (this.itemManager == null || (this.itemManager.DataFormItemsView == null && this.itemManager.TextInputLayoutsView == null &&
                ((this.LayoutType == DataFormLayoutType.Default && (this.itemManager.DataFormItemsView == null || this.itemManager.DataFormItemsView.Count == 0)) ||
                (this.LayoutType == DataFormLayoutType.TextInputLayout && (this.itemManager.TextInputLayoutsView == null || this.itemManager.TextInputLayoutsView.Count == 0)))))
            {
                this.InitializeDataFormItems();
            }

            // Layout children are rebuilt when there are items and the layout is either empty or
            // was sized for a different viewport, for example after a width change from 400 to
            // 800.
            if (this.Items?.Count > 0 && this.dataFormLayout != null &&
                (this.dataFormLayout.Children.Count == 0 || this.dataFormLayout.ViewPortSize.Height != height || this.dataFormLayout.ViewPortSize.Width != width))
            {
                // The new viewport is stored before the children are added, so AddLayoutChildren
                // works with the size being measured.
                this.dataFormLayout.ViewPortSize = new Microsoft.Maui.Graphics.Size(width, height);
                this.dataFormLayout.AddLayoutChildren(false);
            }

            foreach (Microsoft.Maui.IView child in this.Children)
            {
                child.Measure(width, height);
            }

            // Returns the constraint size rather than the content size, so the form fills its slot
            // and its content scrolls inside it.
            return new Microsoft.Maui.Graphics.Size(width, height);
        }
        #endregion

        #region Property Changed Methods

        /// <summary>
        /// The model subscription is moved even before load, so editors follow model changes from
        /// the start; regeneration waits for load, because the first measure pass generates the
        /// items anyway.
        /// </summary>
        private static void OnDataObjectChanged(Microsoft.Maui.Controls.BindableObject bindable, object oldValue, object newValue)
        {
            SfDataForm dataForm = bindable as SfDataForm;
            if (dataForm != null)
            {
                if (oldValue is INotifyPropertyChanged oldObject)
                {
                    oldObject.PropertyChanged -= dataForm.OnDataFormItemPropertyChanged;
                }

                if (newValue is INotifyPropertyChanged newObject)
                {
                    newObject.PropertyChanged += dataForm.OnDataFormItemPropertyChanged;
                }
            }

            if (dataForm == null || !dataForm.IsLoaded)
                return;

            // With caller-built items, a new object only refreshes the property metadata of its
            // runtime type, and the existing items are kept.
            if (!dataForm.AutoGenerateItems && dataForm.itemManager != null)
            {
                if (dataForm.DataObject != null)
                {
                    List<PropertyInfo> propertyInfos = DataFormItemHelper.GetPropertyInfoCollection(dataForm.DataObject.GetType());
                    if (propertyInfos != null)
                    {
                        dataForm.itemManager.UpdateCustomDataFormItemsInfo(propertyInfos);
                    }
                }
            }
            else
            {
                dataForm.itemManager?.ClearDataFormItemsViews();
                dataForm.InitializeDataFormItems();
                dataForm.dataFormLayout?.UpdateLayout();
            }
        }

        /// <summary>
        /// Replacing the editor style detaches the old one, so its later edits no longer reach this
        /// form, and attaches the new one.
        /// </summary>
        private static void OnEditorTextStyleChanged(Microsoft.Maui.Controls.BindableObject bindable, object oldValue, object newValue)
        {
            SfDataForm dataForm = bindable as SfDataForm;
            if (dataForm == null)
                return;

            if (oldValue is DataFormTextStyle oldStyle)
            {
                oldStyle.Parent = null;
                oldStyle.PropertyChanged -= dataForm.OnEditorTextStylePropertyChanged;
            }

            if (newValue is DataFormTextStyle newStyle)
            {
                newStyle.Parent = dataForm;
                newStyle.PropertyChanged += dataForm.OnEditorTextStylePropertyChanged;
            }

            if (dataForm.itemManager == null || !dataForm.IsLoaded)
                return;

            // A whole-style replacement passes an empty name, whereas the per-property handler
            // passes the name of the property that changed.
            dataForm.itemManager.UpdateEditorTextStyle(string.Empty);
        }

        /// <summary>
        /// Same detach-then-attach pattern as the editor style; it ends in a full label refresh.
        /// </summary>
        private static void OnLabelTextStyleChanged(Microsoft.Maui.Controls.BindableObject bindable, object oldValue, object newValue)
        {
            SfDataForm dataForm = bindable as SfDataForm;
            if (dataForm == null)
                return;

            if (oldValue is DataFormTextStyle oldStyle)
            {
                oldStyle.Parent = null;
                oldStyle.PropertyChanged -= dataForm.OnLabelTextStylePropertyChanged;
            }

            if (newValue is DataFormTextStyle newStyle)
            {
                newStyle.Parent = dataForm;
                newStyle.PropertyChanged += dataForm.OnLabelTextStylePropertyChanged;
            }

            if (dataForm.itemManager == null || !dataForm.IsLoaded)
                return;

            dataForm.itemManager.UpdateLabelTextStyle();
        }

        /// <summary>
        /// Serves both ErrorLabelTextStyle and ValidMessageLabelTextStyle, so swapping either one
        /// re-applies both message label styles.
        /// </summary>
        private static void OnValidMessageAndErrorLabelChanged(Microsoft.Maui.Controls.BindableObject bindable, object oldValue, object newValue)
        {
            SfDataForm dataForm = bindable as SfDataForm;
            if (dataForm == null)
                return;

            if (oldValue is DataFormTextStyle oldStyle)
            {
                oldStyle.Parent = null;
                oldStyle.PropertyChanged -= dataForm.OnValidMessageAndErrorLabelPropertyChanged;
            }

            if (newValue is DataFormTextStyle newStyle)
            {
                newStyle.Parent = dataForm;
                newStyle.PropertyChanged += dataForm.OnValidMessageAndErrorLabelPropertyChanged;
            }

            if (dataForm.itemManager == null || !dataForm.IsLoaded)
                return;

            dataForm.itemManager.UpdateValidMessageAndErrorLabelStyle();
        }

        /// <summary>
        /// Shared by the normal and disabled border colors; skipped before load, because border
        /// colors are read when editors are generated.
        /// </summary>
        private static void OnEditorBorderStrokeChanged(Microsoft.Maui.Controls.BindableObject bindable, object oldValue, object newValue)
        {
            SfDataForm dataForm = bindable as SfDataForm;
            if (dataForm == null || dataForm.itemManager == null || !dataForm.IsLoaded)
                return;

            dataForm.itemManager.UpdateEditorBorderStroke();
        }

        private static void OnEditorFocusedBorderStrokeChanged(Microsoft.Maui.Controls.BindableObject bindable, object oldValue, object newValue)
        {
            SfDataForm dataForm = bindable as SfDataForm;
            if (dataForm == null || dataForm.itemManager == null || !dataForm.IsLoaded)
                return;

            dataForm.itemManager.UpdateEditorFocusedBorderStroke();
        }

        /// <summary>
        /// Runs when HintlabelTextColor changes, including when the theme resource assigned in the
        /// constructor resolves to a new value.
        /// </summary>
        private static void OnHintLabelTextColorChanged(Microsoft.Maui.Controls.BindableObject bindable, object oldValue, object newValue)
        {
            SfDataForm dataForm = bindable as SfDataForm;
            if (dataForm == null || dataForm.itemManager == null || !dataForm.IsLoaded)
                return;

            dataForm.itemManager.UpdateHintLabelTextStyle();
        }

        /// <summary>
        /// Returns early while AutoGenerateItems is true; this is how the constructor's empty
        /// collection and the generated collection get past the callback without rewiring or
        /// regenerating anything.
        /// </summary>
        private static void OnDataFormItemsChanged(Microsoft.Maui.Controls.BindableObject bindable, object oldValue, object newValue)
        {
            SfDataForm dataForm = bindable as SfDataForm;
            if (dataForm == null || dataForm.itemManager == null || dataForm.AutoGenerateItems)
                return;

            // The manager moves its collection-changed handler from the old collection to the new
            // one, so adding or removing caller items updates the views.
            if (oldValue is INotifyCollectionChanged oldCollection)
            {
                dataForm.itemManager.UnWireDateFormItemsCollectionChanged(oldCollection);
            }

            if (newValue is INotifyCollectionChanged newCollection)
            {
                dataForm.itemManager.WireDateFormItemsCollectionChanged(newCollection);
            }

            // Only a different collection instance, assigned after load, triggers a full rebuild;
            // before load, the first measure pass handles it.
            if (oldValue != newValue && dataForm.IsLoaded)
            {
                dataForm.itemManager.ClearDataFormItemsViews();
                dataForm.InitializeDataFormItems();
                dataForm.dataFormLayout?.UpdateLayout();
            }
        }

        private static void OnDataFormColumnCountChanged(Microsoft.Maui.Controls.BindableObject bindable, object oldValue, object newValue)
        {
            SfDataForm dataForm = bindable as SfDataForm;
            if (dataForm == null || dataForm.itemManager == null || !dataForm.IsLoaded)
                return;

            dataForm.itemManager.UpdateDataFormColumnCount();
        }

        private static void OnIsReadOnlyChanged(Microsoft.Maui.Controls.BindableObject bindable, object oldValue, object newValue)
        {
            SfDataForm dataForm = bindable as SfDataForm;
            // Skipped while no default-layout item views exist, so a read-only flag set early is
            // left to item generation.
            if (dataForm == null || dataForm.itemManager == null || dataForm.itemManager.DataFormItemsView == null || dataForm.itemManager.DataFormItemsView.Count == 0 || !dataForm.IsLoaded)
                return;

            dataForm.itemManager.UpdateDataFormReadOnly();
        }

        private static void OnDefaultLayoutSettingsChanged(Microsoft.Maui.Controls.BindableObject bindable, object oldValue, object newValue)
        {
            SfDataForm dataForm = bindable as SfDataForm;
            // Before default-layout item views exist, nothing here is rewired; in that case
            // WireEvent subscribes to the settings object at first generation.
            if (dataForm == null || dataForm.itemManager == null || dataForm.itemManager.DataFormItemsView == null || dataForm.itemManager.DataFormItemsView.Count == 0 || !dataForm.IsLoaded)
                return;

            if (oldValue is DataFormDefaultLayoutSettings oldSettings)
            {
                // Clearing the old settings' binding context and handler keeps it from driving
                // this form after it has been replaced.
                oldSettings.BindingContext = null;
                oldSettings.PropertyChanged -= dataForm.OnDefaultLayoutSettingsPropertyChanged;
            }

            if (newValue is DataFormDefaultLayoutSettings newSettings)
            {
                Microsoft.Maui.Controls.BindableObject.SetInheritedBindingContext(newSettings, dataForm.BindingContext);
                newSettings.PropertyChanged += dataForm.OnDefaultLayoutSettingsPropertyChanged;
            }

            dataForm.itemManager.UpdateItemDefaultLayoutSetting();
        }

        private static void OnTextInputLayoutSettingsChanged(Microsoft.Maui.Controls.BindableObject bindable, object oldValue, object newValue)
        {
            SfDataForm dataForm = bindable as SfDataForm;
            // Same guard as the default settings, but it checks the text-input-layout view list.
            if (dataForm == null || dataForm.itemManager == null || dataForm.itemManager.TextInputLayoutsView == null || dataForm.itemManager.TextInputLayoutsView.Count == 0 || !dataForm.IsLoaded)
                return;

            if (oldValue is TextInputLayoutSettings oldSettings)
            {
                oldSettings.BindingContext = null;
                oldSettings.PropertyChanged -= dataForm.OnTextInputLayoutSettingsPropertyChanged;
            }

            if (newValue is TextInputLayoutSettings newSettings)
            {
                Microsoft.Maui.Controls.BindableObject.SetInheritedBindingContext(newSettings, dataForm.BindingContext);
                newSettings.PropertyChanged += dataForm.OnTextInputLayoutSettingsPropertyChanged;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Any label style property change refreshes all labels, whichever property changed.
        /// </summary>
        private void OnLabelTextStylePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.itemManager?.UpdateLabelTextStyle();
        }

        private void OnEditorTextStylePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Passes the changed property name through, so the manager can limit its update to
            // that aspect of the editor text.
            this.itemManager?.UpdateEditorTextStyle(e.PropertyName);
        }

        private void OnValidMessageAndErrorLabelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.itemManager?.UpdateValidMessageAndErrorLabelStyle();
        }

        private void OnDataFormItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A notification with a null name, which signals that many properties changed,
            // refreshes nothing; a name with no matching item is a no-op inside UpdateEditor.
            if (e?.PropertyName != null)
            {
                this.UpdateEditor(e.PropertyName);
            }
        }

        /// <summary>
        /// The manager is created before Items is assigned so that the Items callback finds it; the
        /// scroll view, holding the layout, becomes the form's only child.
        /// </summary>
        private void InitiaizeDataForm()
        {
            this.itemManager = new DataFormItemsManager(this);
            this.dataFormLayout = new DataFormLayout(this);
            this.scrollView.Content = this.dataFormLayout;
            this.Items = new ObservableCollection<DataFormViewItem>();
            this.Add(this.scrollView);
            this.scrollView.Scrolled += this.OnScrollViewScrolled;
        }

        /// <summary>
        /// Subscribes to the style objects, replaces Items with the generated collection, gives the
        /// items the binding context, then builds the editor views; the context comes before the
        /// views so that bindings are ready when the editors are created.
        /// </summary>
        private void InitializeDataFormItems()
        {
            if (this.itemManager == null)
                return;

            this.WireEvent();
            this.Items = this.itemManager.GenerateDataFormItems(this.DataObject);
            this.SetItemsBindingContext();
            this.itemManager.GenerateEditorViews(this.Items);
        }

        private void SetItemsBindingContext()
        {
            if (this.Items != null && this.Items.Count > 0)
            {
                foreach (DataFormViewItem item in this.Items)
                {
                    Microsoft.Maui.Controls.BindableObject.SetInheritedBindingContext(item, this.BindingContext);
                }
            }
        }

        /// <summary>
        /// Subscribes to the layout settings only while the default item view list has not been
        /// built, that is, at first generation, and to the four text styles on each call.
        /// </summary>
        private void WireEvent()
        {
            if (this.itemManager != null && this.itemManager.DataFormItemsView == null)
            {
                if (this.DefaultLayoutSettings != null)
                {
                    this.DefaultLayoutSettings.PropertyChanged += this.OnDefaultLayoutSettingsPropertyChanged;
                }

                if (this.TextInputLayoutSettings != null)
                {
                    this.TextInputLayoutSettings.PropertyChanged += this.OnTextInputLayoutSettingsPropertyChanged;
                }
            }

            if (this.LabelTextStyle != null)
            {
                this.LabelTextStyle.PropertyChanged += this.OnLabelTextStylePropertyChanged;
            }

            if (this.EditorTextStyle != null)
            {
                this.EditorTextStyle.PropertyChanged += this.OnEditorTextStylePropertyChanged;
            }

            if (this.ValidMessageLabelTextStyle != null)
            {
                this.ValidMessageLabelTextStyle.PropertyChanged += this.OnValidMessageAndErrorLabelPropertyChanged;
            }

            if (this.ErrorLabelTextStyle != null)
            {
                this.ErrorLabelTextStyle.PropertyChanged += this.OnValidMessageAndErrorLabelPropertyChanged;
            }
        }

        /// <summary>
        /// Passes the vertical offset to the layout, which uses it to decide which children to
        /// update.
        /// </summary>
        private void OnScrollViewScrolled(object sender, Microsoft.Maui.Controls.ScrolledEventArgs e)
        {
            this.dataFormLayout?.UpdateScrollChange(e.ScrollY);
        }

        private void OnDefaultLayoutSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.itemManager?.UpdateItemDefaultLayoutSetting();
        }

        /// <summary>
        /// Only ContainerType is acted on; other TextInputLayoutSettings changes do not update
        /// existing items from here.
        /// </summary>
        private void OnTextInputLayoutSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ContainerType")
            {
                this.itemManager?.UpdateItemTextInputLayoutSetting(this.TextInputLayoutSettings.ContainerType);
            }
        }

        /// <summary>
        /// Scrolls, without animation, the minimum needed to show the item at this index; the
        /// scroll is started but not awaited.
        /// </summary>
        private void ScrollToItem(int currentIndex)
        {
            if (this.dataFormLayout == null)
                return;

            double itemEndPosition = 0;
            double itemStartPosition = 0;
            DataFormViewHelper.GetItemYPosition(this, this.dataFormLayout.ViewPortSize.Width, ref itemEndPosition, ref itemStartPosition, currentIndex);
            // An item whose bottom is below the viewport is scrolled up until its bottom edge
            // meets the bottom of the viewport: with a viewport height of 500, ScrollY 0 and an
            // item spanning 600 to 700, 700 - 500 = 200 > 0, so it scrolls to 200.
            if (itemEndPosition - this.dataFormLayout.ViewPortSize.Height > this.scrollView.ScrollY)
            {
                this.scrollView.ScrollToAsync(this.scrollView.ScrollX, itemEndPosition - this.dataFormLayout.ViewPortSize.Height, false);
            }
            else if (this.scrollView.ScrollY > itemEndPosition)
            {
                this.scrollView.ScrollToAsync(this.scrollView.ScrollX, itemStartPosition, false);
            }
        }
        #endregion

        #region IDataFormItemInfo
        /// <summary>
        /// Null until the manager exists; the layout and helpers read the generated default item
        /// views through this.
        /// </summary>
        List<DataFormItemView> IDataFormItemInfo.DataFormItemsView { get => this.itemManager?.DataFormItemsView; } 
        
        List<DataFormItemTextInputLayout> IDataFormItemInfo.TextInputLayoutsView { get => this.itemManager?.TextInputLayoutsView; } 
        
        bool IDataFormInfo.IsAppliedTheme { get => this.IsAppliedTheme; } 
        
        Microsoft.Maui.Graphics.Color IDataFormInfo.DisabledEditorBorderColor { get => this.DisabledEditorBorderColor; }

        Microsoft.Maui.Graphics.Color IDataFormInfo.EditorBorderColor { get => this.EditorBorderColor; }

        Microsoft.Maui.Graphics.Color IDataFormInfo.FocusedBorderColor { get => this.FocusedBorderColor; }

        Microsoft.Maui.Graphics.Color IDataFormInfo.HintlabelTextColor { get => this.HintlabelTextColor; }

        /// <summary>
        /// Returns the same args instance, so the manager can read any changes the handlers made
        /// before it builds the item.
        /// </summary>
        GenerateDataFormItemEventArgs IDataFormItemInfo.RaiseGenerateDataFormItemEvent(GenerateDataFormItemEventArgs args)
        {
            if(this.GenerateDataFormItem != null)
            {
                this.GenerateDataFormItem(this, args);
            }
            return args;
        }

        /// <summary>
        /// Lets callers skip building validation args when no handler is attached.
        /// </summary>
        bool IDataFormItemInfo.CanRaiseValidatePropertyEvent()
        {
            return this.ValidateProperty != null;
        }

        /// <summary>
        /// Handlers may modify the args, for example to change the validation outcome, and the
        /// caller reads them back from the returned instance.
        /// </summary>
        DataFormValidatePropertyEventArgs IDataFormItemInfo.RaiseValidatePropertyEvent(DataFormValidatePropertyEventArgs e)
        {
            if(this.ValidateProperty != null)
            {
                this.ValidateProperty(this, e);
            }
            return e;
        }

        void IDataFormInfo.UpdateLayout()
        {
            this.dataFormLayout?.UpdateLayout();
        }

        void IDataFormInfo.UpdateGroupHeaderChanged(DataFormGroupItem dataFormGroupItem, string propertyName)
        {
           this.itemManager?.UpdateGroupHeaderChanged(dataFormGroupItem, propertyName);
        }

        void IDataFormItemInfo.RemoveLayoutChildren(Microsoft.Maui.Controls.View itemView)
        {
            this.dataFormLayout?.RemoveLayoutChildren(itemView);
        }

        /// <summary>
        /// The flag is toggled first, and then its new value decides whether the manager expands or
        /// collapses the group.
        /// </summary>
        void IDataFormItemInfo.ExpandCollapseGroup(DataFormGroupItem groupItem)
        {
            if (this.itemManager == null)
                return;

            groupItem.IsExpanded = !groupItem.IsExpanded;

            if (groupItem.IsExpanded)
                this.itemManager.ExpandGroup(groupItem);
            else
                this.itemManager.CollapseGroup(groupItem);
        }

        /// <summary>
        /// Scrolls during keyboard navigation so that the next editor is visible, using the same
        /// top or bottom alignment rules as ScrollToItem.
        /// </summary>
        void IDataFormItemInfo.UpdateScrollOnKeyDown(IDataFormItemView nextEditorView)
        {
            if (this.dataFormLayout == null)
                return;

            double startposition = DataFormViewHelper.GetArrangeStartPosition(this, nextEditorView.DataFormItemBase.RowIndex);

            // A target that starts above the viewport is brought in with its top at the top edge.
            if(startposition < this.scrollView.ScrollY)
            {
                this.scrollView.ScrollToAsync(this.scrollView.ScrollX , startposition ,false);
            }
            else
            {
                double nextItemHeight = DataFormViewHelper.GetItemHeight(nextEditorView, this.dataFormLayout.ViewPortSize.Width);
                // An item at least as tall as the viewport cannot fit, so its top is aligned to
                // the viewport instead.
                if(nextItemHeight >= this.dataFormLayout.ViewPortSize.Height)
                {
                    this.scrollView.ScrollToAsync(this.scrollView.ScrollX , startposition , false);
                }
                else if(startposition + nextItemHeight > this.scrollView.ScrollY + this.dataFormLayout.ViewPortSize.Height)
                {
                    this.scrollView.ScrollToAsync(this.scrollView.ScrollX , this.scrollView.ScrollY + (startposition + nextItemHeight) - (this.scrollView.ScrollY + this.dataFormLayout.ViewPortSize.Height), false);
                }
            }
        } 
        #endregion

        #region Theme Interface

        /// <summary>
        /// Returns a fresh styles dictionary on every call.
        /// </summary>
        Microsoft.Maui.Controls.ResourceDictionary Syncfusion.Maui.Themes.IParentThemeElement.GetThemeDictionary()
        {
            return new SfDataFormStyles();
        }

        /// <summary>
        /// Only records that a theme was applied; the visual updates come from the dynamic
        /// resources bound in the constructor.
        /// </summary>
        void Syncfusion.Maui.Themes.IThemeElement.OnControlThemeChanged(string oldTheme, string newTheme)
        {
            this.IsAppliedTheme = true;
        }

        /// <summary>
        /// Deliberately empty; common theme changes need no action from the form.
        /// </summary>
        void Syncfusion.Maui.Themes.IThemeElement.OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }
        #endregion
    }
}
