using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Themes;
namespace Syncfusion.Maui.ProgressBar
{
    /// <summary>
    /// Provides configuration options for the tooltip displayed when a tick is tapped in the Step Progress Bar.
    /// </summary>
    /// <remarks>
    /// Tooltips display step-specific details. Use <see cref="SfStepProgressBar.ToolTipSettings"/> 
    /// to enable and configure tooltips for individual steps.
    /// </remarks>
    /// <example>
    /// <code><![CDATA[
    /// <sfStepProgressBar:SfStepProgressBar ItemsSource="{Binding Stages, Mode=OneWay}" StepWidth="200" StepHeight="50">
    ///     <sfStepProgressBar:SfStepProgressBar.ToolTipSettings>
    ///         <sfStepProgressBar:StepProgressBarToolTipSettings
    ///             TextStyle="{Binding TextStyle, Mode=TwoWay}"
    ///             Background="{Binding Background, Mode=TwoWay}"
    ///             Duration="{Binding Duration, Mode=TwoWay}" />
    ///     </sfStepProgressBar:SfStepProgressBar.ToolTipSettings>
    /// </sfStepProgressBar:SfStepProgressBar>
    /// ]]></code>
    /// </example>
    public class StepProgressBarToolTipSettings : Element, IThemeElement
    {
        #region Fields
        /// <summary>
        /// Identifies the <see cref="Background"/> bindable property.
        /// </summary>
        public static readonly BindableProperty BackgroundProperty =
            BindableProperty.Create(nameof(Background), typeof(Brush), typeof(StepProgressBarToolTipSettings), defaultValueCreator: b => new SolidColorBrush(Color.FromArgb("#000000")), defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="Duration"/> bindable property.
        /// </summary>
        public static readonly BindableProperty DurationProperty =
            BindableProperty.Create(nameof(Duration), typeof(TimeSpan), typeof(StepProgressBarToolTipSettings), defaultValueCreator: b => TimeSpan.FromSeconds(2), defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="TextStyle"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TextStyleProperty =
            BindableProperty.Create(nameof(TextStyle), typeof(StepTextStyle), typeof(StepProgressBarToolTipSettings), defaultValueCreator: b => new StepTextStyle { TextColor = Color.FromArgb("#F4EFF4"), FontSize = 12.0 }, defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnTextStylePropertyChanged);

        /// <summary>
        /// Identifies the <see cref="Stroke"/> bindable property.
        /// </summary>
        public static readonly BindableProperty StrokeProperty =
            BindableProperty.Create(nameof(Stroke), typeof(Brush), typeof(StepProgressBarToolTipSettings), defaultValueCreator: b => new SolidColorBrush(Color.FromArgb("#000000")), defaultBindingMode: BindingMode.TwoWay);

        #endregion

        #region Events

        /// <summary>
        /// Occurs when a property value changes in the step progress bar tool tip.
        /// </summary>
        internal event EventHandler<StepProgressBarPropertyChangedEventArgs>? StepProgressBarPropertyChanged;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="StepProgressBarToolTipSettings"/> class.
        /// </summary>
        public StepProgressBarToolTipSettings()
        {
            // Theme resources are loaded before TextStyle is first read. Every default here comes
            // from a defaultValueCreator, so each settings instance gets its own brushes and
            // StepTextStyle rather than sharing one object.
            Syncfusion.Maui.Themes.ThemeElement.InitializeThemeResources(this, "SfStepProgressBarTheme");
            // The created default does not pass through OnTextStylePropertyChanged, so the initial
            // style has to be parented here. Later assignments are parented by SetParent.
            TextStyle.Parent = this;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the background color of the tooltip.
        /// </summary>
        /// <value> A <see cref="Brush"/>. The default value is <see cref="SolidColorBrush"/> with the <see cref="Color.FromArgb(string)"> Color.FromArgb("#000000")</see>.</value>
        public Brush Background
        {
            get { return (Brush)GetValue(BackgroundProperty); }
            set { SetValue(BackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the duration for which the tooltip is shown on tick tap.
        /// </summary>
        /// <value>A <see cref="TimeSpan"/>. The default value is 2 seconds.</value>
        public TimeSpan Duration
        {
            // No coercion or validation is registered, so zero or negative spans are stored as
            // given.
            get { return (TimeSpan)GetValue(DurationProperty); }
            set { SetValue(DurationProperty, value); }
        }

        /// <summary>
        /// Gets or sets the tool tip text style for individual steps.
        /// </summary>
        /// <value> A <see cref="StepTextStyle"/> that defines the appearance of the tool tip text for each step.</value>
        public StepTextStyle TextStyle
        {
            get { return (StepTextStyle)GetValue(TextStyleProperty); }
            set { SetValue(TextStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the stroke color of the tooltip.
        /// </summary>
        /// <value> A <see cref="Brush"/>. The default value is <see cref="SolidColorBrush"/> with the <see cref="Color.FromArgb(string)"> Color.FromArgb("#000000")</see>.</value>
        public Brush Stroke
        {
            get { return (Brush)GetValue(StrokeProperty); }
            set { SetValue(StrokeProperty, value); }
        }
        #endregion

        #region Interface Implementation
        /// <summary>
        /// Both theme handlers are empty, so a theme change runs no code in this class.
        /// </summary>
        public void OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }

        public void OnControlThemeChanged(string oldTheme, string newTheme)
        {
        }

        #endregion
        #region Overrides

        /// <inheritdoc/>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // This is pushed on every change so that bindings declared on the text style resolve
            // against the same context as these settings, including after the context is replaced.
            TextStyle.BindingContext = BindingContext;
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Invoked whenever the TextStyle property is changed.
        /// </summary>
        /// <param name="bindable">The bindable.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        static void OnTextStylePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The callback is static and shared, so the instance is recovered from the bindable
            // first.
            if (bindable is StepProgressBarToolTipSettings settings)
            {
                // Reparenting happens before the event is raised, so handlers already see the new
                // style owned by these settings and the old one detached.
                settings.SetParent(oldValue as Element, newValue as Element);
                // The replaced style is passed along so listeners still have access to it.
                settings.RaisePropertyChanged(nameof(TextStyle), oldValue);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Raises the property change event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="oldValue">The old value.</param>
        void RaisePropertyChanged(string propertyName, object? oldValue = null)
        {
            // With no subscribers the event is null and nothing is raised. Only TextStyle changes
            // reach this method.
            StepProgressBarPropertyChanged?.Invoke(this, new StepProgressBarPropertyChangedEventArgs(propertyName) { OldValue = oldValue });
        }

        /// <summary>
        /// Sets the parent.
        /// </summary>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        void SetParent(Element? oldValue, Element? newValue)
        {
            // Either side may be null, for example when a style is cleared or first set.
            if (oldValue != null)
            {
                oldValue.Parent = null;
            }

            if (newValue != null)
            {
                newValue.Parent = this;
            }
        }
        #endregion


    }
}
