using System.ComponentModel;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents a resource within the SfScheduler, allowing customization of appearance and behavior.
    /// </summary>
    public partial class SchedulerResource : Element, INotifyPropertyChanged, IThemeElement
    {
        #region Bindable Property

        /// <summary>
        /// BackgroundProperty
        /// </summary>
        public static readonly BindableProperty BackgroundProperty = BindableProperty.Create(
            nameof(Background),
            typeof(Brush),
            typeof(SchedulerResource),
            defaultValue: null,
            BindingMode.TwoWay,
            propertyChanged: OnBackgroundChanged,
            defaultValueCreator: (BindableObject bindable) => Brush.Transparent);

        #endregion

        /// <summary>
        /// Value holder for the Name property.
        /// </summary>
        private string name;

        /// <summary>
        /// Value holder for the Id property.
        /// </summary>
        private object id;

        /// <summary>
        /// Value holder for the Foreground property.
        /// </summary>
        private Brush foreground;

        #region Events

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        #endregion
        
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SchedulerResource"/> class.
        /// </summary>
        public SchedulerResource()
        {
            // Registers this resource with the scheduler theme resources so that theme-driven
            // values can be applied to it.
            ThemeElement.InitializeThemeResources(this, "SfSchedulerTheme");
            this.name = string.Empty;
            // The default Id comes from the instance hash code, so a resource whose Id is never
            // set still has a non-null Id.
            this.id = this.GetHashCode();
            this.foreground = Brush.Transparent;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the name of the resource.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                // String equality compares text, so assigning an equal name raises no
                // notification.
                if (this.name == value)
                {
                    return;
                }

                this.name = value;
                this.RaisePropertyChanged(nameof(this.Name));
            }
        }

        /// <summary>
        /// Gets or sets the unique identifier of the resource.
        /// </summary>
        public object Id
        {
            get
            {
                return this.id;
            }

            set
            {
                // This compares object references, so two separately boxed values that are equal,
                // such as the same int assigned twice, still count as a change and raise
                // PropertyChanged.
                if (this.id == value)
                {
                    return;
                }

                this.id = value;
                this.RaisePropertyChanged(nameof(this.Id));
            }
        }

        /// <summary>
        /// Gets or sets the background color of the resource.
        /// </summary>
        public Brush Background
        {
            get
            {
                // Until it is set, this returns the Transparent brush from the property's default
                // value creator rather than null.
                return (Brush)GetValue(BackgroundProperty);
            }

            set
            {
                // Changes reach listeners through OnBackgroundChanged, which raises the same
                // PropertyChanged event that the Name, Id and Foreground setters use.
                this.SetValue(BackgroundProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the text color of the resource.
        /// </summary>
        public Brush Foreground
        {
            get
            {
                return this.foreground;
            }

            set
            {
                if (this.foreground == value)
                {
                    return;
                }

                this.foreground = value;
                this.RaisePropertyChanged(nameof(this.Foreground));
            }
        }

        /// <summary>
        /// Gets the DataItem of the resource.
        /// </summary>
        public object? DataItem { get; internal set; }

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
        /// This is the single notification path for Name, Id, Foreground and Background changes.
        /// </summary>
        internal void RaisePropertyChanged(string propertyName)
        {
            // With no subscribers, nothing is raised and no event args are created.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Private Static Methods

        /// <summary>
        /// Called when the <see cref="BackgroundProperty"/> is changed.
        /// </summary>
        /// <param name="bindable">The <see cref="BindableObject"/> instance.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        private static void OnBackgroundChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as SchedulerResource)?.RaisePropertyChanged(nameof(Background));
        }

        #endregion
    }
}
