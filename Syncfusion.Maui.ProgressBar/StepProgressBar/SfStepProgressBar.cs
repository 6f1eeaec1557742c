/*
 * Builds a step progress control from ItemsSource: one StepView child per StepProgressBarItem,
 * laid out vertically or horizontally, with text beside, above or below each marker and a progress
 * track between steps. Items and views are kept in two lists with matching indexes. The widest and
 * tallest primary and secondary text areas pick the sizing formula that measure, arrange and the
 * semantics pass all use. Children are built on the first measure, or when ItemsSource changes
 * after load. Arrange and each ActiveStepIndex change dispatch AnimateProgress, whose track
 * handlers move step statuses one step at a time and raise StepStatusChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Graphics.Internals;
using Syncfusion.Maui.Themes;
using Color = Microsoft.Maui.Graphics.Color;
using DataTemplate = Microsoft.Maui.Controls.DataTemplate;
using Point = Microsoft.Maui.Graphics.Point;
using Rect = Microsoft.Maui.Graphics.Rect;
using RectF = Microsoft.Maui.Graphics.RectF;
using Size = Microsoft.Maui.Graphics.Size;
namespace Syncfusion.Maui.ProgressBar
{
    /// <summary>
    /// SfStepProgressBar control visualizes the overall status of the complete process in various stages.
    /// </summary>
    public class SfStepProgressBar : SfView, IStepProgressBar, IParentThemeElement, IThemeElement
    {
        #region boundable properties

        /// <summary>
        /// Identifies the <see cref="CompletedStepSettings"/> bindable property.
        /// </summary>
        public static readonly BindableProperty CompletedStepSettingsProperty =
            BindableProperty.Create(nameof(CompletedStepSettings), typeof(StepSettings), typeof(SfStepProgressBar), null, BindingMode.OneWay, propertyChanged: OnCompletedStepSettingsChanged, defaultValueCreator: (bindable) => new StepSettings()
            {ContentFillColor = Color.FromArgb("#FFFBFE"), ContentType = StepContentType.Tick, Background = new SolidColorBrush(Color.FromArgb("#205107")), Stroke = Color.FromArgb("#205107"), TextStyle = new StepTextStyle(){TextColor = Color.FromArgb("#205107")}});

        /// <summary>
        /// Identifies the <see cref="InProgressStepSettings"/> bindable property.
        /// </summary>
        public static readonly BindableProperty InProgressStepSettingsProperty =
            BindableProperty.Create(nameof(InProgressStepSettings), typeof(StepSettings), typeof(SfStepProgressBar), null, BindingMode.OneWay, propertyChanged: OnInProgressStepSettingsChanged, defaultValueCreator: (bindable) => new StepSettings()
            {ContentFillColor = Color.FromArgb("#FFFFFF"), ContentType = StepContentType.None, Background = new SolidColorBrush(Color.FromArgb("#6750A4")), Stroke = Color.FromArgb("#6750A4"), TextStyle = new StepTextStyle(){TextColor = Color.FromArgb("#1C1B1F")}});

        /// <summary>
        /// Identifies the <see cref="NotStartedStepSettings"/> bindable property.
        /// </summary>
        public static readonly BindableProperty NotStartedStepSettingsProperty =
             BindableProperty.Create(nameof(NotStartedStepSettings), typeof(StepSettings), typeof(SfStepProgressBar), null, BindingMode.OneWay, propertyChanged: OnNotStartedStepSettingsChanged, defaultValueCreator: (bindable) => new StepSettings()
             {ContentFillColor = Color.FromArgb("#F3EDF7"), ContentType = StepContentType.Dot, Background = new SolidColorBrush(Color.FromArgb("#F3EDF7")), Stroke = Color.FromArgb("#F3EDF7"), TextStyle = new StepTextStyle(){TextColor = Color.FromArgb("#1C1B1F")}});

        /// <summary>
        /// Identifies the <see cref="Orientation"/> bindable property.
        /// </summary>
        public static readonly BindableProperty OrientationProperty =
            BindableProperty.Create(nameof(Orientation), typeof(StepProgressBarOrientation), typeof(SfStepProgressBar), StepProgressBarOrientation.Vertical, BindingMode.OneWay, propertyChanged: OnOrientationChanged);

        /// <summary>
        /// Identifies the <see cref="ProgressAnimationDuration"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ProgressAnimationDurationProperty =
            BindableProperty.Create(nameof(ProgressAnimationDuration), typeof(double), typeof(SfStepProgressBar), (double)1000, BindingMode.OneWay, propertyChanged: OnProgressAnimationDurationChanged);

        /// <summary>
        /// Identifies the <see cref="LabelPosition"/> bindable property.
        /// </summary>
        public static readonly BindableProperty LabelPositionProperty =
            BindableProperty.Create(nameof(LabelPosition), typeof(LabelPosition), typeof(SfStepProgressBar), null, BindingMode.OneWay, propertyChanged: OnLabelPositionChanged, defaultValueCreator: (bindable) => GetDefaultLabelPosition(bindable));

        /// <summary>
        /// Identifies the <see cref="LabelSpacing"/> bindable property.
        /// </summary>
        public static readonly BindableProperty LabelSpacingProperty =
            BindableProperty.Create(nameof(LabelSpacing), typeof(double), typeof(SfStepProgressBar), (double)5, BindingMode.OneWay, propertyChanged: OnLabelSpacingChanged);

        /// <summary>
        /// Identifies the <see cref="ItemsSource"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(object), typeof(SfStepProgressBar), null, BindingMode.OneWay, propertyChanged: OnItemsSourceChanged);

        /// <summary>
        /// Identifies the <see cref="StepProgressBarMapping"/> bindable property.
        /// </summary>
        internal static readonly BindableProperty StepProgressBarMappingProperty =
            BindableProperty.Create(nameof(StepProgressBarMapping), typeof(StepProgressBarItemMapping), typeof(SfStepProgressBar), null, BindingMode.OneWay);

        /// <summary>
        /// Identifies the <see cref="ActiveStepIndex"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ActiveStepIndexProperty =
            BindableProperty.Create(nameof(ActiveStepIndex), typeof(int), typeof(SfStepProgressBar), -1, BindingMode.OneWay, propertyChanged: OnActiveStepIndexChanged);

        /// <summary>
        /// Identifies the <see cref="ActiveStepProgressValue"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ActiveStepProgressValueProperty =
            BindableProperty.Create(nameof(ActiveStepProgressValue), typeof(double), typeof(SfStepProgressBar), (double)100, BindingMode.OneWay, propertyChanged: OnActiveProgressValueChanged);

        /// <summary>
        /// Identifies the <see cref="StepContentSize"/> bindable property.
        /// </summary>
        public static readonly BindableProperty StepContentSizeProperty =
            BindableProperty.Create(nameof(StepContentSize), typeof(double), typeof(SfStepProgressBar), (double)16, BindingMode.OneWay, propertyChanged: OnStepContentSizeChanged);

        /// <summary>
        /// Identifies the <see cref="StepSize"/> bindable property.
        /// </summary>
        public static readonly BindableProperty StepSizeProperty =
            BindableProperty.Create(nameof(StepSize), typeof(double), typeof(SfStepProgressBar), (double)32, BindingMode.OneWay, propertyChanged: OnStepSizeChanged);

        /// <summary>
        /// Identifies the <see cref="ProgressBarBackground"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ProgressBarBackgroundProperty =
          BindableProperty.Create(nameof(ProgressBarBackground), typeof(Brush), typeof(SfStepProgressBar), null, BindingMode.OneWay, propertyChanged: OnProgressBarBackgroundChanged, defaultValueCreator: (bindable) => new SolidColorBrush(Color.FromArgb("#CAC4D0")));

        /// <summary>
        /// Identifies the <see cref="StepStrokeWidth"/> bindable property.
        /// </summary>
        public static readonly BindableProperty StepStrokeWidthProperty =
            BindableProperty.Create(nameof(StepStrokeWidth), typeof(int), typeof(SfStepProgressBar), null, BindingMode.OneWay, propertyChanged: OnStrokeWidthChanged, defaultValueCreator: (bindable) =>
            1);

        /// <summary>
        /// Identifies the <see cref="ShowToolTip"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ShowToolTipProperty =
            BindableProperty.Create(nameof(ShowToolTip), typeof(bool), typeof(SfStepProgressBar), false, BindingMode.OneWay, propertyChanged: OnShowToolTipChanged);

        /// <summary>
        /// Identifies the <see cref="ToolTipSettings"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ToolTipSettingsProperty =
            BindableProperty.Create(nameof(ToolTipSettings), typeof(StepProgressBarToolTipSettings), typeof(SfStepProgressBar), null, BindingMode.OneWay, propertyChanged: OnToolTipSettingsChanged, defaultValueCreator: (bindable) =>
                new StepProgressBarToolTipSettings());

        /// <summary>
        /// Identifies the <see cref="ToolTipTemplate"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ToolTipTemplateProperty =
           BindableProperty.Create(nameof(ToolTipTemplate), typeof(DataTemplate), typeof(SfStepProgressBar), null, BindingMode.OneWay);

        /// <summary>
        /// Identifies the <see cref="StepTemplate"/> bindable property.
        /// </summary>
        public static readonly BindableProperty StepTemplateProperty =
            BindableProperty.Create(nameof(StepTemplate), typeof(DataTemplate), typeof(SfStepProgressBar), null, BindingMode.OneWay);

        /// <summary>
        /// Identifies the <see cref="PrimaryTextTemplate"/> bindable property.
        /// </summary>
        public static readonly BindableProperty PrimaryTextTemplateProperty =
           BindableProperty.Create(nameof(PrimaryTextTemplate), typeof(DataTemplate), typeof(SfStepProgressBar), null, BindingMode.OneWay);

        /// <summary>
        /// Identifies the <see cref="SecondaryTextTemplate"/> bindable property.
        /// </summary>
        public static readonly BindableProperty SecondaryTextTemplateProperty =
            BindableProperty.Create(nameof(SecondaryTextTemplate), typeof(DataTemplate), typeof(SfStepProgressBar), null, BindingMode.OneWay);

        #endregion

        #region public properties

        /// <summary>
        /// Gets or sets the settings applied for the completed steps.
        /// </summary>
        public StepSettings CompletedStepSettings
        {
            get
            {
                // The default comes from defaultValueCreator, so each control gets its own
                // StepSettings instance rather than a shared static one. The property-changed
                // callback does not run for that default, so the constructor sets its Parent and
                // WireEvents hooks its handlers.
                return (StepSettings)GetValue(CompletedStepSettingsProperty);
            }
            set
            {
                SetValue(CompletedStepSettingsProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the settings applied for the in-progress steps.
        /// </summary>
        public StepSettings InProgressStepSettings
        {
            get
            {
                return (StepSettings)GetValue(InProgressStepSettingsProperty);
            }
            set
            {
                SetValue(InProgressStepSettingsProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the settings applied for the "not started" steps.
        /// </summary>
        public StepSettings NotStartedStepSettings
        {
            get
            {
                return (StepSettings)GetValue(NotStartedStepSettingsProperty);
            }
            set
            {
                SetValue(NotStartedStepSettingsProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the orientation for the <see cref="SfStepProgressBar"/>. The available orientation is vertical and horizontal.
        /// </summary>
        public StepProgressBarOrientation Orientation
        {
            get
            {
                // Defaults to Vertical. After load, a change invalidates measure and updates
                // orientation, label position and track width on every step view. Before load, the
                // first measure simply reads the new value.
                return (StepProgressBarOrientation)GetValue(OrientationProperty);
            }
            set
            {
                SetValue(OrientationProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the animation duration (in milliseconds) of the progress of the steps.
        /// </summary>
        public double ProgressAnimationDuration
        {
            get
            {
                // Milliseconds, default 1000. Unlike most properties here, a change is applied
                // even before load; with no step views yet, the update loop does nothing.
                return (double)GetValue(ProgressAnimationDurationProperty);
            }
            set
            {
                SetValue(ProgressAnimationDurationProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the label position of the steps. The label position can either be Top, Bottom, Start, or End.
        /// </summary>
        public LabelPosition LabelPosition
        {
            get
            {
                // If never set, the value is created on first read from the Orientation at that
                // moment: Bottom for Horizontal, End otherwise. The created value is then kept, so
                // a later Orientation change does not switch it.
                return (LabelPosition)GetValue(LabelPositionProperty);
            }
            set
            {
                SetValue(LabelPositionProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the space between the step and its label.
        /// </summary>
        public double LabelSpacing
        {
            get
            {
                // Negative values are treated as 0 by every sizing and tooltip-position formula in
                // this class; the stored value itself is left as set.
                return (double)GetValue(LabelSpacingProperty);
            }
            set
            {
                SetValue(LabelSpacingProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a collection of items that will be used to generate the <see cref="SfStepProgressBar"/>.
        /// </summary>
        public object ItemsSource
        {
            get
            {
                // Any IEnumerable works. If any element is a StepProgressBarItem, the elements are
                // used as they are; otherwise StepProgressBarMapping converts each record. A value
                // that is not enumerable produces no steps.
                return GetValue(ItemsSourceProperty);
            }
            set
            {
                SetValue(ItemsSourceProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the status mapping of the items from the <see cref="ItemsSource"/>.
        /// </summary>
        internal StepProgressBarItemMapping StepProgressBarMapping
        {
            get
            {
                // String values on the mapping's properties name properties of the source records;
                // UpdatePropertyInfoCache turns them into cached accessors keyed by the mapping
                // property names.
                return (StepProgressBarItemMapping)GetValue(StepProgressBarMappingProperty);
            }
            set
            {
                SetValue(StepProgressBarMappingProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the active step state index of the process in steps.
        /// </summary>
        public int ActiveStepIndex
        {
            get
            {
                // Default -1 means no active step. GetValidActiveStepIndex clamps values past the
                // end to the last step and reports any negative value as -1.
                return (int)GetValue(ActiveStepIndexProperty);
            }
            set
            {
                SetValue(ActiveStepIndexProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the percent of progress of the <see cref="ActiveStepIndex"/>.
        /// </summary>
        public double ActiveStepProgressValue
        {
            get
            {
                // A percent, default 100, clamped to 0–100 when read through
                // GetActiveStepProgressValue. It fills the track of the step before the active one
                // and sets the active step's status: 100 gives Completed, 0 gives NotStarted, and
                // anything between gives InProgress.
                return (double)GetValue(ActiveStepProgressValueProperty);
            }
            set
            {
                SetValue(ActiveStepProgressValueProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the size of the content of a step, which can be customized.
        /// </summary>
        public double StepContentSize
        {
            get
            {
                // After load, a change lays out again only the steps that have an ImageSource,
                // then redraws every step.
                return (double)GetValue(StepContentSizeProperty);
            }
            set
            {
                SetValue(StepContentSizeProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the size of the items (start, end, active, custom, etc.) of the steps.
        /// </summary>
        public double StepSize
        {
            get
            {
                // Passed through StepProgressBarHelper.GetActualStepSize and then padded by
                // markerPadding (8) to give the marker size used in measure, arrange and the
                // semantics pass.
                return (double)GetValue(StepSizeProperty);
            }

            set
            {
                SetValue(StepSizeProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the progress bar background of the steps, which can be customized.
        /// </summary>
        public Brush ProgressBarBackground
        {
            get
            {
                // The default brush is created per control instance by defaultValueCreator. After
                // load, a change is pushed to every step view.
                return (Brush)GetValue(ProgressBarBackgroundProperty);
            }
            set
            {
                SetValue(ProgressBarBackgroundProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the stroke width of step.
        /// </summary>
        public int StepStrokeWidth
        {
            get
            {
                // Default 1 from defaultValueCreator. After load, changes behave like
                // StepContentSize changes: image steps are laid out again and all steps are
                // redrawn.
                return (int)GetValue(StepStrokeWidthProperty);
            }
            set
            {
                SetValue(StepStrokeWidthProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to display the tooltip.
        /// </summary>
        public bool ShowToolTip
        {
            get
            {
                // Read when children are built and on every measure and arrange. When true and an
                // item has ToolTipText, 40 units are reserved above the steps. Toggling after load
                // goes through UpdateToolTipView.
                return (bool)GetValue(ShowToolTipProperty);
            }
            set
            {
                SetValue(ShowToolTipProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the tooltip settings for the step positions, which can be customized.
        /// </summary>
        public StepProgressBarToolTipSettings ToolTipSettings
        {
            get
            {
                // Each control gets its own default instance, parented in the constructor.
                // Replacing it moves the change handlers so edits keep refreshing the tooltip
                // layout.
                return (StepProgressBarToolTipSettings)GetValue(ToolTipSettingsProperty);
            }

            set
            {
                SetValue(ToolTipSettingsProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the style to show the tooltip in <see cref="SfStepProgressBar"/>.
        /// </summary>
        public DataTemplate ToolTipTemplate
        {
            get
            {
                return (DataTemplate)GetValue(ToolTipTemplateProperty);
            }

            set
            {
                SetValue(ToolTipTemplateProperty, value);
            }
        }
        /// <summary>
        /// Gets or sets the DataTemplate, which allows you to create a custom step for each generated item.
        /// </summary>
        public DataTemplate StepTemplate
        {
            get
            {
                // While this is null, changes to step settings other than TextStyle and
                // ProgressColor redraw the matching steps; once set, those changes are not pushed
                // to the step views.
                return (DataTemplate)GetValue(StepTemplateProperty);
            }
            set
            {
                SetValue(StepTemplateProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the DataTemplate, which allows you to create a custom primary text for each generated step.
        /// </summary>
        public DataTemplate PrimaryTextTemplate
        {
            get
            {
                // When set, primary text areas are sized from template views created once per item
                // instead of measured text; see GetMaximumPrimaryTextAreaSize.
                return (DataTemplate)GetValue(PrimaryTextTemplateProperty);
            }
            set
            {
                SetValue(PrimaryTextTemplateProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the DataTemplate, which allows you to create a custom secondary text for each generated step.
        /// </summary>
        public DataTemplate SecondaryTextTemplate
        {
            get
            {
                // When both text templates are set, text-style changes on the step settings are
                // ignored; with only one set, the other text still follows the text style.
                return (DataTemplate)GetValue(SecondaryTextTemplateProperty);
            }
            set
            {
                SetValue(SecondaryTextTemplateProperty, value);
            }
        }

        #endregion

        #region internal properties

        /// <summary>
        /// Get or sets the cached object information based on their respective target to the items.
        /// </summary>
        internal Dictionary<string, StepItemPropertyInfo>? PropertyInfoCache { get; set; }

        #endregion

        #region fields

        #region private fields

        /// <summary>
        /// Steps built from ItemsSource, with the same indexes as stepViews.
        /// ResetStepProgressBarItem sets this to null and GenerateStepProgressBarItem replaces it,
        /// so most readers check for null first.
        /// </summary>
        private List<StepProgressBarItem> stepProgressBarItems = new List<StepProgressBarItem>();
        /// <summary>
        /// One StepView per item, in item order. Children holds the same views first, followed by
        /// the tooltip layout if there is one, so Children.IndexOf of a step view equals its index
        /// here.
        /// </summary>
        private List<StepView> stepViews = new List<StepView>();
        /// <summary>
        /// Becomes true at the end of the first AnimateProgress that passes its early returns.
        /// Until then, every ArrangeContent dispatches another AnimateProgress.
        /// </summary>
        private bool isAnimationStarted = false;
        /// <summary>
        /// Added to the actual step size to give the marker size. Its integer half (4) is
        /// subtracted from vertical step heights and used as a vertical offset for tooltips.
        /// </summary>
        private const int markerPadding = 8;
        /// <summary>
        /// Vertical space reserved above the steps for the tooltip when ShowToolTip is on and an
        /// item has ToolTipText.
        /// </summary>
        private const double toolTipSpacing = 40;
        /// <summary>
        /// Set by OnActiveStepIndexChanged: -1 when the active index moved forward, otherwise the
        /// old clamped index being moved back from. AnimateProgress and both track handlers choose
        /// their direction from it.
        /// </summary>
        private int oldActiveStepIndex = -1;
        /// <summary>
        /// The size the cached semanticsNodes were built for.
        /// </summary>
        private Size semanticsSize = Size.Zero;
        /// <summary>
        /// Largest primary text or template area over all items; Size.Zero when no item has primary
        /// content. If both maxima are non-zero, GetStepRect is used; otherwise
        /// GetStepRectForSingleText.
        /// </summary>
        private Size maximumPrimaryTextAreaSize;
        /// <summary>
        /// Same as the primary maximum, for secondary text or secondary template views.
        /// </summary>
        private Size maximumSecondaryTextAreaSize;
        private List<SemanticsNode>? semanticsNodes;
        /// <summary>
        /// Created only when ShowToolTip is true. The view sits inside an input-transparent
        /// AbsoluteLayout that is arranged over the whole control.
        /// </summary>
        private ToolTipView? toolTipView;
        private AbsoluteLayout? toolTipLayout;

        #endregion

        #endregion

        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="SfStepProgressBar"/> class.
        /// </summary>
        public SfStepProgressBar()
        {
            LicenseHelper.ValidateLicense(this, false, Syncfusion.Licensing.Platform.MAUI, "");
            this.InitializeThemeResources("SfStepProgressBarTheme");
            DrawingOrder = DrawingOrder.BelowContent;
            // The default settings objects come from defaultValueCreator and never pass through
            // OnCompletedStepSettingsChanged and its siblings, so their Parent is set here and
            // their handlers are attached by WireEvents.
            CompletedStepSettings.Parent = this;
            InProgressStepSettings.Parent = this;
            NotStartedStepSettings.Parent = this;
            ToolTipSettings.Parent = this;
            WireEvents();
        }

        #endregion

        #region events

        /// <summary>
        /// Occurs when a step is tapped.
        /// </summary>
        public event EventHandler<StepTappedEventArgs>? StepTapped;

        /// <summary>
        /// Occurs when a step status is changed.
        /// </summary>
        public event EventHandler<StepStatusChangedEventArgs>? StepStatusChanged;

        #endregion

        #region interface implementation

        /// <summary>
        /// Called through IStepProgressBar to raise StepTapped with this control as the sender.
        /// </summary>
        void IStepProgressBar.OnStepTapped(StepTappedEventArgs e)
        {
            StepTapped?.Invoke(this, e);
        }

        ResourceDictionary IParentThemeElement.GetThemeDictionary()
        {
            // A new theme dictionary is created on every call.
            return new SfStepProgressBarTheme();
        }

        void IThemeElement.OnControlThemeChanged(string oldTheme, string newTheme)
        {
        }

        void IThemeElement.OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }

        /// <summary>
        /// Places the tooltip for one step: GetToolTipPosition gives an anchor point in control
        /// coordinates, mirrored in RTL. Then the tooltip content is set, shown and laid out at
        /// that point.
        /// </summary>
        void IStepProgressBar.ShowTooltip(StepProgressBarItem stepProgressBarItem, bool canAnimate)
        {
            // With ShowToolTip off there is no tooltip layout, so nothing is shown.
            if (stepProgressBarItems == null || toolTipLayout == null)
            {
                return;
            }

            // The tooltip is anchored to a 1×1 rectangle at the computed point; Show also receives
            // the control bounds.
            double toolTipSize = 1;
            Point progressBarPosition = GetToolTipPosition(stepProgressBarItem);
            if (IsRTL(this))
            {
                Rect stepBounds = stepViews[stepProgressBarItems.IndexOf(stepProgressBarItem)].Bounds;
                // Mirrors X inside the step's bounds. With bounds X 100 and width 60, an anchor at
                // 120 (20 from the left edge) becomes 200 + 60 − 120 = 140, which is 20 from the
                // right edge at 160.
                progressBarPosition.X = (2 * stepBounds.X) + stepBounds.Width - progressBarPosition.X;
            }

            Rect toolTipBounds = new Rect(progressBarPosition.X, progressBarPosition.Y, toolTipSize, toolTipSize);

            toolTipView?.SetToolTipContent(stepProgressBarItem);
            toolTipView?.Show(this.Bounds, toolTipBounds, canAnimate);

            // The template content and its layout are measured and arranged into the same 1×1
            // anchor rectangle.
            if (toolTipView?.Content is IView content)
            {
                content.Measure(toolTipSize, toolTipSize);
                content.Arrange(toolTipBounds);
            }

            toolTipLayout?.Measure(toolTipSize, toolTipSize);
            toolTipLayout?.Arrange(toolTipBounds);
        }

        void IStepProgressBar.HideTooltip()
        {
            if (toolTipView == null)
            {
                return;
            }

            // Hides with the animation flag set to true.
            toolTipView.Hide(true);
        }

        bool IStepProgressBar.IsRTLLayout => IsRTL(this);

        #endregion

        #region property changed

        /// <summary>
        /// Pushes the new duration to each existing step view. Before children exist, the loop has
        /// nothing to visit.
        /// </summary>
        private static void OnProgressAnimationDurationChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not SfStepProgressBar sfStepProgressBar)
            {
                return;
            }
            // Resetting Animation duration for contained stepview's
            foreach (var stepItem in sfStepProgressBar.stepViews)
            {
                stepItem.UpdateAnimationDuration();
            }
        }

        /// <summary>
        /// Refreshes the step views only when exactly one of the two text-area maxima is non-zero.
        /// GetStepRect, used when both are non-zero, does not read LabelPosition.
        /// </summary>
        private static void OnLabelPositionChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not SfStepProgressBar sfStepProgressBar || !sfStepProgressBar.IsLoaded)
            {
                return;
            }

            if ((!sfStepProgressBar.maximumPrimaryTextAreaSize.IsZero && sfStepProgressBar.maximumSecondaryTextAreaSize.IsZero) ||
                (sfStepProgressBar.maximumPrimaryTextAreaSize.IsZero && !sfStepProgressBar.maximumSecondaryTextAreaSize.IsZero))
            {
                sfStepProgressBar.InvalidateMeasure();

                foreach (var stepView in sfStepProgressBar.stepViews)
                {
                    stepView.UpdateLabelPosition();
                    stepView.UpdateProgressBarWidth();
                    stepView.UpdateStepViewLayout();
                    stepView.UpdateStepView();
                }
            }
        }

        /// <summary>
        /// Spacing only enters the sizes computed during measure, so invalidating measure is
        /// enough.
        /// </summary>
        private static void OnLabelSpacingChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not SfStepProgressBar sfStepProgressBar || !sfStepProgressBar.IsLoaded)
            {
                return;
            }
            sfStepProgressBar.InvalidateMeasure();
        }

        /// <summary>
        /// The orientation changes both the sizing formulas and how each step view draws its track
        /// and labels, so measure is invalidated and each view updates those parts.
        /// </summary>
        private static void OnOrientationChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not SfStepProgressBar sfStepProgressBar || !sfStepProgressBar.IsLoaded)
            {
                return;
            }
            sfStepProgressBar.InvalidateMeasure();
            foreach (var stepItem in sfStepProgressBar.stepViews)
            {
                stepItem.UpdateProgressBarOrientation();
                stepItem.UpdateLabelPosition();
                stepItem.UpdateProgressBarWidth();
            }
        }

        /// <summary>
        /// Moves the NotStarted settings handlers from the old object to the new one, then
        /// re-renders NotStarted steps if the control is loaded.
        /// </summary>
        private static void OnNotStartedStepSettingsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not SfStepProgressBar sfStepProgressBar)
            {
                return;
            }

            // Detaching stops edits to the old object from reaching this control and clears its
            // binding context.
            if (oldValue is StepSettings oldStepSettings)
            {
                oldStepSettings.BindingContext = null;
                oldStepSettings.StepProgressBarPropertyChanged -= sfStepProgressBar.OnNotStartedPropertyChanged;
                if (oldStepSettings.TextStyle != null)
                {
                    oldStepSettings.TextStyle.PropertyChanged -= sfStepProgressBar.OnNotStartedTextStylePropertyChanged;
                    oldStepSettings.Parent = null;
                }
            }

            // The new object inherits this control's binding context, so bindings declared on it
            // resolve against the same data.
            if (newValue is StepSettings newStepSetings)
            {
                newStepSetings.Parent = sfStepProgressBar;
                SetInheritedBindingContext(newStepSetings, sfStepProgressBar.BindingContext);
                newStepSetings.StepProgressBarPropertyChanged += sfStepProgressBar.OnNotStartedPropertyChanged;

                if (newStepSetings.TextStyle != null)
                {
                    newStepSetings.TextStyle.PropertyChanged += sfStepProgressBar.OnNotStartedTextStylePropertyChanged;
                }
            }

            // Before load, the first measure picks up the new settings, so only a loaded control
            // re-renders here.
            if (sfStepProgressBar.IsLoaded)
            {
                sfStepProgressBar.UpdateStepSettings(StepStatus.NotStarted);
            }
        }

        /// <summary>
        /// Same detach, attach and re-render sequence as for NotStarted, applied to the InProgress
        /// settings and steps.
        /// </summary>
        private static void OnInProgressStepSettingsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not SfStepProgressBar sfStepProgressBar)
            {
                return;
            }

            if (oldValue is StepSettings oldStepSettings)
            {
                oldStepSettings.BindingContext = null;
                oldStepSettings.StepProgressBarPropertyChanged -= sfStepProgressBar.OnInProgressPropertyChanged;
                if (oldStepSettings.TextStyle != null)
                {
                    oldStepSettings.TextStyle.PropertyChanged -= sfStepProgressBar.OnInProgressTextStylePropertyChanged;
                    oldStepSettings.Parent = null;
                }
            }

            if (newValue is StepSettings newStepSetings)
            {
                newStepSetings.Parent = sfStepProgressBar;
                SetInheritedBindingContext(newStepSetings, sfStepProgressBar.BindingContext);
                newStepSetings.StepProgressBarPropertyChanged += sfStepProgressBar.OnInProgressPropertyChanged;
                if (newStepSetings.TextStyle != null)
                {
                    newStepSetings.TextStyle.PropertyChanged += sfStepProgressBar.OnInProgressTextStylePropertyChanged;
                }
            }

            if (sfStepProgressBar.IsLoaded)
            {
                sfStepProgressBar.UpdateStepSettings(StepStatus.InProgress);
            }
        }

        /// <summary>
        /// Same detach, attach and re-render sequence as for NotStarted, applied to the Completed
        /// settings and steps.
        /// </summary>
        private static void OnCompletedStepSettingsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not SfStepProgressBar sfStepProgressBar)
            {
                return;
            }

            if (oldValue is StepSettings oldStepSettings)
            {
                oldStepSettings.BindingContext = null;
                oldStepSettings.StepProgressBarPropertyChanged -= sfStepProgressBar.OnCompletedPropertyChanged;
                if (oldStepSettings.TextStyle != null)
                {
                    oldStepSettings.TextStyle.PropertyChanged -= sfStepProgressBar.OnCompletedTextStylePropertyChanged;
                    oldStepSettings.Parent = null;
                }
            }

            if (newValue is StepSettings newStepSetings)
            {
                newStepSetings.Parent = sfStepProgressBar;
                SetInheritedBindingContext(newStepSetings, sfStepProgressBar.BindingContext);
                newStepSetings.StepProgressBarPropertyChanged += sfStepProgressBar.OnCompletedPropertyChanged;
                if (newStepSetings.TextStyle != null)
                {
                    newStepSetings.TextStyle.PropertyChanged += sfStepProgressBar.OnCompletedTextStylePropertyChanged;
                }
            }

            if (sfStepProgressBar.IsLoaded)
            {
                sfStepProgressBar.UpdateStepSettings(StepStatus.Completed);
            }
        }

        /// <summary>
        /// Moves item subscriptions to the new collection and, once loaded, rebuilds all step views
        /// and restarts the animation.
        /// </summary>
        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not SfStepProgressBar sfStepProgressBar)
            {
                return;
            }

            // Only an ObservableCollection<StepProgressBarItem> is walked for item subscriptions;
            // other sources are not subscribed item by item.
            if (oldValue is ObservableCollection<StepProgressBarItem> oldStepProgressBarItem)
            {
                foreach (var item in oldStepProgressBarItem)
                {
                    item.BindingContext = null;
                    item.StepProgressBarPropertyChanged -= sfStepProgressBar.OnStepProgressBarItemPropertyChanged;
                }
            }

            var newStepProgressBarItem = newValue as ObservableCollection<StepProgressBarItem>;
            if (newStepProgressBarItem != null)
            {
                foreach (var item in newStepProgressBarItem)
                {
                    SetInheritedBindingContext(item, sfStepProgressBar.BindingContext);
                    item.StepProgressBarPropertyChanged += sfStepProgressBar.OnStepProgressBarItemPropertyChanged;
                }
            }

            // Before load, the first MeasureContent builds the children when it finds none.
            if (!sfStepProgressBar.IsLoaded)
            {
                return;
            }
            // For an ObservableCollection<StepProgressBarItem>, ResetStepProgressBarItem rebuilds
            // the children and dispatches the animation. For any other non-null source it only
            // clears, so the branch below builds and animates instead.
            sfStepProgressBar.ResetStepProgressBarItem(newStepProgressBarItem);
            if (newStepProgressBarItem == null && sfStepProgressBar.ItemsSource != null)
            {
                sfStepProgressBar.AddChildren();
                sfStepProgressBar.Dispatcher.Dispatch(sfStepProgressBar.AnimateProgress);
            }

            sfStepProgressBar.InvalidateMeasure();
        }

        /// <summary>
        /// Reacts to an item's own property changes. Only the five names below are handled, and
        /// every step view is refreshed, not only the one whose item changed.
        /// </summary>
        private void OnStepProgressBarItemPropertyChanged(object? sender, StepProgressBarPropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ImageSource")
            {
                foreach (StepView item in Children.OfType<StepView>())
                {
                    item.UpdateImageSource();
                    item.UpdateStepViewLayout();
                    item.UpdateStepView();
                }
            }
            else if (e.PropertyName == "PrimaryText")
            {
                foreach (StepView item in Children.OfType<StepView>())
                {
                    item.UpdatePrimaryText();
                    item.UpdateStepViewLayout();
                    item.UpdateProgressBarWidth();
                }

                // A text change can change the widest or tallest text, so the shared text-area
                // maxima are recomputed and measure is invalidated.
                UpdateTextAreaSizeInStepView();
            }
            else if (e.PropertyName == "PrimaryFormattedText")
            {
                foreach (StepView item in Children.OfType<StepView>())
                {
                    item.UpdatePrimaryFormattedText();
                    item.UpdateStepViewLayout();
                    item.UpdateProgressBarWidth();
                }

                UpdateTextAreaSizeInStepView();
            }
            else if (e.PropertyName == "SecondaryText")
            {
                foreach (StepView item in Children.OfType<StepView>())
                {
                    item.UpdateSecondaryText();
                    item.UpdateStepViewLayout();
                    item.UpdateProgressBarWidth();
                }

                UpdateTextAreaSizeInStepView();
            }
            else if (e.PropertyName == "SecondaryFormattedText")
            {
                foreach (StepView item in Children.OfType<StepView>())
                {
                    item.UpdateSecondaryFormattedText();
                    item.UpdateStepViewLayout();
                    item.UpdateProgressBarWidth();
                }

                UpdateTextAreaSizeInStepView();
            }
        }

        /// <summary>
        /// Recomputes both text-area maxima and pushes them to every step view only when either one
        /// changed. Measure is invalidated in every case, since the item's own text size can change
        /// without the maxima changing.
        /// </summary>
        private void UpdateTextAreaSizeInStepView()
        {
            Size previousPrimaryTextAreaSize = this.maximumPrimaryTextAreaSize;
            Size previousSecondaryTextAreaSize = this.maximumSecondaryTextAreaSize;

            UpdateTextAreaSize();

            if (this.maximumPrimaryTextAreaSize != previousPrimaryTextAreaSize ||
                this.maximumSecondaryTextAreaSize != previousSecondaryTextAreaSize)
            {
                foreach (StepView item in Children.OfType<StepView>())
                {
                    item.UpdateStepViewTextAreaSize(this.maximumPrimaryTextAreaSize, this.maximumSecondaryTextAreaSize);
                }
            }

            InvalidateMeasure();
        }

        /// <summary>
        /// Removes all existing step views, then, for a new StepProgressBarItem collection,
        /// subscribes its items, rebuilds the children and dispatches AnimateProgress.
        /// </summary>
        private void ResetStepProgressBarItem(ObservableCollection<StepProgressBarItem>? newStepProgressBarItems = null)
        {
            if (stepProgressBarItems != null)
            {
                // Clears each view's children from the last to the first; this relies on stepViews
                // having an entry for every item index.
                for (int index = stepProgressBarItems.Count - 1; index >= 0; index--)
                {
                    stepViews[index].RemoveStepViewChildren();
                }

                stepViews.Clear();
                stepProgressBarItems.Clear();
                // Null means no items until AddChildren generates the list again. Children.Clear
                // also removes the tooltip layout; InitializeToolTipView creates a new one when
                // ShowToolTip is on.
                stepProgressBarItems = null;
                Children.Clear();
            }

            if (newStepProgressBarItems == null)
            {
                return;
            }

            foreach (var item in newStepProgressBarItems)
            {
                SetInheritedBindingContext(item, BindingContext);
                item.StepProgressBarPropertyChanged += OnStepProgressBarItemPropertyChanged;
            }

            // AnimateProgress is dispatched rather than called, so it runs on a later dispatcher
            // pass after the new step views are in place.
            AddChildren();
            Dispatcher.Dispatch(AnimateProgress);
        }

        /// <summary>
        /// Only steps with an ImageSource need a new layout for the content size; all steps are
        /// redrawn.
        /// </summary>
        private static void OnStepContentSizeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not SfStepProgressBar sfStepProgressBar || !sfStepProgressBar.IsLoaded)
            {
                return;
            }

            foreach (var stepProgressItem in sfStepProgressBar.stepViews)
            {
                if (stepProgressItem.StepProgressBarItem.ImageSource != null)
                {
                    stepProgressItem.UpdateStepViewLayout();
                }

                stepProgressItem.UpdateStepView();
            }
        }

        private static void OnActiveStepIndexChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not SfStepProgressBar sfStepProgressBar || !sfStepProgressBar.IsLoaded || sfStepProgressBar.stepProgressBarItems == null)
            {
                return;
            }

            // Clamps the old index to the last step and records it only when moving back. With 5
            // steps, an old value of 7 becomes 4; a new value of 2 gives oldActiveStepIndex 4,
            // while a new value of 6 leaves it at -1, meaning forward.
            int oldIndex = (int)oldValue >= sfStepProgressBar.stepViews.Count ? sfStepProgressBar.stepViews.Count - 1 : (int)oldValue;
            sfStepProgressBar.oldActiveStepIndex = -1;

            if ((int)newValue < oldIndex)
            {
                sfStepProgressBar.oldActiveStepIndex = oldIndex;
            }

            // The animation itself runs on a later dispatcher pass.
            sfStepProgressBar.Dispatcher.Dispatch(sfStepProgressBar.AnimateProgress);
        }

        /// <summary>
        /// The active step's progress is drawn on the track of the step before it, so step 0 has no
        /// track to update. For example, with ActiveStepIndex 3 and a value of 40, stepViews[2]
        /// receives 40. With 4 steps, an ActiveStepIndex of 10 clamps to 3 and also updates
        /// stepViews[2].
        /// </summary>
        private static void OnActiveProgressValueChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not SfStepProgressBar sfStepProgressBar || !sfStepProgressBar.IsLoaded || sfStepProgressBar.ActiveStepIndex <= 0)
            {
                return;
            }

            int activeStepIndex = sfStepProgressBar.GetValidActiveStepIndex();
            if (activeStepIndex <= 0)
            {
                return;
            }

            sfStepProgressBar.stepViews[activeStepIndex - 1].UpdateProgressValue(sfStepProgressBar.GetActiveStepProgressValue());
        }

        private static void OnStepSizeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not SfStepProgressBar sfStepProgressBar || !sfStepProgressBar.IsLoaded)
            {
                return;
            }
            // Step size feeds the marker size used by every sizing formula, so measure is
            // invalidated.
            sfStepProgressBar.InvalidateMeasure();
        }

        private static void OnProgressBarBackgroundChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not SfStepProgressBar sfStepProgressBar || !sfStepProgressBar.IsLoaded)
            {
                return;
            }
            foreach (var item in sfStepProgressBar.stepViews)
            {
                item.UpdateProgressBarBackground();
            }
        }

        private static void OnStrokeWidthChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is not SfStepProgressBar sfStepProgressBar || !sfStepProgressBar.IsLoaded)
            {
                return;
            }

            // Same pattern as the content size change: image steps get a new layout, every step is
            // redrawn.
            foreach (var stepProgressItem in sfStepProgressBar.stepViews)
            {
                if (stepProgressItem.StepProgressBarItem.ImageSource != null)
                {
                    stepProgressItem.UpdateStepViewLayout();
                }
                stepProgressItem.UpdateStepView();
            }
        }

        private static void OnShowToolTipChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var stepProgressBar = (SfStepProgressBar)bindable;
            if (stepProgressBar == null || !stepProgressBar.IsLoaded)
            {
                return;
            }

            // Creates the tooltip layout when none exists and ShowToolTip is on, or removes it
            // when turned off.
            stepProgressBar.UpdateToolTipView();
        }

        /// <summary>
        /// Moves change handlers from the old tooltip settings and its text style to the new ones.
        /// The tooltip is refreshed only when the new value is non-null and the control is loaded.
        /// </summary>
        private static void OnToolTipSettingsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var stepProgressBar = (SfStepProgressBar)bindable;
            if (stepProgressBar == null)
            {
                return;
            }

            if (oldValue is StepProgressBarToolTipSettings oldStepProgressBarToolTip)
            {
                oldStepProgressBarToolTip.BindingContext = null;
                oldStepProgressBarToolTip.PropertyChanged -= stepProgressBar.OnToolTipSettingsPropertyChanged;
                if (oldStepProgressBarToolTip.TextStyle != null)
                {
                    oldStepProgressBarToolTip.TextStyle.PropertyChanged -= stepProgressBar.OnToolTipTextStylePropertyChanged;
                }

                oldStepProgressBarToolTip.Parent = null;
            }

            if (newValue is StepProgressBarToolTipSettings newStepProgressBarToolTip)
            {
                newStepProgressBarToolTip.Parent = stepProgressBar;
                SetInheritedBindingContext(newStepProgressBarToolTip, stepProgressBar.BindingContext);
                newStepProgressBarToolTip.PropertyChanged += stepProgressBar.OnToolTipSettingsPropertyChanged;
                if (newStepProgressBarToolTip.TextStyle != null)
                {
                    newStepProgressBarToolTip.TextStyle.PropertyChanged += stepProgressBar.OnToolTipTextStylePropertyChanged;
                }
            }

            if (newValue != null && stepProgressBar.IsLoaded)
            {
                stepProgressBar.toolTipView?.InvalidateToolTipLayout();
            }
        }

        private void OnToolTipTextStylePropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Any change to the tooltip text style only needs the tooltip layout refreshed.
            toolTipView?.InvalidateToolTipLayout();
        }

        private void OnNotStartedPropertyChanged(object? sender, StepProgressBarPropertyChangedEventArgs e)
        {
            // A replaced TextStyle must have its handler moved from the old style to the new one,
            // otherwise edits to the new style would not re-render the steps.
            if (e.PropertyName == "TextStyle")
            {
                if (e.OldValue is StepTextStyle oldStepTextStyle)
                {
                    oldStepTextStyle.BindingContext = null;
                    oldStepTextStyle.PropertyChanged -= OnNotStartedTextStylePropertyChanged;
                }

                SetInheritedBindingContext(NotStartedStepSettings.TextStyle, this.BindingContext);
                if (NotStartedStepSettings.TextStyle != null)
                {
                    NotStartedStepSettings.TextStyle.PropertyChanged += OnNotStartedTextStylePropertyChanged;
                }

                UpdateStepSettings(StepStatus.NotStarted);
            }
            else if (e.PropertyName == "ProgressColor")
            {
                // ProgressColor is ignored for NotStarted; the track handlers only read the
                // InProgress and Completed progress colors.
                return;
            }
            else if (StepTemplate == null)
            {
                InvalidateStepView(StepStatus.NotStarted);
            }
        }

        private void OnInProgressPropertyChanged(object? sender, StepProgressBarPropertyChangedEventArgs e)
        {
            if (e.PropertyName == "TextStyle")
            {
                if (e.OldValue is StepTextStyle oldStepTextStyle)
                {
                    oldStepTextStyle.BindingContext = null;
                    oldStepTextStyle.PropertyChanged -= OnInProgressTextStylePropertyChanged;
                }

                SetInheritedBindingContext(InProgressStepSettings.TextStyle, this.BindingContext);
                if (InProgressStepSettings.TextStyle != null)
                {
                    InProgressStepSettings.TextStyle.PropertyChanged += OnInProgressTextStylePropertyChanged;
                }

                UpdateStepSettings(StepStatus.InProgress);
            }
            else if (e.PropertyName == "ProgressColor")
            {
                // Only the tracks in front of InProgress steps are recolored; see
                // UpdateProgressColor.
                UpdateProgressColor(StepStatus.InProgress);
            }
            else if (StepTemplate == null)
            {
                InvalidateStepView(StepStatus.InProgress);
            }
        }

        private void OnCompletedPropertyChanged(object? sender, StepProgressBarPropertyChangedEventArgs e)
        {
            if (e.PropertyName == "TextStyle")
            {
                if (e.OldValue is StepTextStyle oldStepTextStyle)
                {
                    oldStepTextStyle.BindingContext = null;
                    oldStepTextStyle.PropertyChanged -= OnCompletedTextStylePropertyChanged;
                }

                SetInheritedBindingContext(CompletedStepSettings.TextStyle, this.BindingContext);
                if (CompletedStepSettings.TextStyle != null)
                {
                    CompletedStepSettings.TextStyle.PropertyChanged += OnCompletedTextStylePropertyChanged;
                }

                UpdateStepSettings(StepStatus.Completed);
            }
            else if (e.PropertyName == "ProgressColor")
            {
                UpdateProgressColor(StepStatus.Completed);
            }
            else if (StepTemplate == null)
            {
                InvalidateStepView(StepStatus.Completed);
            }
        }

        private void OnNotStartedTextStylePropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // When both text templates are set, no plain text uses the text style, so the change
            // is skipped.
            if (PrimaryTextTemplate != null && SecondaryTextTemplate != null)
            {
                return;
            }

            UpdateStepSettings(StepStatus.NotStarted);
        }

        private void OnInProgressTextStylePropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (PrimaryTextTemplate != null && SecondaryTextTemplate != null)
            {
                return;
            }

            UpdateStepSettings(StepStatus.InProgress);
        }

        private void OnCompletedTextStylePropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (PrimaryTextTemplate != null && SecondaryTextTemplate != null)
            {
                return;
            }

            UpdateStepSettings(StepStatus.Completed);
        }

        /// <summary>
        /// Re-renders the steps with one status after a settings or text-style change. The maxima
        /// are recomputed first because font sizes change text sizes. Only steps with that status
        /// get their track width updated.
        /// </summary>
        private void UpdateStepSettings(StepStatus status)
        {
            if (stepProgressBarItems == null)
            {
                return;
            }

            UpdateTextAreaSize();
            InvalidateMeasure();

            foreach (var stepView in stepViews)
            {
                if (stepView.StepProgressBarItem.Status == status)
                {
                    stepView.UpdateProgressBarWidth();
                }
            }

            InvalidateStepView(status);
        }

        /// <summary>
        /// Gives every step view the current text-area maxima but redraws text and visuals only for
        /// steps with the given status. It loops over Children and skips non-StepView entries such
        /// as the tooltip layout.
        /// </summary>
        private void InvalidateStepView(StepStatus status)
        {
            if (stepProgressBarItems == null || stepProgressBarItems.Count == 0)
            {
                return;
            }

            foreach (var stepView in Children)
            {
                if (stepView is StepView stepItemView)
                {
                    int index = stepViews.IndexOf(stepItemView);
                    stepViews[index].UpdateStepViewTextAreaSize(maximumPrimaryTextAreaSize, maximumSecondaryTextAreaSize);

                    StepProgressBarItem currentItem = stepProgressBarItems[index];
                    if (currentItem.Status == status)
                    {
                        // Invalidate StepView UI to update changes to step settings and text style.
                        stepViews[index].UpdateStepView();
                        stepViews[index].UpdateTextStyle(status);
                    }
                }
            }
        }

        /// <summary>
        /// Default for LabelPosition: Bottom under a horizontal orientation, End otherwise. It
        /// reads Orientation at the moment of the first LabelPosition read.
        /// </summary>
        private static LabelPosition GetDefaultLabelPosition(BindableObject bindable)
        {
            if (bindable is SfStepProgressBar stepProgressBar && stepProgressBar.Orientation == StepProgressBarOrientation.Horizontal)
            {
                return LabelPosition.Bottom;
            }
            return LabelPosition.End;
        }

        /// <summary>
        /// The track leading into a step is owned by the step view before it, so each matching step
        /// recolors stepViews[index − 1], and step 0 is skipped. With statuses Completed,
        /// Completed, InProgress, NotStarted and status InProgress, only stepViews[1] is recolored.
        /// </summary>
        private void UpdateProgressColor(StepStatus status)
        {
            if (stepProgressBarItems != null)
            {
                foreach (var stepView in stepViews)
                {
                    int index = stepViews.IndexOf(stepView);
                    StepProgressBarItem currentStep = stepProgressBarItems[index];
                    if (currentStep.Status == status)
                    {
                        if ((index - 1) < 0)
                            continue;
                        stepViews[index - 1].UpdateProgressColor(status);
                    }
                }
            }
        }

        #endregion

        #region private method

        private static bool IsRTL(View view)
        {
            if (view == null)
            {
                return false;
            }

            // EffectiveFlowDirection is a flag set, so the right-to-left bit is tested on its own.
            return (((IVisualElementController)view).EffectiveFlowDirection & EffectiveFlowDirection.RightToLeft) == EffectiveFlowDirection.RightToLeft;
        }

        /// <summary>
        /// Returns the first element of any enumerable, or null when it is empty.
        /// </summary>
        internal static object? GetFirstItem(IEnumerable collection)
        {
            var enumerator = collection.GetEnumerator();
            if (enumerator == null || !enumerator.MoveNext())
            {
                return null;
            }

            return enumerator.Current;
        }

        /// <summary>
        /// Replaces stepProgressBarItems with items built from ItemsSource and clears
        /// PropertyInfoCache. Null, non-enumerable sources, and sources without StepProgressBarItem
        /// elements and without a mapping all give an empty list.
        /// </summary>
        [RequiresUnreferencedCode("GetType is not trim compatible")]
        private List<StepProgressBarItem> GenerateStepProgressBarItem()
        {
            stepProgressBarItems = new List<StepProgressBarItem>();
            if (ItemsSource == null)
            {
                return stepProgressBarItems;
            }

            var list = ItemsSource as IEnumerable;
            if (list == null)
            {
                return stepProgressBarItems;
            }

            //// Initializes the cache for the PropertyInfo and PropertyAccessor
            PropertyInfoCache = new Dictionary<string, StepItemPropertyInfo>();

            // If any element is a StepProgressBarItem, the source is taken as a list of items.
            // Otherwise, with a mapping, the cache is built from the runtime type of the first
            // record and every record is converted.
            if (list.OfType<StepProgressBarItem>().Any())
            {
                foreach (StepProgressBarItem item in list)
                {
                    stepProgressBarItems.Add(item);
                }
            }
            else if (StepProgressBarMapping != null)
            {
                UpdatePropertyAccessorInfo(GetFirstItem(list), StepProgressBarMapping);
                foreach (var currentRecord in list)
                {
                    StepProgressBarItem stepProgressBarItem = CreateStepProgressBarItem(currentRecord);
                    stepProgressBarItems.Add(stepProgressBarItem);
                }
            }

            return stepProgressBarItems;
        }

        /// <summary>
        /// Builds the items, computes the text-area maxima, then creates one StepView per item. The
        /// maxima must exist first because every StepView receives them in its constructor.
        /// </summary>
        [UnconditionalSuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code", Justification = "<Pending>")]
        private void AddChildren()
        {
            stepProgressBarItems = GenerateStepProgressBarItem();
            maximumPrimaryTextAreaSize = GetMaximumPrimaryTextAreaSize();
            maximumSecondaryTextAreaSize = GetMaximumSecondaryTextAreaSize();

            for (int index = 0; index < stepProgressBarItems.Count; index++)
            {
                // The last step is flagged because its rect formulas leave out the trailing track.
                bool isLastItem = index == stepProgressBarItems.Count - 1;
                StepView stepView = new StepView(this, stepProgressBarItems[index], index, maximumPrimaryTextAreaSize, maximumSecondaryTextAreaSize, isLastItem);
                stepViews.Add(stepView);
                Children.Add(stepView);
            }

            // The tooltip layout is added after all step views, which keeps Children indexes of
            // step views equal to their stepViews indexes.
            InitializeToolTipView();
        }

        private void InitializeToolTipView()
        {
            if (!ShowToolTip)
            {
                return;
            }

            toolTipLayout = new AbsoluteLayout();
            // Input-transparent so taps on the overlay still reach the steps below it.
            toolTipLayout.InputTransparent = true;
            toolTipView = new ToolTipView(this);
            toolTipLayout.Add(toolTipView);
            Children.Add(toolTipLayout);
        }

        private void UpdateTextAreaSize()
        {
            maximumPrimaryTextAreaSize = GetMaximumPrimaryTextAreaSize();
            maximumSecondaryTextAreaSize = GetMaximumSecondaryTextAreaSize();
        }

        /// <summary>
        /// Finds the widest and tallest primary area over all items. Plain text is measured with a
        /// style using the largest font size among the three status styles, so the area fits
        /// whichever status the step takes. Items without primary text are skipped, and if none has
        /// any, the result is Size.Zero.
        /// </summary>
        private Size GetMaximumPrimaryTextAreaSize()
        {
            double maximumPrimaryTextWidth = 0;
            double maximumPrimaryTextHeight = 0;

            for (int index = 0; index < stepProgressBarItems?.Count; index++)
            {
                var stepProgressBarItem = stepProgressBarItems[index];
                if (PrimaryTextTemplate == null)
                {
                    if (stepProgressBarItem.PrimaryText == null && stepProgressBarItem.PrimaryFormattedText == null)
                        continue;

                    double maxFontSize = Math.Max(Math.Max(CompletedStepSettings.TextStyle.FontSize, InProgressStepSettings.TextStyle.FontSize), NotStartedStepSettings.TextStyle.FontSize);

                    var textStyle = new StepTextStyle
                    {
                        FontSize = maxFontSize,
                        Parent = this
                    };

                    var size = StepProgressBarHelper.GetPrimaryTextSize(stepProgressBarItem, textStyle);
                    maximumPrimaryTextWidth = Math.Max(maximumPrimaryTextWidth, size.Width);
                    maximumPrimaryTextHeight = Math.Max(maximumPrimaryTextHeight, size.Height);
                }
                else
                {
                    var template = PrimaryTextTemplate;
                    // Each item's template view is created once and cached on the item, so later
                    // recalculations reuse it.
                    if (stepProgressBarItem.PrimaryCustomView == null)
                    {
                        stepProgressBarItem.PrimaryCustomView = StepProgressBarHelper.GetTemplateView(template, stepProgressBarItem, this);
                    }
                    if (stepProgressBarItem.PrimaryCustomView == null)
                        continue;
                    // Missing sizes are written back onto the view: width 100, height = actual
                    // step size + 16 + the item's track size. For an actual step size of 32 and a
                    // track size of 50, that is 98. Later calls see these values as explicit
                    // requests.
                    stepProgressBarItem.PrimaryCustomView.WidthRequest = stepProgressBarItem.PrimaryCustomView.WidthRequest <= 0 ? 100 : stepProgressBarItem.PrimaryCustomView.WidthRequest;
                    stepProgressBarItem.PrimaryCustomView.HeightRequest = stepProgressBarItem.PrimaryCustomView.HeightRequest <= 0 ? StepProgressBarHelper.GetActualStepSize(StepSize) + (2 * markerPadding) + stepProgressBarItem.ProgressTrackSize : stepProgressBarItem.PrimaryCustomView.HeightRequest;
                    maximumPrimaryTextWidth = Math.Max(maximumPrimaryTextWidth, stepProgressBarItem.PrimaryCustomView.WidthRequest);
                    maximumPrimaryTextHeight = Math.Max(maximumPrimaryTextHeight, stepProgressBarItem.PrimaryCustomView.HeightRequest);
                }
            }

            return new Size(maximumPrimaryTextWidth, maximumPrimaryTextHeight);
        }

        /// <summary>
        /// Same procedure as the primary maximum, using secondary text or SecondaryTextTemplate
        /// views.
        /// </summary>
        private Size GetMaximumSecondaryTextAreaSize()
        {
            double maximumSecondaryTextWidth = 0;
            double maximumSecondaryTextHeight = 0;

            for (int index = 0; index < stepProgressBarItems?.Count; index++)
            {
                var stepProgressBarItem = stepProgressBarItems[index];
                if (SecondaryTextTemplate == null)
                {
                    if (stepProgressBarItem.SecondaryText == null && stepProgressBarItem.SecondaryFormattedText == null)
                        continue;

                    double maxFontSize = Math.Max(Math.Max(CompletedStepSettings.TextStyle.FontSize, InProgressStepSettings.TextStyle.FontSize), NotStartedStepSettings.TextStyle.FontSize);

                    var textStyle = new StepTextStyle
                    {
                        FontSize = maxFontSize,
                        Parent = this
                    };

                    Size size = StepProgressBarHelper.GetSecondaryTextSize(stepProgressBarItem, textStyle);
                    maximumSecondaryTextWidth = Math.Max(maximumSecondaryTextWidth, size.Width);
                    maximumSecondaryTextHeight = Math.Max(maximumSecondaryTextHeight, size.Height);
                }
                else
                {
                    var template = SecondaryTextTemplate;
                    if (stepProgressBarItem.SecondaryCustomView == null)
                    {
                        stepProgressBarItem.SecondaryCustomView = StepProgressBarHelper.GetTemplateView(template, stepProgressBarItem, this);
                    }
                    if (stepProgressBarItem.SecondaryCustomView == null)
                        continue;
                    stepProgressBarItem.SecondaryCustomView.WidthRequest = stepProgressBarItem.SecondaryCustomView.WidthRequest <= 0 ? 100 : stepProgressBarItem.SecondaryCustomView.WidthRequest;
                    stepProgressBarItem.SecondaryCustomView.HeightRequest = stepProgressBarItem.SecondaryCustomView.HeightRequest <= 0 ? StepProgressBarHelper.GetActualStepSize(StepSize) + (2 * markerPadding) + stepProgressBarItem.ProgressTrackSize : stepProgressBarItem.SecondaryCustomView.HeightRequest;
                    maximumSecondaryTextWidth = Math.Max(maximumSecondaryTextWidth, stepProgressBarItem.SecondaryCustomView.WidthRequest);
                    maximumSecondaryTextHeight = Math.Max(maximumSecondaryTextHeight, stepProgressBarItem.SecondaryCustomView.HeightRequest);
                }
            }

            return new Size(maximumSecondaryTextWidth, maximumSecondaryTextHeight);
        }

        /// <summary>
        /// Builds PropertyInfoCache from the runtime type of a sample record; nothing is cached if
        /// either argument is null.
        /// </summary>
        [RequiresUnreferencedCode("GetType is not trim compatible")]
        private void UpdatePropertyAccessorInfo(object? obj, StepProgressBarItemMapping stepProgressBarItemMapping)
        {
            if (obj == null || stepProgressBarItemMapping == null)
            {
                return;
            }

            UpdatePropertyInfoCache(obj.GetType(), stepProgressBarItemMapping);
        }

        /// <summary>
        /// For each mapping property holding a string, finds the record property with that name and
        /// pairs its accessor with the accessor of a StepProgressBarItem property. Mapping entries
        /// that are not strings, or that name no record property, are skipped.
        /// </summary>
        private void UpdatePropertyInfoCache([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties)] Type customobjectType, StepProgressBarItemMapping stepProgressBarItemMapping)
        {
            var cachedProperties = typeof(StepProgressBarItem).GetProperties().ToList();
            var mappedProperties = typeof(StepProgressBarItemMapping).GetProperties();

            foreach (var item in mappedProperties)
            {
                var mappingPropertyValue = item.GetValue(stepProgressBarItemMapping);
                if (mappingPropertyValue is not string mappingPropertyName)
                {
                    continue;
                }

                var customobjectTypeProperty = customobjectType.GetProperty(mappingPropertyName);
                if (customobjectTypeProperty == null)
                {
                    continue;
                }

                var propertyAccessor = FastReflectionCaches.PropertyAccessorCache.Get(customobjectTypeProperty);
                // The target defaults to the item property with the same name as the mapping
                // property; the five known Mapping names below are redirected to Status,
                // PrimaryText, SecondaryText, ProgressValue and ImageSource.
                var StepItemInfo = cachedProperties.FirstOrDefault(x => x.Name == item.Name);
                if (item.Name == "StatusMapping")
                {
                    StepItemInfo = cachedProperties.FirstOrDefault(x => x.Name == "Status");
                }

                if (item.Name == "PrimaryTextMapping")
                {
                    StepItemInfo = cachedProperties.FirstOrDefault(x => x.Name == "PrimaryText");
                }

                if (item.Name == "SecondaryTextMapping")
                {
                    StepItemInfo = cachedProperties.FirstOrDefault(x => x.Name == "SecondaryText");
                }

                if (item.Name == "ProgressValueMapping")
                {
                    StepItemInfo = cachedProperties.FirstOrDefault(x => x.Name == "ProgressValue");
                }

                if (item.Name == "ImageSourceMapping")
                {
                    StepItemInfo = cachedProperties.FirstOrDefault(x => x.Name == "ImageSource");
                }

                // Entries whose target name matches no item property are left out, so
                // CreateStepProgressBarItem never sets them.
                if (StepItemInfo != null)
                {
                    var cachedPropertyAccessor = FastReflectionCaches.PropertyAccessorCache.Get(StepItemInfo);
                    PropertyInfoCache?.Add(item.Name, new(cachedPropertyAccessor, propertyAccessor));
                }
            }
        }

        /// <summary>
        /// Hooks the handlers for the default settings objects created by defaultValueCreator,
        /// which the property-changed callbacks never see.
        /// </summary>
        private void WireEvents()
        {
            if (NotStartedStepSettings != null)
            {
                NotStartedStepSettings.StepProgressBarPropertyChanged += OnNotStartedPropertyChanged;
                if (NotStartedStepSettings.TextStyle != null)
                {
                    NotStartedStepSettings.TextStyle.PropertyChanged += OnNotStartedTextStylePropertyChanged;
                }
            }

            if (InProgressStepSettings != null)
            {
                InProgressStepSettings.StepProgressBarPropertyChanged += OnInProgressPropertyChanged;
                if (InProgressStepSettings.TextStyle != null)
                {
                    InProgressStepSettings.TextStyle.PropertyChanged += OnInProgressTextStylePropertyChanged;
                }
            }

            if (CompletedStepSettings != null)
            {
                CompletedStepSettings.StepProgressBarPropertyChanged += OnCompletedPropertyChanged;
                if (CompletedStepSettings.TextStyle != null)
                {
                    CompletedStepSettings.TextStyle.PropertyChanged += OnCompletedTextStylePropertyChanged;
                }
            }
        }

        /// <summary>
        /// Status for the active step from the clamped progress value: 100 or more gives Completed,
        /// 0 or less gives NotStarted, anything between gives InProgress.
        /// </summary>
        private StepStatus GetActiveStepStatus()
        {
            double progressValue = GetActiveStepProgressValue();
            if (progressValue == 100)
            {
                return StepStatus.Completed;
            }
            else if (progressValue == 0)
            {
                return StepStatus.NotStarted;
            }
            return StepStatus.InProgress;
        }

        /// <summary>
        /// Forward start point: the step before the first non-completed one, or 0 if that is step
        /// 0. For Completed, Completed, NotStarted, NotStarted it returns 1; when all steps are
        /// completed it returns the last index; with no steps it returns -1.
        /// </summary>
        private int GetAnimationStartIndex()
        {
            int index = 0;
            foreach (var stepView in stepViews)
            {
                if (stepView.StepProgressBarItem.Status != StepStatus.Completed)
                {
                    return index == 0 ? index : index - 1;
                }

                index++;
            }
            return index >= stepViews.Count ? index - 1 : index;
        }

        /// <summary>
        /// Clamps ActiveStepIndex: negative gives -1, past the end gives the last index, so 10 with
        /// 4 steps gives 3.
        /// </summary>
        private int GetValidActiveStepIndex()
        {
            if (ActiveStepIndex < 0)
            {
                return -1;
            }
            else if (ActiveStepIndex >= stepViews.Count)
            {
                return stepViews.Count - 1;
            }
            return ActiveStepIndex;
        }

        /// <summary>
        /// Redraws a step after its status changed: measure is invalidated, then the track width,
        /// text style and visuals are updated for the new status.
        /// </summary>
        private void UpdateStepViewOnAnimation(StepView stepView, StepStatus status)
        {
            InvalidateMeasure();
            stepView.UpdateProgressBarWidth();
            stepView.UpdateTextStyle(status);
            stepView.UpdateStepView();
        }

        /// <summary>
        /// Size of one step when at most one text area exists. markerSize already includes the 8
        /// padding, and markerPadding / 2 is integer 4. Vertical Start/End with a 60×20 text, 40
        /// marker, spacing 5 and track 50 gives width 60 + 40 + 5 + 8 = 113 and height 40 + 50 + 16
        /// − 4 = 102. For the last step the height is max(20, 40) + 12 = 52.
        /// </summary>
        private Rect GetStepRectForSingleText(double xPosition, double yPosition, Size currentStepTextSize, Size maximumTextSize, bool isVerticalOrientation, double markerSize, bool isMarkerSizeGreater, int index, double progressTrackSize)
        {
            double width = 0, height = 0;

            bool isLastIndex = index == this.stepProgressBarItems?.Count - 1;
            double labelSpacing = LabelSpacing < 0 ? 0 : LabelSpacing;

            if (isVerticalOrientation)
            {
                if (LabelPosition == LabelPosition.Top || LabelPosition == LabelPosition.Bottom)
                {
                    // Vertical Top/Bottom stacks marker, text and spacing; the width fits the
                    // wider of the text area and the marker.
                    width = (Math.Max(maximumTextSize.Width, markerSize)) + markerPadding;
                    height = markerSize + currentStepTextSize.Height + labelSpacing + (2 * markerPadding) + (!isLastIndex ? progressTrackSize : 0) - (markerPadding / 2);
                }
                else if (LabelPosition == LabelPosition.Start || LabelPosition == LabelPosition.End)
                {
                    width = maximumTextSize.Width + markerSize + labelSpacing + markerPadding;
                    height = (isLastIndex ? Math.Max(currentStepTextSize.Height, markerSize) : markerSize + Math.Max(currentStepTextSize.Height, progressTrackSize)) + (2 * markerPadding) - (markerPadding / 2);
                }
            }
            else
            {
                if (LabelPosition == LabelPosition.Top || LabelPosition == LabelPosition.Bottom)
                {
                    if (isLastIndex)
                    {
                        width = isMarkerSizeGreater ? markerSize : currentStepTextSize.Width;
                    }
                    else
                    {
                        // Horizontal Top/Bottom: half of (text + marker) reaches the marker
                        // centre, then padding and a track at least as wide as the text. With text
                        // 60 and marker 40: 50 + 8 + 60 = 118. The last step is only max(marker,
                        // text) wide.
                        width = (isMarkerSizeGreater ? markerSize : (currentStepTextSize.Width + markerSize) / 2.0) + markerPadding + Math.Max(currentStepTextSize.Width, progressTrackSize);
                    }

                    height = maximumTextSize.Height + markerSize + labelSpacing;
                }
                else if (LabelPosition == LabelPosition.Start || LabelPosition == LabelPosition.End)
                {
                    // Horizontal Start/End puts text, spacing and marker in a row, plus 12 padding
                    // and the track unless this is the last step.
                    width = (currentStepTextSize.Width + markerSize + labelSpacing + (markerPadding + (markerPadding / 2)) + (isLastIndex ? 0 : progressTrackSize));
                    height = Math.Max(maximumTextSize.Height, markerSize);
                }
            }

            return new Rect(xPosition, yPosition, width, height);
        }

        /// <summary>
        /// Size of one step when both primary and secondary text exist; LabelPosition is not read.
        /// Vertical steps put the two text columns on either side of the marker: 80 + 60 + 40 + 2×5
        /// = 190 wide for maxima 80 and 60, marker 40 and spacing 5.
        /// </summary>
        private Rect GetStepRect(double xPosition, double yPosition, bool isVerticalOrientation, double maximumCurrentTextAreaWidth, double maximumCurrentTextAreaHeight, double markerSize, bool isMarkerSizeGreater, int index, double progressTrackSize)
        {
            double width = 0, height = 0;
            double primaryTextWidth = maximumPrimaryTextAreaSize.Width;
            double secondaryTextWidth = maximumSecondaryTextAreaSize.Width;
            double primaryTextHeight = maximumPrimaryTextAreaSize.Height;
            double secondaryTextHeight = maximumSecondaryTextAreaSize.Height;
            bool isLastIndex = index == this.stepProgressBarItems?.Count - 1;
            double labelSpacing = LabelSpacing < 0 ? 0 : LabelSpacing;

            if (isVerticalOrientation)
            {
                width = primaryTextWidth + secondaryTextWidth + markerSize + 2 * labelSpacing;
                // Height uses the same rule as the single-text vertical Start/End case: marker
                // plus the larger of text height and track, plus 12.
                height = (isLastIndex ? Math.Max(maximumCurrentTextAreaHeight, markerSize) : markerSize + Math.Max(maximumCurrentTextAreaHeight, progressTrackSize)) + (2 * markerPadding) - (markerPadding / 2);
            }
            else
            {
                if (isLastIndex)
                {
                    width = isMarkerSizeGreater ? markerSize : maximumCurrentTextAreaWidth;
                }
                else
                {
                    // Horizontal width follows the same rule as single text under Top/Bottom; the
                    // height stacks both text rows around the marker.
                    width = (isMarkerSizeGreater ? markerSize : (maximumCurrentTextAreaWidth + markerSize) / 2.0) + markerPadding + Math.Max(maximumCurrentTextAreaWidth, progressTrackSize);
                }

                height = primaryTextHeight + secondaryTextHeight + markerSize + 2 * labelSpacing;
            }

            return new Rect(xPosition, yPosition, width, height);
        }

        /// <summary>
        /// Clamps ActiveStepProgressValue to 0–100 without changing the stored value.
        /// </summary>
        private double GetActiveStepProgressValue()
        {
            if (ActiveStepProgressValue < 0)
            {
                return 0;
            }

            if (ActiveStepProgressValue > 100)
            {
                return 100;
            }

            return ActiveStepProgressValue;
        }

        /// <summary>
        /// Formatted text wins over plain text; with neither, the result is empty, which shows as
        /// an empty field in the accessibility text.
        /// </summary>
        private string GetPrimaryText(StepProgressBarItem stepProgressBarItem)
        {
            if (stepProgressBarItem.PrimaryFormattedText != null)
            {
                return stepProgressBarItem.PrimaryFormattedText.ToString() ?? "";
            }
            else if (stepProgressBarItem.PrimaryText != null)
            {
                return stepProgressBarItem.PrimaryText;
            }

            return string.Empty;
        }

        private string GetSecondaryText(StepProgressBarItem stepProgressBarItem)
        {
            if (stepProgressBarItem.SecondaryFormattedText != null)
            {
                return stepProgressBarItem.SecondaryFormattedText.ToString() ?? "";
            }
            else if (stepProgressBarItem.SecondaryText != null)
            {
                return stepProgressBarItem.SecondaryText;
            }

            return string.Empty;
        }

        /// <summary>
        /// Computes the tooltip anchor in control coordinates for one step. It starts at the step's
        /// arranged bounds, 4 below the top, and moves to the marker centre using the same layout
        /// modes as measure. Text sizes here use the item's own status text style.
        /// </summary>
        private Point GetToolTipPosition(StepProgressBarItem stepProgressBarItem)
        {
            if (stepProgressBarItems == null)
            {
                return new Point();
            }

            double size = StepProgressBarHelper.GetActualStepSize(StepSize);
            double labelSpacing = LabelSpacing < 0 ? 0 : LabelSpacing;

            int stepIndex = stepProgressBarItems.IndexOf(stepProgressBarItem);
            StepView stepView = stepViews[stepIndex];

            bool isBiDirectionAvailable = !maximumPrimaryTextAreaSize.IsZero && !maximumSecondaryTextAreaSize.IsZero;
            var isHorizontalOrientation = Orientation == StepProgressBarOrientation.Horizontal;
            var stepSettings = StepProgressBarHelper.GetStepSettings(stepProgressBarItem.Status, this);

            var primaryTextSize = StepProgressBarHelper.GetPrimaryTextSize(stepProgressBarItem, stepSettings.TextStyle);
            var secondaryTextSize = StepProgressBarHelper.GetSecondaryTextSize(stepProgressBarItem, stepSettings.TextStyle);

            double xPosition = stepView.Bounds.X;
            double yPosition = stepView.Bounds.Y + markerPadding / 2.0;

            // Half the marker size: (8 + actual step size) / 2, e.g. 20 for an actual size of 32.
            double spacing = (markerPadding + size) / 2;

            if (isBiDirectionAvailable)
            {
                if (isHorizontalOrientation)
                {
                    var maximumTextWidth = Math.Max(primaryTextSize.Width, secondaryTextSize.Width);
                    var isMarkerIsGreater = size > maximumTextWidth;
                    var maxStepHeight = Math.Max(primaryTextSize.Height, secondaryTextSize.Height);
                    // With both text areas horizontal, the anchor sits at half the wider text or
                    // at the marker centre, below the taller text. Step X 100, text widths 60 and
                    // 50, heights 20, spacing 5 and actual size 32 give (130, 4 + 20 + 5 = 29).
                    return new Point(xPosition + (isMarkerIsGreater ? spacing : maximumTextWidth / 2.0), yPosition + maxStepHeight + labelSpacing);
                }
                else
                {
                    // Vertically the secondary column comes first, so the anchor is moved past its
                    // width, the label spacing and half the marker.
                    return new Point(xPosition + maximumSecondaryTextAreaSize.Width + spacing + labelSpacing, yPosition);
                }
            }
            else
            {
                // Single-text mode uses whichever of the item's texts corresponds to the non-zero
                // maximum.
                var primaryCustomView = maximumPrimaryTextAreaSize.IsZero ? secondaryTextSize : primaryTextSize;
                bool isMarkerSizeGreater;

                if (isHorizontalOrientation)
                {
                    isMarkerSizeGreater = size > primaryCustomView.Width;
                    if (LabelPosition == LabelPosition.Start)
                    {
                        return new Point(xPosition + primaryCustomView.Width + labelSpacing + spacing, yPosition);
                    }
                    else if (LabelPosition == LabelPosition.End)
                    {
                        return new Point(xPosition + spacing, yPosition);
                    }
                    else if (LabelPosition == LabelPosition.Top)
                    {
                        return new Point(xPosition + (isMarkerSizeGreater ? spacing : primaryCustomView.Width / 2.0), yPosition + primaryCustomView.Height + labelSpacing);
                    }
                    else if (LabelPosition == LabelPosition.Bottom)
                    {
                        return new Point(xPosition + (isMarkerSizeGreater ? spacing : primaryCustomView.Width / 2.0), yPosition);
                    }
                }
                else
                {
                    var maximumCustomView = maximumPrimaryTextAreaSize.IsZero ? maximumSecondaryTextAreaSize : maximumPrimaryTextAreaSize;
                    isMarkerSizeGreater = size > primaryCustomView.Width;

                    if (LabelPosition == LabelPosition.Start)
                    {
                        return new Point(xPosition + maximumCustomView.Width + labelSpacing + spacing, yPosition);
                    }
                    else if (LabelPosition == LabelPosition.End)
                    {
                        return new Point(xPosition + spacing, yPosition);
                    }
                    else if (LabelPosition == LabelPosition.Top)
                    {
                        // Vertical Top/Bottom anchors add another 4 to X; Top also moves Y below
                        // the tallest text area.
                        return new Point(xPosition + (isMarkerSizeGreater ? spacing : maximumCustomView.Width / 2.0) + (markerPadding / 2.0), yPosition + maximumCustomView.Height + labelSpacing);
                    }
                    else if (LabelPosition == LabelPosition.Bottom)
                    {
                        return new Point(xPosition + (isMarkerSizeGreater ? spacing : maximumCustomView.Width / 2.0) + (markerPadding / 2.0), yPosition);
                    }
                }

                // Reached only for a LabelPosition outside the four handled values.
                return new Point();
            }
        }

        private void OnToolTipSettingsPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == null)
            {
                return;
            }

            switch (e.PropertyName)
            {
                case "TextStyle":
                    // When the TextStyle object is replaced, this same handler is attached to the
                    // new style so its edits also refresh the tooltip.
                    ToolTipSettings.TextStyle.PropertyChanged += OnToolTipSettingsPropertyChanged;
                    break;
            }

            toolTipView?.InvalidateToolTipLayout();
        }

        /// <summary>
        /// Creates the tooltip layout when none exists (InitializeToolTipView does nothing while
        /// ShowToolTip is false), or removes it when ShowToolTip is off. Turning it on while a
        /// layout already exists changes nothing.
        /// </summary>
        internal void UpdateToolTipView()
        {
            var isToolTipVisible = ShowToolTip;
            if (toolTipLayout == null)
            {
                InitializeToolTipView();
            }
            else if (!isToolTipVisible && toolTipLayout != null)
            {
                RemoveToolTipView();
            }
        }

        /// <summary>
        /// Detaches the view and layout and clears both fields so UpdateToolTipView can create them
        /// again.
        /// </summary>
        private void RemoveToolTipView()
        {
            if (toolTipLayout == null || toolTipView == null)
            {
                return;
            }

            toolTipLayout.Remove(toolTipView);
            Children.Remove(toolTipLayout);
            toolTipView = null;
            toolTipLayout = null;
        }

        /// <summary>
        /// Hides the tooltip with animation only while ShowToolTip is on.
        /// </summary>
        private void HideToolTip()
        {
            if (ShowToolTip)
            {
                toolTipView?.Hide(true);
            }
        }

        #endregion

        #region renderer methods

        /// <summary>
        /// Measures each step view with the rect from GetStepRect or GetStepRectForSingleText and
        /// adds them up along the orientation axis. The desired size ignores the constraints.
        /// </summary>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            // Children are built here when ItemsSource was set before load and nothing has created
            // them yet.
            if (Children.Count == 0 && ItemsSource != null)
            {
                AddChildren();
            }

            // Exactly one of these three flags is true. Both maxima non-zero is bidirectional;
            // exactly one is single text; neither means no text, which still uses the single-text
            // formula with zero sizes.
            bool isBiDirectionAvailable = !maximumPrimaryTextAreaSize.IsZero && !maximumSecondaryTextAreaSize.IsZero;
            bool isSingleTextAreaAvailable = (!maximumPrimaryTextAreaSize.IsZero && maximumSecondaryTextAreaSize.IsZero) || (maximumPrimaryTextAreaSize.IsZero && !maximumSecondaryTextAreaSize.IsZero);
            bool isCustomViewAvailable = maximumPrimaryTextAreaSize.IsZero && maximumSecondaryTextAreaSize.IsZero;
            var isVerticalOrientation = Orientation == StepProgressBarOrientation.Vertical;
            double desiredWidth = 0, desiredHeight = 0;

            foreach (var stepProgressBarItem in Children)
            {
                if (stepProgressBarItem is StepView stepView && stepProgressBarItems != null)
                {
                    int stepViewIndex = stepViews.IndexOf(stepView);
                    var currentStepProgressBarItem = stepProgressBarItems[stepViewIndex];
                    // A track size of 0 or less is replaced with 50 on the item itself, so arrange
                    // and the semantics pass see the same value.
                    currentStepProgressBarItem.ProgressTrackSize = currentStepProgressBarItem.ProgressTrackSize > 0 ? currentStepProgressBarItem.ProgressTrackSize : 50;

                    var stepSettings = StepProgressBarHelper.GetStepSettings(currentStepProgressBarItem.Status, this);
                    var primaryTextSize = StepProgressBarHelper.GetPrimaryTextSize(currentStepProgressBarItem, stepSettings.TextStyle);
                    var secondaryTextSize = StepProgressBarHelper.GetSecondaryTextSize(currentStepProgressBarItem, stepSettings.TextStyle);
                    int spacing = markerPadding;

                    var maximumTextWidth = Math.Max(primaryTextSize.Width, secondaryTextSize.Width);
                    // Marker size: actual step size plus 8.
                    var stepSize = StepProgressBarHelper.GetActualStepSize(StepSize) + spacing;
                    Rect stepRect;

                    if (isBiDirectionAvailable)
                    {
                        var maximumTextHeight = Math.Max(primaryTextSize.Height, secondaryTextSize.Height);
                        bool isMarkerIsGreater = stepSize > maximumTextWidth;
                        stepRect = GetStepRect(0, 0, isVerticalOrientation, maximumTextWidth, maximumTextHeight, stepSize, isMarkerIsGreater, stepViewIndex, currentStepProgressBarItem.ProgressTrackSize);
                        stepView.Measure(stepRect.Width, stepRect.Height);
                    }
                    else
                    {
                        var textSize = maximumPrimaryTextAreaSize.IsZero ? secondaryTextSize : primaryTextSize;
                        bool isMarkerIsGreater = stepSize > textSize.Width;
                        var maximumTextSize = maximumPrimaryTextAreaSize.IsZero ? maximumSecondaryTextAreaSize : maximumPrimaryTextAreaSize;
                        stepRect = GetStepRectForSingleText(0, 0, textSize, maximumTextSize, isVerticalOrientation, stepSize, isMarkerIsGreater, stepViewIndex, currentStepProgressBarItem.ProgressTrackSize);
                        stepView.Measure(stepRect.Width, stepRect.Height);
                    }

                    if (isVerticalOrientation)
                    {
                        // Vertical: heights add up, width is the widest step. 40 extra is added
                        // once, for the first step, when tooltips are on and that step has
                        // ToolTipText.
                        desiredHeight += (stepViewIndex == 0 && ShowToolTip && currentStepProgressBarItem.ToolTipText != null ? toolTipSpacing : 0) + stepRect.Height;
                        desiredWidth = Math.Max(desiredWidth, stepRect.Width);
                    }
                    else
                    {
                        // Horizontal widths add up, minus (text width − marker)/2 for each later
                        // step, matching the shift in ArrangeContent. Three bottom-labelled steps
                        // with text 60 and marker 40 give 118 + (118 − 10) + (60 − 10) = 276.
                        // There is no shift for single text at Start/End or when no text exists.
                        desiredWidth += stepRect.Width - (stepViewIndex != 0 && !(isSingleTextAreaAvailable && (LabelPosition == LabelPosition.Start || LabelPosition == LabelPosition.End)) && !isCustomViewAvailable ? ((Math.Max(primaryTextSize.Width, secondaryTextSize.Width) - stepSize) / 2.0) : 0);
                        // Horizontal height is the tallest step, plus 40 when tooltips are on and
                        // any item has ToolTipText.
                        desiredHeight = Math.Max(desiredHeight, (ShowToolTip && stepProgressBarItems.Any(item => item.ToolTipText != null)) ? stepRect.Height + toolTipSpacing : stepRect.Height);
                    }
                }
                else if (stepProgressBarItem is AbsoluteLayout layout)
                {
                    // The tooltip overlay is measured with the full constraints but does not add
                    // to the desired size.
                    layout.Measure(widthConstraint, heightConstraint);
                }
            }

            Size size = new Size(desiredWidth, desiredHeight);
            return size;
        }

        /// <summary>
        /// Places each step view by moving a cursor along the orientation axis, using the same rect
        /// formulas and shifts as MeasureContent. The tooltip overlay gets the whole bounds.
        /// </summary>
        protected override Size ArrangeContent(Rect bounds)
        {
            double startX = bounds.Left;
            double startY = bounds.Top;
            var isVerticalOrientation = Orientation == StepProgressBarOrientation.Vertical;
            var isBiDirectionAvailable = !this.maximumPrimaryTextAreaSize.IsZero && !this.maximumSecondaryTextAreaSize.IsZero;

            for (int childIndex = 0; childIndex < Children.Count; childIndex++)
            {
                var child = this.Children[childIndex];

                if (child is StepView stepView && stepProgressBarItems != null)
                {
                    int stepViewIndex = stepViews.IndexOf(stepView);
                    var currentStepProgressBarItem = stepProgressBarItems[stepViewIndex];
                    currentStepProgressBarItem.ProgressTrackSize = currentStepProgressBarItem.ProgressTrackSize > 0 ? currentStepProgressBarItem.ProgressTrackSize : 50;

                    var stepSettings = StepProgressBarHelper.GetStepSettings(currentStepProgressBarItem.Status, this);
                    var primaryTextSize = StepProgressBarHelper.GetPrimaryTextSize(currentStepProgressBarItem, stepSettings.TextStyle);
                    var secondaryTextSize = StepProgressBarHelper.GetSecondaryTextSize(currentStepProgressBarItem, stepSettings.TextStyle);
                    int spacing = markerPadding;
                    var stepSize = StepProgressBarHelper.GetActualStepSize(StepSize) + spacing;

                    if (isBiDirectionAvailable)
                    {
                        double maximumCurrentTextAreaWidth = Math.Max(primaryTextSize.Width, secondaryTextSize.Width);
                        double maximumCurrentTextAreaHeight = Math.Max(primaryTextSize.Height, secondaryTextSize.Height);
                        bool isMarkerSizeGreater = stepSize > maximumCurrentTextAreaWidth;
                        // In horizontal mode each later step starts (text width − marker)/2 before
                        // the cursor when its text is wider than the marker. With text 60 and
                        // marker 40, the second step starts at 118 − 10 = 108 and the third at 226
                        // − 10 = 216.
                        startX = (stepViewIndex == 0 || isMarkerSizeGreater || isVerticalOrientation) ? startX : startX - ((maximumCurrentTextAreaWidth - stepSize) / 2.0);
                        Rect stepRect = GetStepRect(startX, startY, isVerticalOrientation, maximumCurrentTextAreaWidth, maximumCurrentTextAreaHeight, stepSize, isMarkerSizeGreater, stepViewIndex, currentStepProgressBarItem.ProgressTrackSize);

                        // Steps are pushed down by 40 when tooltips are on and some item
                        // (horizontal) or the first item (vertical) has ToolTipText, matching the
                        // extra height added in measure.
                        double tooltipMargin = !isVerticalOrientation ? (ShowToolTip && stepProgressBarItems.Any(item => item.ToolTipText != null) ? toolTipSpacing : 0) : (ShowToolTip && stepProgressBarItems[0].ToolTipText != null ? toolTipSpacing : 0);
                        var startPositionY = stepRect.Y + tooltipMargin;
                        child.Arrange(new Rect(stepRect.X, startPositionY, stepRect.Width, stepRect.Height));

                        // The cursor advances by the rect width horizontally or its height
                        // vertically, never both.
                        startX = isVerticalOrientation ? startX : startX + stepRect.Width;
                        startY = isVerticalOrientation ? startY + stepRect.Height : startY;
                    }
                    else
                    {
                        var textSize = maximumPrimaryTextAreaSize.IsZero ? secondaryTextSize : primaryTextSize;
                        bool isMarkerSizeGreater = stepSize > textSize.Width;
                        var maximumTextSize = maximumPrimaryTextAreaSize.IsZero ? maximumSecondaryTextAreaSize : maximumPrimaryTextAreaSize;
                        // Same shift in single-text mode, except horizontal Start/End layouts,
                        // whose rects already place text and marker side by side.
                        startX = (stepViewIndex == 0 || (!isVerticalOrientation && (LabelPosition == LabelPosition.Start || LabelPosition == LabelPosition.End)) || isMarkerSizeGreater || isVerticalOrientation) ? startX : startX - ((textSize.Width - stepSize) / 2.0);
                        Rect stepRect = GetStepRectForSingleText(startX, startY, textSize, maximumTextSize, isVerticalOrientation, stepSize, isMarkerSizeGreater, stepViewIndex, currentStepProgressBarItem.ProgressTrackSize);

                        double tooltipMargin = !isVerticalOrientation ? (ShowToolTip && stepProgressBarItems.Any(item => item.ToolTipText != null) ? toolTipSpacing : 0) : (ShowToolTip && stepProgressBarItems[0].ToolTipText != null ? toolTipSpacing : 0);
                        var startPositionY = stepRect.Y + tooltipMargin;
                        child.Arrange(new Rect(stepRect.X, startPositionY, stepRect.Width, stepRect.Height));

                        startX = isVerticalOrientation ? startX : startX + stepRect.Width;
                        startY = isVerticalOrientation ? startY + stepRect.Height : startY;
                    }
                }
                else if (child is AbsoluteLayout layout)
                {
                    layout.Arrange(bounds);
                }
            }

            // The first animation waits for the dispatcher so it runs after this arrange has given
            // the step views their bounds; it is dispatched again after each arrange until it
            // actually starts.
            if (!isAnimationStarted)
            {
                // Animation initialization added dispatcher to ensure all thread animates appropriately.
                Dispatcher.Dispatch(() =>
                {
                    AnimateProgress();
                });
            }

            return bounds.Size;
        }

        /// <inheritdoc/>
        protected override List<SemanticsNode> GetSemanticsNodesCore(double width, double height)
        {
            // One accessibility node per step, placed at the marker, with text listing the step
            // number, both texts and the status.
            Size currentSize = new Size(width, height);
            // The cache is reused only when the size is unchanged and there are no items; with
            // items, the nodes are rebuilt on every call.
            if (semanticsNodes != null && semanticsSize == currentSize && stepProgressBarItems == null)
            {
                return semanticsNodes;
            }

            semanticsNodes = new();
            semanticsSize = currentSize;

            var startX = 0d;
            var startY = 0d;

            bool isBiDirectionAvailable = !maximumPrimaryTextAreaSize.IsZero && !maximumSecondaryTextAreaSize.IsZero;
            var isVerticalOrientation = Orientation == StepProgressBarOrientation.Vertical;

            double currentStepX = 0, currentStepY = 0;
            int spacing = markerPadding;
            // Same marker size as measure and arrange.
            var stepSize = StepProgressBarHelper.GetActualStepSize(StepSize) + spacing;

            for (int i = 0; i < Children.Count; i++)
            {
                if (Children[i] is not StepView)
                {
                    continue;
                }
                StepView stepView = (StepView)Children[i];
                int stepViewIndex = stepViews.IndexOf(stepView);
                var stepHeader = $"Step {stepViewIndex + 1}";
                string? primaryText = null, secondaryText = null;
                var stepStatus = string.Empty;
                StepProgressBarItem? stepProgressBarItem = null;

                if (stepProgressBarItems != null)
                {
                    stepProgressBarItem = stepProgressBarItems[stepViewIndex];
                    var stepSettings = StepProgressBarHelper.GetStepSettings(stepProgressBarItem.Status, this);
                    var primaryTextSize = StepProgressBarHelper.GetPrimaryTextSize(stepProgressBarItem, stepSettings.TextStyle);
                    var secondaryTextSize = StepProgressBarHelper.GetSecondaryTextSize(stepProgressBarItem, stepSettings.TextStyle);

                    if (isBiDirectionAvailable)
                    {
                        double maximumCurrentTextAreaWidth = Math.Max(primaryTextSize.Width, secondaryTextSize.Width);
                        double maximumCurrentTextAreaHeight = Math.Max(primaryTextSize.Height, secondaryTextSize.Height);
                        bool isMarkerSizeGreater = stepSize > maximumCurrentTextAreaWidth;
                        // Replays the arrange cursor from (0, 0), then asks StepProgressBarHelper
                        // for the marker position inside each rect; the Y result is offset by the
                        // rect top and the tooltip margin.
                        startX = (stepViewIndex == 0 || isMarkerSizeGreater || isVerticalOrientation) ? startX : startX - ((maximumCurrentTextAreaWidth - stepSize) / 2.0);
                        Rect stepRect = GetStepRect(startX, startY, isVerticalOrientation, maximumCurrentTextAreaWidth, maximumCurrentTextAreaHeight, stepSize, isMarkerSizeGreater, stepViewIndex, stepProgressBarItem.ProgressTrackSize);

                        currentStepX = StepProgressBarHelper.GetMarkerXPosition(startX, stepRect, stepSize, stepSettings, maximumPrimaryTextAreaSize, maximumSecondaryTextAreaSize, this, stepView.StepProgressBarItem);
                        double tooltipMargin = !isVerticalOrientation ? (ShowToolTip && stepProgressBarItems.Any(item => item.ToolTipText != null) ? toolTipSpacing : 0) : (ShowToolTip && stepProgressBarItems[0].ToolTipText != null ? toolTipSpacing : 0);
                        double yPosition = stepRect.Y + tooltipMargin;
                        currentStepY = StepProgressBarHelper.GetMarkerYPosition(startY, stepRect, stepSize, stepSettings, maximumPrimaryTextAreaSize, maximumSecondaryTextAreaSize, this, stepView.StepProgressBarItem) + yPosition;
                        startX = isVerticalOrientation ? startX : startX + stepRect.Width;
                        startY = isVerticalOrientation ? startY + stepRect.Height : startY;
                    }
                    else
                    {
                        var textSize = this.maximumPrimaryTextAreaSize.IsZero ? secondaryTextSize : primaryTextSize;
                        bool isMarkerSizeGreater = stepSize > textSize.Width;
                        var maximumTextSize = maximumPrimaryTextAreaSize.IsZero ? maximumSecondaryTextAreaSize : maximumPrimaryTextAreaSize;
                        startX = (stepViewIndex == 0 || (!isVerticalOrientation && (LabelPosition == LabelPosition.Start || LabelPosition == LabelPosition.End)) || isMarkerSizeGreater || isVerticalOrientation) ? startX : startX - ((textSize.Width - stepSize) / 2.0);
                        Rect stepRect = GetStepRectForSingleText(startX, startY, textSize, maximumTextSize, isVerticalOrientation, stepSize, isMarkerSizeGreater, stepViewIndex, stepProgressBarItem.ProgressTrackSize);

                        currentStepX = StepProgressBarHelper.GetMarkerXPosition(startX, stepRect, stepSize, stepSettings, maximumPrimaryTextAreaSize, maximumSecondaryTextAreaSize, this, stepView.StepProgressBarItem);
                        double tooltipMargin = !isVerticalOrientation ? (ShowToolTip && stepProgressBarItems.Any(item => item.ToolTipText != null) ? toolTipSpacing : 0) : (ShowToolTip && stepProgressBarItems[0].ToolTipText != null ? toolTipSpacing : 0);
                        double yPosition = stepRect.Y + tooltipMargin;
                        currentStepY = StepProgressBarHelper.GetMarkerYPosition(startY, stepRect, stepSize, stepSettings, maximumPrimaryTextAreaSize, maximumSecondaryTextAreaSize, this, stepView.StepProgressBarItem) + yPosition;
                        startX = isVerticalOrientation ? startX : startX + stepRect.Width;
                        startY = isVerticalOrientation ? startY + stepRect.Height : startY;
                    }
                }

                if (stepProgressBarItem != null)
                {
                    primaryText = GetPrimaryText(stepProgressBarItem);
                    secondaryText = GetSecondaryText(stepProgressBarItem);
                    stepStatus = stepProgressBarItem.Status.ToString();
                }

                // Node bounds are a square the size of the marker at its position; Id is the child
                // index.
                SemanticsNode args = new()
                {
                    Text = $"{stepHeader}, {primaryText}, {secondaryText}, {stepStatus}",
                    Bounds = new Rect(currentStepX, currentStepY, stepSize, stepSize),
                    Id = i
                };
                semanticsNodes.Add(args);
            }

            return semanticsNodes;
        }

        #endregion

        #region iteraction methods

        /// <summary>
        /// Starts or restarts the track chain toward the active step. It picks a start step, wires
        /// progress handlers on the tracks leading up to the active step, sets the start step's
        /// status and assigns one track's Progress; the two track handlers continue from there. For
        /// four NotStarted steps with ActiveStepIndex 2 and value 100: start at 0, wire tracks 0
        /// and 1, set step 0 to Completed and track 0 to 100.
        /// </summary>
        private void AnimateProgress()
        {
            if (stepViews == null || stepProgressBarItems == null || stepViews.Count == 0)
            {
                return;
            }

            int currentActiveStepIndex = GetValidActiveStepIndex();

            // No active step and no move back: nothing to animate, and isAnimationStarted stays
            // false, so the next arrange tries again.
            if (currentActiveStepIndex < 0 && oldActiveStepIndex == -1)
            {
                return;
            }
            int startIndex;
            // Forward starts at the step before the first non-completed one, so completed steps
            // are not replayed. Backward starts at the old index, or one earlier when the progress
            // value is 0 or less; moving back from 3 with value 0 starts at 2.
            if (oldActiveStepIndex == -1)
            {
                startIndex = GetAnimationStartIndex();
            }
            else
            {
                startIndex = oldActiveStepIndex < 0 ? 0 : oldActiveStepIndex - (ActiveStepProgressValue > 0 ? 0 : 1);
                startIndex = startIndex < 0 ? 0 : startIndex;
            }

            // Wires the tracks from startIndex up to the one entering the active step, stopping at
            // the last step view. Removing before adding keeps a single subscription per handler
            // however often this runs.
            for (int index = startIndex; index <= currentActiveStepIndex - 1; index++)
            {
                if (index == stepViews.Count - 1)
                {
                    break;
                }

                var progressBarItem = stepViews[index].ProgressBar;
                if (progressBarItem != null)
                {
                    progressBarItem.PropertyChanged -= ProgressBar_PropertyChanged;
                    progressBarItem.ProgressChanged -= ProgressBar_ProgressChanged;
                    progressBarItem.PropertyChanged += ProgressBar_PropertyChanged;
                    progressBarItem.ProgressChanged += ProgressBar_ProgressChanged;
                    progressBarItem.AnimationEasing = Easing.CubicIn;
                }
            }

            var previousStepStatus = stepViews[startIndex].StepProgressBarItem.Status;
            StepStatus stepStatus;

            // Start step status: InProgress when moving back from an index above 0 and not
            // starting at step 0, NotStarted when there is no active step, otherwise Completed.
            // The event is raised only if this differs from before.
            if (oldActiveStepIndex > 0 && startIndex != 0)
            {
                stepStatus = StepStatus.InProgress;
            }
            else if (currentActiveStepIndex < 0)
            {
                // If the current active step index is less than 0, then all steps should be in the NotStarted state.
                stepStatus = StepStatus.NotStarted;
            }
            else
            {
                stepStatus = StepStatus.Completed;
            }
            stepViews[startIndex].StepProgressBarItem.Status = stepStatus;
            RaiseStepStatusChangedEvent(stepViews[startIndex].StepProgressBarItem, previousStepStatus, stepViews[startIndex].StepProgressBarItem.Status);

            // Chooses the first track to set. Forward (oldActiveStepIndex −1) this is always
            // startIndex, because −1 is never greater than it. Backward it is the track before the
            // old step, one more back when the value is 0 or less, never below 0; moving back from
            // 3 with value 100 gives track 2.
            int index1 = (oldActiveStepIndex != -1 ? oldActiveStepIndex <= 0 ? 0 : oldActiveStepIndex - 1 - (ActiveStepProgressValue <= 0 ? 1 : 0) : (oldActiveStepIndex > startIndex) ? oldActiveStepIndex - 1 : startIndex);
            index1 = index1 < 0 ? 0 : index1;
            var sfLinearProgressItem = stepViews[index1].ProgressBar;
            if (sfLinearProgressItem != null)
            {
                // The track entering the active step gets the clamped active value. Any other
                // track is filled when moving forward to an active step above 0, and emptied
                // otherwise.
                if (currentActiveStepIndex == index1 + 1)
                {
                    sfLinearProgressItem.Progress = GetActiveStepProgressValue();
                }
                // if the value is not 100, then the previous step view will be completed
                // otherwise 0
                else
                {
                    sfLinearProgressItem.Progress = oldActiveStepIndex == -1 && currentActiveStepIndex > 0 ? 100 : 0;
                }
            }

            // Redraws the start step with its new status and marks the animation as started, so
            // later arranges stop dispatching it.
            UpdateStepViewOnAnimation(stepViews[startIndex], stepStatus);
            isAnimationStarted = true;
        }

        /// <summary>
        /// Continues the chain when a wired track reports progress. For four steps, ActiveStepIndex
        /// 2 and value 100: when track 0 reports, step 1 becomes Completed and track 1 gets 100.
        /// When track 1 reports, step 2 takes GetActiveStepStatus (Completed), and the chain stops
        /// because 2 is not below 2.
        /// </summary>
        private void ProgressBar_ProgressChanged(object? sender, ProgressValueEventArgs e)
        {
            if (stepViews == null || stepProgressBarItems == null || stepViews.Count == 0)
            {
                return;
            }

            int currentActiveStepIndex = GetValidActiveStepIndex();
            if (currentActiveStepIndex == -1 && oldActiveStepIndex == -1)
            {
                return;
            }

            // The sender is matched to its step view by its progress bar.
            var stepView = stepViews.FirstOrDefault(x => x.ProgressBar != null && x.ProgressBar.Equals(sender));
            if (stepView == null)
            {
                return;
            }

            // The Children index equals the stepViews index because step views are added before
            // the tooltip layout.
            int index = Children.IndexOf(stepView);
            int previousIndex = 0;
            // previousIndex is the step to handle next. Moving back, it is the step before this
            // track (never below 0); moving forward, it is the step this track leads into.
            if (oldActiveStepIndex >= 0)
            {
                previousIndex = index - 1 == -1 ? 0 : index - 1;
            }
            else
            {
                previousIndex = index + 1;
            }

            // Moving back from an index above 0: the step after this track becomes NotStarted
            // unless it is the active step, which takes its status from the progress value.
            if (oldActiveStepIndex > 0)
            {
                var stepViewItem = stepViews[index + 1];
                stepViewItem.StepProgressBarItem.Status = (index + 1) == currentActiveStepIndex ? GetActiveStepStatus() : StepStatus.NotStarted;
                RaiseStepStatusChangedEvent(stepViewItem.StepProgressBarItem, StepStatus.InProgress, stepViewItem.StepProgressBarItem.Status);
                UpdateStepViewOnAnimation(stepViewItem, stepViewItem.StepProgressBarItem.Status);

                // When step 1 has become NotStarted, there is no active step and previousIndex is
                // 0, step 0 is reset too, so moving back to −1 leaves every step NotStarted.
                if (stepViews[1].StepProgressBarItem.Status == StepStatus.NotStarted && currentActiveStepIndex < 0 && previousIndex - 1 < 0)
                {
                    var secondaryStepView = stepViews[previousIndex];
                    secondaryStepView.StepProgressBarItem.Status = StepStatus.NotStarted;
                    RaiseStepStatusChangedEvent(secondaryStepView.StepProgressBarItem, StepStatus.Completed, secondaryStepView.StepProgressBarItem.Status);
                    UpdateStepViewOnAnimation(secondaryStepView, secondaryStepView.StepProgressBarItem.Status);
                }
            }

            var stepProgressBarItem = stepProgressBarItems[previousIndex];
            // Forward: the step this track leads into becomes Completed, or the active step's own
            // status when it is the active step. Steps past the active index are left alone.
            if (oldActiveStepIndex == -1 && previousIndex > 0)
            {
                if (currentActiveStepIndex >= previousIndex)
                {
                    stepProgressBarItem.Status = previousIndex == currentActiveStepIndex ? GetActiveStepStatus() : StepStatus.Completed;
                    RaiseStepStatusChangedEvent(stepProgressBarItem, StepStatus.InProgress, stepProgressBarItem.Status);
                    UpdateStepViewOnAnimation(stepViews[previousIndex], stepProgressBarItem.Status);
                }
            }

            var linearProgress = stepViews[index].ProgressBar;
            if (linearProgress != null)
            {
                // The fill color follows the track's current value: the Completed ProgressColor at
                // 100, the InProgress ProgressColor otherwise.
                if (linearProgress.Progress == 100)
                {
                    linearProgress.ProgressFill = CompletedStepSettings.ProgressColor;
                }
                else
                {
                    linearProgress.ProgressFill = InProgressStepSettings.ProgressColor;
                }
            }

            // The next track is set only within range: forward below the active index, backward at
            // or below the old index. Tracks before the one entering the active step jump to 100,
            // that one gets the active value, and any other becomes 100 when moving forward to an
            // active step above 0, otherwise 0.
            var sfLinearProgressItem = stepViews[previousIndex].ProgressBar;
            bool previousIndexValue = oldActiveStepIndex != -1 ? previousIndex <= oldActiveStepIndex : previousIndex < currentActiveStepIndex;
            if (sfLinearProgressItem != null && previousIndexValue)
            {
                // if the previous step's value is less than the current active step value,
                // then the previous step view will be completed without animation
                if (previousIndex < currentActiveStepIndex - 1)
                {
                    sfLinearProgressItem.Progress = 100;
                }
                else if (previousIndex == currentActiveStepIndex - 1)
                {
                    sfLinearProgressItem.Progress = GetActiveStepProgressValue();
                }
                // value is not 100, then the previous step view will be completed
                // otherwise 0
                else
                {
                    sfLinearProgressItem.Progress = (oldActiveStepIndex == -1 && currentActiveStepIndex > 0) ? 100 : 0;
                }
            }
        }

        /// <summary>
        /// While a wired track's Progress changes, the step it leads into is marked InProgress and
        /// the track takes the InProgress color. ProgressBar_ProgressChanged can then set the final
        /// status and color; tracks of the last step have no following step and are ignored.
        /// </summary>
        private void ProgressBar_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Progress")
            {
                return;
            }

            if (stepViews == null || stepProgressBarItems == null || stepViews.Count == 0)
            {
                return;
            }

            var stepView = stepViews.FirstOrDefault(x => x.ProgressBar != null && x.ProgressBar.Equals(sender));
            if (stepView == null)
            {
                return;
            }

            int index = Children.IndexOf(stepView);
            int nextIndex = index + 1;

            StepStatus previousStepStatus = stepViews[nextIndex].StepProgressBarItem.Status;
            if (nextIndex >= stepViews.Count)
            {
                return;
            }

            var sfLinearProgress = stepViews[index].ProgressBar;
            if (sfLinearProgress != null)
            {
                sfLinearProgress.ProgressFill = InProgressStepSettings.ProgressColor;
            }

            stepViews[nextIndex].StepProgressBarItem.Status = StepStatus.InProgress;
            RaiseStepStatusChangedEvent(stepViews[nextIndex].StepProgressBarItem, previousStepStatus, stepViews[nextIndex].StepProgressBarItem.Status);
            UpdateStepViewOnAnimation(stepViews[nextIndex], stepViews[nextIndex].StepProgressBarItem.Status);
        }

        /// <summary>
        /// StepStatusChanged is raised only when the status really changes, so assigning the same
        /// status again stays silent.
        /// </summary>
        private void RaiseStepStatusChangedEvent(StepProgressBarItem? stepProgressBarItem, StepStatus previousStatus, StepStatus currentStatus)
        {
            if (currentStatus != previousStatus)
            {
                StepStatusChanged?.Invoke(this, new StepStatusChangedEventArgs() { StepItem = stepProgressBarItem, NewStatus = currentStatus, OldStatus = previousStatus });
            }
        }

        /// <summary>
        /// Copies mapped values from a source record onto a new item through the accessor pairs in
        /// PropertyInfoCache. With no cache, an empty item is returned.
        /// </summary>
        private StepProgressBarItem CreateStepProgressBarItem(object item)
        {
            var stepProgressBarItem = new StepProgressBarItem();

            if (PropertyInfoCache == null)
            {
                return stepProgressBarItem;
            }

            foreach (KeyValuePair<string, StepItemPropertyInfo> keyValuePair in PropertyInfoCache)
            {
                if (keyValuePair.Value.ObjectInfo == null || keyValuePair.Value.StepItemInfo == null)
                {
                    continue;
                }

                var value = keyValuePair.Value.ObjectInfo.GetValue(item);

                // Null source values are skipped, so the item keeps its own default for that
                // property.
                if (value != null)
                {
                    keyValuePair.Value.StepItemInfo.SetValue(stepProgressBarItem, value);
                }
            }

            return stepProgressBarItem;
        }

        #endregion
    }
}
