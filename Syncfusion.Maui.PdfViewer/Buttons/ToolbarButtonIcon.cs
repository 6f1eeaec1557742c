/*
 * Builds the bordered icon buttons for the PDF viewer toolbars. The constructor chosen sets one of
 * three layouts: a single glyph or color circle, a glyph beside a text name, or a glyph beside a
 * drop-down glyph. Each constructor first loads the viewer theme resources, then builds a Grid as
 * the Border's content. It then sets a 40-unit height and a rounded stroke shape, and hooks
 * PropertyChanging so that enable and focus changes adjust opacity. Only the first constructor
 * registers the button as a keyboard listener, and RemoveKeyBoardListerner undoes that
 * registration.
 */
using System;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Themes;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Buttons;

namespace Syncfusion.Maui.PdfViewer
{
    internal class ToolbarButtonIcon : Border, IThemeElement, IKeyboardListener
    {
        #region Bindable Properties

        /// <summary>
        /// Backs ToolbarIconTextColor; the given default applies until OnControlThemeChanged
        /// attaches the property to a theme resource.
        /// </summary>
        private static readonly BindableProperty ToolbarIconTextColorProperty = BindableProperty.Create(nameof(ToolbarIconTextColor), typeof(Color), typeof(ToolbarButtonIcon), Color.FromArgb("#49454F"), BindingMode.OneWay);

        #endregion

        #region Internal Properties

        /// <summary>
        /// Glyph label set by the two constructors that pair a glyph with a second label; it stays
        /// null after the first constructor.
        /// </summary>
        internal Label IconLabel { get; set; }

        /// <summary>
        /// Holds the name text in the name layout, or the drop-down glyph in the drop-down layout;
        /// null after the first constructor.
        /// </summary>
        internal Label IconNameLabel { get; set; }

        #endregion

        /// <summary>
        /// Builds a single 40-unit button whose content depends on the arguments. A color with no
        /// icon gives a circle filled from the binding context, a color with an icon gives a ring
        /// whose stroke follows the context's Color, and a null color gives a font glyph. The color
        /// argument is only tested for null and is never drawn; visible colors come from bindings
        /// to bindingBase.
        /// </summary>
        public ToolbarButtonIcon(string icon = "", Microsoft.Maui.Graphics.Color color = null, object bindingBase = null)
        {
            // Theme resources are initialized before any child below reads ToolbarIconTextColor.
            ApplyDynamicStyles();
            Grid grid = new Grid();
            if (bindingBase != null)
            {
                // Only set when supplied; with no bindingBase the button keeps any inherited
                // context and none of the bindings below are created.
                this.BindingContext = bindingBase;
            }

            if (color != null && string.IsNullOrEmpty(icon))
            {
                Ellipse colorIconCircle = new Ellipse();
                if (bindingBase != null)
                {
                    // Text markup and sticky note settings bind the circle's Fill to the Color
                    // path; every other settings object binds it to FillColor.
                    if (bindingBase is TextMarkupAnnotationSettings || bindingBase is StickyNoteAnnotationSettings)
                    {
                        colorIconCircle.SetBinding(Ellipse.FillProperty, BindingHelper.CreateBinding<SecondaryAnnotationToolbarViewModel, Microsoft.Maui.Graphics.Color>(nameof(SecondaryAnnotationToolbarViewModel.Color), (item) => item.Color, (item, value) => item.Color = value));
                    }
                    else
                    {
                        colorIconCircle.SetBinding(Ellipse.FillProperty, BindingHelper.CreateBinding<SecondaryAnnotationToolbarViewModel, Microsoft.Maui.Graphics.Color>(nameof(SecondaryAnnotationToolbarViewModel.FillColor), (item) => item.FillColor, (item, value) => item.Color = value));
                    }
                }
                // Size traced: 24 plus an 8-unit margin on each side gives 40, the same as
                // ToolbarConstants.IconSize, so the circle fills the button height.
                colorIconCircle.Stroke = ToolbarIconTextColor;
                colorIconCircle.StrokeThickness = 2;
                colorIconCircle.HeightRequest = 24;
                colorIconCircle.WidthRequest = 24;
                colorIconCircle.Margin = 8;
                colorIconCircle.HorizontalOptions = LayoutOptions.Center;
                colorIconCircle.VerticalOptions = LayoutOptions.Center;
                grid.Add(colorIconCircle);
            }
            else if (color != null && !string.IsNullOrEmpty(icon))
            {
                Ellipse fillEllipse = new Ellipse();
                if (color != null && !string.IsNullOrEmpty(icon))
                {
                    if (bindingBase != null)
                    {
                        // Here the ring's Stroke, not a Fill, tracks the Color path, so the
                        // ellipse stays unfilled; without bindingBase no stroke color is set.
                        fillEllipse.SetBinding(Ellipse.StrokeProperty, BindingHelper.CreateBinding<SecondaryAnnotationToolbarViewModel, Microsoft.Maui.Graphics.Color>(nameof(SecondaryAnnotationToolbarViewModel.Color), (item) => item.Color, (item, value) => item.Color = value));
                    }
                }
                else
                {
                    fillEllipse.Stroke = ToolbarIconTextColor;
                }
                fillEllipse.StrokeThickness = 2;
                fillEllipse.HeightRequest = 24;
                fillEllipse.WidthRequest = 24;
                fillEllipse.Margin = 8;
                fillEllipse.HorizontalOptions = LayoutOptions.Center;
                fillEllipse.VerticalOptions = LayoutOptions.Center;
                grid.Add(fillEllipse);
            }
            else
            {
                // Reached only when color is null, so the label takes the ToolbarIconTextColor
                // value held at this moment.
                Label fontIcon = new Label();
                if (color != null && !string.IsNullOrEmpty(icon))
                {
                    if (bindingBase != null)
                    {
                        fontIcon.SetBinding(Label.TextColorProperty, BindingHelper.CreateBinding<SecondaryAnnotationToolbarViewModel, Microsoft.Maui.Graphics.Color>(nameof(SecondaryAnnotationToolbarViewModel.Color), (item) => item.Color, (item, value) => item.Color = value));
                    }
                }
                else
                {
                    fontIcon.TextColor = ToolbarIconTextColor;
                }

                fontIcon.HeightRequest = ToolbarConstants.IconSize;
                fontIcon.Text = icon;
                fontIcon.FontAutoScalingEnabled = false;
                // Glyphs come from the MauiMaterialAssets font, so icon must be a code point in
                // that font; auto scaling is off so the system text size cannot enlarge the glyph
                // past its box.
                fontIcon.FontFamily = "MauiMaterialAssets";
                fontIcon.HorizontalOptions = LayoutOptions.Center;
                fontIcon.VerticalOptions = LayoutOptions.Center;
                fontIcon.BackgroundColor = Colors.Transparent;
                // Added an additional PDF viewer icon, checking font icon value to apply conditions
                if (!icon.Equals("\uE76D"))
                {
                    // Every glyph except the one special code point gets font size 24 with 8
                    // padding per side, so 24 + 8 + 8 = 40 matches the 40-unit height.
                    fontIcon.FontSize = 24;
                    fontIcon.Padding = 8;
                }
                else
                {
                    // The special glyph is drawn larger, at 45, inside a square IconSize box (40
                    // by 40) with no padding; the Border is resized for it below.
                    fontIcon.FontSize = 45;
                    fontIcon.HeightRequest = ToolbarConstants.IconSize;
                    fontIcon.WidthRequest = ToolbarConstants.IconSize;
                }

                grid.Add(fontIcon);
            }

            // Default height shared with the other constructors; width is left to the content.
            this.HeightRequest = ToolbarConstants.IconSize;
            // Corner radius 4 shapes the border while the transparent stroke keeps its outline
            // invisible.
            RoundRectangle roundRectangle = new RoundRectangle();
            roundRectangle.CornerRadius = 4;
            this.Stroke = Brush.Transparent;
            // Applying Rounded corners and smaller width and height to the internal icon button
            if (icon.Equals("\uE76D"))
            {
                // For the special glyph the border becomes a 32 by 32 box with a radius of 70, far
                // above half its side, and a -4 left padding shifts the 40-unit glyph box left
                // inside it.
                this.HeightRequest = 32;
                this.WidthRequest = 32;
                this.Stroke = Colors.Transparent;
                roundRectangle.CornerRadius = 70;
                this.VerticalOptions = LayoutOptions.Center;
                this.Padding = new Thickness(-4, 0, 0, 0);
            }
            this.StrokeShape = roundRectangle;
            this.Content = grid;
            // This constructor is the only one that registers, so only buttons built here receive
            // OnKeyDown and OnKeyUp.
            KeyboardListenerExtension.AddKeyboardListener(this, this);
            // Hooked on PropertyChanging rather than PropertyChanged, so the handler sees the
            // values from before each change.
            this.PropertyChanging += MaterialButton_PropertyChanging;
        }

        /// <summary>
        /// Key events are received but ignored; OnKeyDown and OnKeyUp exist to meet
        /// IKeyboardListener.
        /// </summary>
        public void OnKeyDown(Core.Internals.KeyEventArgs args)
        {
         
        }

        public void OnKeyUp(Core.Internals.KeyEventArgs args)
        {
        
        }

        /// <summary>
        /// Undoes the registration made by the first constructor, the only one that adds a keyboard
        /// listener.
        /// </summary>
        internal void RemoveKeyBoardListerner()
        {
            KeyboardListenerExtension.RemoveKeyboardListener(this, this);
        }

        /// <summary>
        /// Builds a labelled menu row with the glyph and name side by side in a
        /// HorizontalStackLayout, glyph first or name first as isIconFirst says. The row is 196
        /// units wide for stamp or view-mode rows and 176 otherwise; isStampIcon only affects the
        /// name-first layout.
        /// </summary>
        public ToolbarButtonIcon(string icon, string name, bool isIconFirst, bool isStampOrViewModeIcon = false, bool isStampIcon = true)
        {
            ApplyDynamicStyles();
            double textViewWidth = isStampOrViewModeIcon ? 196 : 176;
            Grid grid = new Grid
            {
                HeightRequest = ToolbarConstants.IconSize,
                WidthRequest = textViewWidth,
            };
            // A single empty column definition, so the stack layout spans the whole row width.
            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
            });
            HorizontalStackLayout hLayout = new HorizontalStackLayout();
            // An 18-point glyph, smaller than the single-button glyph, colored from
            // ToolbarIconTextColor as it stands now.
            Label iconimage = new Label
            {
                FontSize = 18,
                FontAutoScalingEnabled = false,
                HeightRequest = 18,
                TextColor = ToolbarIconTextColor,
                FontFamily = "MauiMaterialAssets",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Text = icon
            };
            IconLabel = iconimage;
            Label iconName = new Label
            {
                FontSize = 16,
                FontAutoScalingEnabled = false,
                FontFamily = "Roboto",
                TextColor = ToolbarIconTextColor,
                Padding = new Thickness(8, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = ToolbarConstants.IconSize,
                VerticalTextAlignment = TextAlignment.Center,
                Text = name
            };
            IconNameLabel = iconName;

            if (IconLabel != null)
            {
                if (isIconFirst)
                {
                    if(isStampOrViewModeIcon)
                    {
                        // For stamp or view-mode rows the name is fixed at 168 of the 196-unit
                        // row; otherwise it sizes to its text. Left padding of 3 on the glyph and
                        // 18 on the name replaces the 8 set above.
                        IconNameLabel.WidthRequest = 168;
                    }
                    IconNameLabel.Padding = new Thickness(18, 0, 0, 0);
                    IconLabel.Padding = new Thickness(3, 0, 0, 0);
                    hLayout.Children.Add(IconLabel);
                    hLayout.Children.Add(IconNameLabel);
                }
                else
                {
                    if (isStampIcon)
                    {
                        // Name-first stamp rows: width 143 - 3 = 140, text right-aligned with 16
                        // right padding, and 5 right padding on the glyph. If
                        // isStampOrViewModeIcon is also true, the next check overrides the width
                        // to 163 but keeps the padding and alignment.
                        IconNameLabel.WidthRequest = ToolbarConstants.ToolBarButtonIconLabelWidthRequest - 3;
                        IconNameLabel.Padding = new Thickness(0, 0, 16, 0);
                        IconNameLabel.HorizontalTextAlignment = TextAlignment.End;
                        IconLabel.Padding = new Thickness(0, 0, 5, 0);
                    }
                    if(isStampOrViewModeIcon)
                    {
                        IconNameLabel.WidthRequest = 163;
                    }
                    // Name first and glyph after it, so the glyph sits at the right end of the
                    // row.
                    hLayout.Children.Add(IconNameLabel);
                    hLayout.Children.Add(IconLabel);
                }
            }
            grid.Children.Add(hLayout);
            // Same height, shape and transparent stroke as the single button, but no keyboard
            // listener is registered.
            this.HeightRequest = ToolbarConstants.IconSize;
            RoundRectangle roundRectangle = new RoundRectangle();
            roundRectangle.CornerRadius = 4;
            this.Stroke = Brush.Transparent;
            this.StrokeShape = roundRectangle;
            this.Content = grid;
            this.PropertyChanging += MaterialButton_PropertyChanging;
        }

        /// <summary>
        /// Builds a glyph followed by a small drop-down glyph in a 60-unit row: the 40-wide main
        /// glyph plus the 16-wide drop-down glyph takes 56, leaving 4 units spare.
        /// </summary>
        public ToolbarButtonIcon(string icon, string dropDownIcon)
        {
            ApplyDynamicStyles();
            Grid grid = new Grid
            {
                HeightRequest = ToolbarConstants.IconSize,
                WidthRequest = 60,
            };
            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
            });
            HorizontalStackLayout hLayout = new HorizontalStackLayout();
            // Padding of 8 on the top, bottom and left with none on the right keeps the main glyph
            // close to the drop-down glyph.
            Label iconimage = new Label
            {
                FontSize = 24,
                HeightRequest = ToolbarConstants.IconSize,
                WidthRequest = ToolbarConstants.IconSize,
                Padding = new Thickness(8, 8, 0, 8),
                FontAutoScalingEnabled = false,
                TextColor = ToolbarIconTextColor,
                FontFamily = "MauiMaterialAssets",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Text = icon
            };
            IconLabel = iconimage;
            // The drop-down glyph uses the same icon font at its default font size in a 16 by 16
            // box, with its padding set to zero.
            Label iconName = new Label
            {
                HeightRequest = 16,
                WidthRequest = 16,
                FontAutoScalingEnabled = false,
                TextColor = ToolbarIconTextColor,
                Padding = new Thickness(0, 0, 0, 0),
                FontFamily = "MauiMaterialAssets",
                VerticalOptions = LayoutOptions.Center,
                Text = dropDownIcon
            };
            IconNameLabel = iconName;

            hLayout.Children.Add(IconLabel);
            hLayout.Children.Add(IconNameLabel);
            grid.Children.Add(hLayout);
            this.HeightRequest = ToolbarConstants.IconSize;
            RoundRectangle roundRectangle = new RoundRectangle();
            roundRectangle.CornerRadius = 4;
            this.Stroke = Brush.Transparent;
            this.StrokeShape = roundRectangle;
            this.Content = grid;
            this.PropertyChanging += MaterialButton_PropertyChanging;
        }

        /// <summary>
        /// PropertyChanging fires before the new value is stored, so IsEnabled here holds the old
        /// value. An enabled button that is changing is being disabled and gets the half-opacity
        /// style, while a disabled one being enabled gets full opacity. By the same logic, a
        /// focused button about to lose focus is reset to the normal style.
        /// </summary>
        void MaterialButton_PropertyChanging(object sender, Microsoft.Maui.Controls.PropertyChangingEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "IsEnabled":
                    {
                        if (this.IsEnabled)
                            ApplyDisabledStyle();
                        else
                            ApplyNormalStyle();
                    }
                    break;
                case "IsFocused":
                    if (this.IsFocused)
                        this.ApplyNormalStyle();
                    break;
            }
        }

        /// <summary>
        /// Resets to a transparent background and full opacity, passing the change to
        /// DispatcherUtils.Dispatch instead of setting it inline as ApplyDisabledStyle does.
        /// </summary>
        void ApplyNormalStyle()
        {
            DispatcherUtils.Dispatch(this, () =>
             {
                 this.BackgroundColor = Colors.Transparent;
                 this.Opacity = 1;
             });
        }

        /// <summary>
        /// Opacity 0.5 dims the whole button, glyphs included, because Opacity on the border also
        /// applies to its content.
        /// </summary>
        void ApplyDisabledStyle()
        {
            this.BackgroundColor = Colors.Transparent;
            this.Opacity = 0.5;
        }

        #region Internal Property

        /// <summary>
        /// Source of the glyph, name and ring colors at build time; changing it later does not
        /// recolor children already built, since they hold the value assigned then rather than a
        /// binding.
        /// </summary>
        internal Color ToolbarIconTextColor
        {
            get { return (Color)GetValue(ToolbarIconTextColorProperty); }
            set { SetValue(ToolbarIconTextColorProperty, value); }
        }

        #endregion
        #region IThemeElements

        /// <summary>
        /// Registers this element with the SfPdfViewerTheme resources; every constructor calls it
        /// first.
        /// </summary>
        void ApplyDynamicStyles()
        {
            this.InitializeThemeResources("SfPdfViewerTheme");
        }

        /// <summary>
        /// Attaches ToolbarIconTextColor to the SfPdfViewerToolbarIconColor resource so that it
        /// follows the active theme.
        /// </summary>
        public void OnControlThemeChanged(string oldTheme, string newTheme)
        {
            this.SetDynamicResource(ToolbarIconTextColorProperty, "SfPdfViewerToolbarIconColor");
        }

        /// <summary>
        /// Common theme changes need no handling here; only the control theme sets the icon color.
        /// </summary>
        public void OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }

        #endregion
    }
}
