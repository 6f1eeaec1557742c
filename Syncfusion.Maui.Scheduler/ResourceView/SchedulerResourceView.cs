using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represent SchedulerResourceView for Scheduler.
    /// </summary>
    public partial class SchedulerResourceView : Element, IThemeElement
    {
        #region Fields

        /// <summary>
        /// Resources Property of scheduler resource view
        /// </summary>
        public static readonly BindableProperty ResourcesProperty = BindableProperty.Create(
            nameof(Resources),
            typeof(object),
            typeof(SchedulerResourceView),
            null,
            BindingMode.TwoWay,
            propertyChanged: OnResourcesChanged,
            defaultValueCreator: (BindableObject bindable) => null);

        /// <summary>
        /// Mapping Property of scheduler resource view
        /// </summary>
        public static readonly BindableProperty MappingProperty = BindableProperty.Create(
            nameof(Mapping),
            typeof(SchedulerResourceMapping),
            typeof(SchedulerResourceView),
            defaultValue: null,
            BindingMode.TwoWay,
            defaultValueCreator: (BindableObject bindable) => null);

        /// <summary>
        /// SelectedResourceId Property of scheduler resource view
        /// </summary>
        public static readonly BindableProperty SelectedResourceIdProperty = BindableProperty.Create(
            nameof(SelectedResourceId),
            typeof(object),
            typeof(SchedulerResourceView),
            defaultValue: null,
            BindingMode.TwoWay,
            propertyChanged: OnSelectedResourceIdChanged,
            defaultValueCreator: (BindableObject bindable) => null);
        
        /// <summary>
        /// TextStyle Property of scheduler resource view
        /// </summary>
        public static readonly BindableProperty TextStyleProperty = BindableProperty.Create(
            nameof(TextStyle),
            typeof(SchedulerTextStyle),
            typeof(SchedulerResourceView),
            defaultValue: null,
            BindingMode.TwoWay,
            propertyChanged: OnTextStylePropertyChanged,
            defaultValueCreator: (BindableObject bindable) => new SchedulerTextStyle()
            {
                TextColor = Microsoft.Maui.Graphics.Color.FromArgb("1C1B1F")
            });

        /// <summary>
        /// The <see cref="HeaderTemplate"/> dependency property.
        /// </summary>
        public static readonly BindableProperty HeaderTemplateProperty = BindableProperty.Create(
            nameof(HeaderTemplate),
            typeof(DataTemplate),
            typeof(SchedulerResourceView),
            defaultValue: null,
            BindingMode.TwoWay,
            defaultValueCreator: (BindableObject bindable) => null);
        
        /// <summary>
        /// MinimumRowHeight Property of scheduler resource view
        /// </summary>
        public static readonly BindableProperty MinimumRowHeightProperty = BindableProperty.Create(
            nameof(MinimumRowHeight),
            typeof(double),
            typeof(SchedulerResourceView),
            defaultValue: null,
            BindingMode.TwoWay,
            propertyChanged: OnMinimumRowHeightPropertyChanged,
            defaultValueCreator: (BindableObject bindable) => -1d);

        /// <summary>
        /// The <see cref="ResourceGroupType"/> dependency property.
        /// </summary>
        public static readonly BindableProperty ResourceGroupTypeProperty = BindableProperty.Create(
            nameof(ResourceGroupType),
            typeof(SchedulerResourceGroupType),
            typeof(SfScheduler),
            SchedulerResourceGroupType.Resource,
            BindingMode.TwoWay,
            propertyChanged: OnResourceGroupTypeChanged);
    
        /// <summary>  
        /// The <see cref="VisibleResourceCount"/> dependency property.
        /// </summary>
        public static readonly BindableProperty VisibleResourceCountProperty = BindableProperty.Create(
            nameof(VisibleResourceCount),
            typeof(int),
            typeof(SchedulerResourceView),
            -1,
            BindingMode.TwoWay,
            propertyChanged: OnVisibleResourceCountPropertyChanged);
        
        /// <summary>
        /// ResourceHeaderHeight Property of scheduler resource view
        /// </summary>
        public static readonly BindableProperty ResourceHeaderHeightProperty = BindableProperty.Create(
            nameof(ResourceHeaderHeight),
            typeof(double),
            typeof(SchedulerResourceView),
            -1d,
            BindingMode.TwoWay,
            propertyChanged: OnResourceHeaderHeightPropertyChanged);
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes new instance of <see cref="SchedulerResourceView"/> class.
        /// </summary>
        public SchedulerResourceView()
        {
            // Theme resources are loaded before the default text style is parented, so that style
            // is attached to a view that already has its theme set up.
            ThemeElement.InitializeThemeResources(this, "SfSchedulerTheme");
            // The default TextStyle comes from the default value creator, which does not run
            // OnTextStylePropertyChanged, so the parent has to be set here by hand.
            TextStyle.Parent = this;
        }

        #endregion

        #region Events

        /// <summary>
        /// An event triggered when a property is set for scheduler resource view.
        /// </summary>
        internal event EventHandler<SchedulerPropertyChangedEventArgs>? SchedulerPropertyChanged;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the resource collection used for grouping the appointments.
        /// </summary>
        public object? Resources
        {
            get
            {
                // Null by default. Any change raises SchedulerPropertyChanged with the previous
                // collection as the old value.
                return (object)GetValue(ResourcesProperty);
            }

            set
            {
                SetValue(ResourcesProperty, value);
            }
        }
        
        /// <summary>
        /// Gets or sets the property name for identifying the resource.
        /// </summary>
        public SchedulerResourceMapping Mapping
        {
            get
            {
                return (SchedulerResourceMapping)GetValue(MappingProperty);
            }

            set
            {
                SetValue(MappingProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the selected ResourceId for scheduler if IsClickable enabled.
        /// </summary>
        public object SelectedResourceId
        {
            get
            {
                // Null by default. A change is forwarded with the previous id so listeners can
                // tell which resource was selected before.
                return (object)GetValue(SelectedResourceIdProperty);
            }

            set
            {
                SetValue(SelectedResourceIdProperty, value);
            }
        }
        
        /// <summary>
        /// Gets or sets the text style of the resource view.
        /// </summary>
        public SchedulerTextStyle TextStyle
        {
            get
            {
                // The default instance has a fixed text color. Replacing it moves the parent from
                // the old style to the new one.
                return (SchedulerTextStyle)GetValue(TextStyleProperty);
            }
            set
            {
                SetValue(TextStyleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the DataTemplate for resource header.
        /// </summary>
        public DataTemplate HeaderTemplate
        {
            get
            {
                return (DataTemplate)GetValue(HeaderTemplateProperty);
            }

            set
            {
                SetValue(HeaderTemplateProperty, value);
            }
        }
        
        /// <summary>
        /// Gets or sets the minimum row height of the resource.
        /// </summary>
        public double MinimumRowHeight
        {
            get
            {
                // The default comes from the value creator and is -1. Change notifications for
                // this property carry no old value.
                return (double)GetValue(MinimumRowHeightProperty);
            }

            set
            {
                SetValue(MinimumRowHeightProperty, value);
            }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether to display the same resource in multiple rows or horizontally.
        /// </summary>
        public SchedulerResourceGroupType ResourceGroupType
        {
            get
            {
                // Defaults to Resource. Change notifications for this property carry no old value.
                return (SchedulerResourceGroupType)GetValue(ResourceGroupTypeProperty);
            }

            set
            {
                SetValue(ResourceGroupTypeProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the resource count to display in scheduler view.
        /// </summary>
        public int VisibleResourceCount
        {
            get
            {
                // Defaults to -1. Change notifications for this property carry no old value.
                return (int)GetValue(VisibleResourceCountProperty);
            }

            set
            {
                SetValue(VisibleResourceCountProperty, value);
            }
        }
        
        /// <summary>
        /// Gets or sets the resource header height.
        /// </summary>
        public double ResourceHeaderHeight
        {
            get
            {
                // Defaults to -1. Change notifications for this property carry no old value.
                return (double)GetValue(ResourceHeaderHeightProperty);
            }

            set
            {
                SetValue(ResourceHeaderHeightProperty, value);
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Raises when the control theme changed.
        /// </summary>
        /// <param name="oldTheme">The old theme value.</param>
        /// <param name="newTheme">The new theme value.</param>
        void IThemeElement.OnControlThemeChanged(string oldTheme, string newTheme)
        {
            //// Since we have implemented theme based on control common theme, we can ignore this method.
        }

        /// <summary>
        /// Raises when the common theme changed.
        /// </summary>
        /// <param name="oldTheme">The old theme value.</param>
        /// <param name="newTheme">The new theme value.</param>
        void IThemeElement.OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }

        /// <summary>
        /// An internal method to raise property changed.
        /// </summary>
        /// <param name="propertyName"> The propertyName<see cref="string"/>.</param>
        /// <param name="oldValue">The old value<see cref="object"/>.</param>
        internal void RaisePropertyChanged(string propertyName, object? oldValue = null)
        {
            // Every property callback in this class goes through here. Nothing is raised when
            // there is no subscriber, and OldValue stays null when the caller passes none.
            this.SchedulerPropertyChanged?.Invoke(this, new SchedulerPropertyChangedEventArgs(propertyName)
            {
                OldValue = oldValue
            });
        }

        #endregion

        #region Private Static Methods
        
        /// <summary>
        /// Any type is accepted because Resources is declared as object. The old collection is
        /// passed on so listeners can compare it with the new one.
        /// </summary>
        private static void OnResourcesChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as SchedulerResourceView)?.RaisePropertyChanged(nameof(Resources), oldValue);
        }

        private static void OnSelectedResourceIdChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as SchedulerResourceView)?.RaisePropertyChanged(nameof(SelectedResourceId), oldValue);
        }
        
        /// <summary>
        /// Called on each assignment after the first. It is not called for the value made by the
        /// default value creator, which is why the constructor parents that one.
        /// </summary>
        private static void OnTextStylePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (oldValue is Element previousTextStyle)
            {
                // Detaches the replaced style so it no longer points at this view as its parent.
                previousTextStyle.Parent = null;
            }

            // A null new value is skipped, so after a clear no style has this view as its parent.
            if (newValue is Element newTextStyle)
            {
                newTextStyle.Parent = (Element)bindable as SchedulerResourceView;
            }

            (bindable as SchedulerResourceView)?.RaisePropertyChanged(nameof(TextStyle), oldValue);
        }
        
        /// <summary>
        /// Only the name is sent. Listeners have to read the current value from the view.
        /// </summary>
        private static void OnMinimumRowHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as SchedulerResourceView)?.RaisePropertyChanged(nameof(MinimumRowHeight), null);
        }
        
        private static void OnResourceGroupTypeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as SchedulerResourceView)?.RaisePropertyChanged(nameof(ResourceGroupType), null);
        }
        
        private static void OnVisibleResourceCountPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as SchedulerResourceView)?.RaisePropertyChanged(nameof(VisibleResourceCount), null);
        }
        
        private static void OnResourceHeaderHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as SchedulerResourceView)?.RaisePropertyChanged(nameof(ResourceHeaderHeight), null);
        }

        #endregion
    }
}
