/*
 * Builds a centered modal dialog over a semi-transparent backdrop: a rounded border inside a
 * scroll view holds a three-row grid with the header in row 0, a body in row 1 and footer buttons
 * in row 2. The constructor builds the whole tree at once, so header, title and close button exist
 * before any subclass code runs. Subclasses fill rows 1 and 2 through AddBody and
 * AddFooterOptions, each of which replaces what was already in its row. Closing runs the OnClose
 * hook and then raises CloseRequested; the instance does not detach itself.
 */
using System;
using System.Collections.Generic;
using Microsoft.Maui;
using Syncfusion.Maui.Core.Internals;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using RectangleF = Microsoft.Maui.Graphics.RectF;
using Size = Microsoft.Maui.Graphics.Size;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Core;
using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.PdfViewer
{
    internal class DialogBase : SemiTransparentBackgroundView, IKeyboardListener
    {
        private string m_title = "Title";
        private Color m_normalBackgroundColor = Color.FromArgb("#F3EDF7");
        private CornerRadius CornerRadius = new CornerRadius(28);

        internal string Name;

        internal Label? TitleLabel { get; set; }

        internal Grid? Dialog { get; set; }

        internal event EventHandler<EventArgs>? CloseRequested;

        internal bool IsOpen => Parent != null;

        /// <summary>
        /// Static, so one value is shared by every dialog instance; nothing in this class reads or
        /// writes it.
        /// </summary>
        internal static bool IsAnyDialogOpen { get; set; }

        /// <summary>
        /// Read only while the border and grid are built in the constructor, so setting it
        /// afterwards does not recolor an existing dialog.
        /// </summary>
        internal Color NormalBackgroundColor
        {
            get => m_normalBackgroundColor;
            set => m_normalBackgroundColor = value;
        }

        internal string Title
        {
            get => m_title;
            // Before CreateTitle runs the value is only stored, and CreateTitle copies it into the
            // label.
            set
            {
                m_title = value;
                if (this.TitleLabel != null)
                {
                    TitleLabel.Text = value;
                    TitleLabel.SetAccessibility("", "", SemanticHeadingLevel.None);
                }
            }
        }

        internal Border BackgroundContent { get; set; }

        internal ScrollView MainContent { get; set; }

        internal Button CloseButton { get; set; }


        /// <summary>
        /// Name must be set before CreateBackground, because the close button's AutomationId is
        /// built from it. BackgroundContent must exist before CreateScrollView, which makes it the
        /// scroll view's content.
        /// </summary>
        internal DialogBase()
        {
            Name = this.GetType().Name;
            BackgroundContent = CreateBackground();
            MainContent = CreateScrollView();
            this.Content = MainContent;
            this.AddKeyboardListener(this);
        }

        /// <summary>
        /// Focusing once the dialog is attached lets it receive key events as the registered
        /// keyboard listener.
        /// </summary>
        protected override void OnParentChanged()
        {
            base.OnParentChanged();
            if (this.Parent != null)
                this.Focus();
        }

        private ScrollView CreateScrollView()
        {
            // Scrolling both ways with hidden bars lets a dialog larger than the available space
            // still be reached.
            ScrollView scrollView = new ScrollView
            {
                Orientation = ScrollOrientation.Both,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
            };
            scrollView.Content = BackgroundContent;
            return scrollView;
        }

        private Border CreateBackground()
        {
            Border border = new Border
            {
                StrokeShape = new RoundRectangle
                {
                    CornerRadius = CornerRadius
                },
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = NormalBackgroundColor
            };
            // CreateDialog is virtual and is called from the base constructor, so an override runs
            // before the subclass's own constructor body. The base version adds row 0, and the two
            // Auto rows here make rows 1 and 2.
            CreateDialog();
            Dialog?.AddRowDefinition(new RowDefinition { Height = GridLength.Auto });
            Dialog?.AddRowDefinition(new RowDefinition { Height = GridLength.Auto });
            border.Content = Dialog;
            return border;
        }

        internal virtual void CreateDialog()
        {
            Dialog = new Grid
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(24),
                BackgroundColor = NormalBackgroundColor
            };
            Dialog?.AddRowDefinition(new RowDefinition { Height = GridLength.Auto });
            var header = CreateHeader();
            Grid.SetRow(header, 0);
            Dialog?.Children.Add(header);
        }

        private Grid CreateHeader()
        {
            Grid header = new Grid();
            // The negative margins here and on the close button pull the header 10 up and the
            // button 8 right into the grid's 24 padding.
            header.Margin = new Thickness(0, -10, 0, 0);
            CreateTitle();
            header.Children.Add(TitleLabel);
            CloseButton = CreateCloseButton();
            // Closing is triggered on Released, not on Clicked.
            CloseButton.Released += CloseButton_Clicked;
            CloseButton.Margin = new Thickness(0, 0, -8, 0);
            CloseButton.SetAccessibility("Close", "", SemanticHeadingLevel.None);
            header.Children.Add(CloseButton);
            return header;
        }

        private void CloseButton_Clicked(object? sender, EventArgs e)
        {
            ResetButtonStyleOnClose(sender);
            Close();
        }

        private void CreateTitle()
        {
            TitleLabel = new Label
            {
                Text = Title,
                FontAutoScalingEnabled = false,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 24,
                TextColor = Color.FromArgb("#1C1B1F"),
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };
        }

        private Button CreateCloseButton()
        {
            Button button = new MaterialIconButton
            {
                Text = "\ue70b",
                FontAutoScalingEnabled = false,
                HorizontalOptions = LayoutOptions.End,
                FontSize = 24,
                TextColor = Color.FromArgb("#49454F"),
            };
            button.SetAccessibility("Close", "", SemanticHeadingLevel.None);
            // Spaces are stripped, so a subclass named FooDialog gets the id
            // FooDialogCloseButtonIcon.
            string closeIconId = (Name + "CloseButtonIcon").Replace(" ", "");
            button.AutomationId = closeIconId;
            return button;
        }

        /// <summary>
        /// Only the first child found in the given row is removed, because the loop breaks after
        /// it. If the row is empty, or Dialog is null, nothing happens.
        /// </summary>
        internal void RemoveChildAtRow(int rowIndex)
        {
            if (Dialog != null)
            {
                for (int i = 0; i < Dialog.Children.Count; i++)
                {
                    Microsoft.Maui.Controls.View child = (Microsoft.Maui.Controls.View)Dialog.Children[i];
                    if (Grid.GetRow(child) == rowIndex)
                    {
                        Dialog.Children.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The body goes in row 1 and replaces an earlier body. A null view leaves the dialog
        /// unchanged, and the margin is applied even when Dialog is null.
        /// </summary>
        internal virtual void AddBody(Microsoft.Maui.Controls.View view)
        {
            if (view != null)
            {
                view.Margin = new Thickness(0, 10, 0, 4);
                if (Dialog != null)
                {
                    RemoveChildAtRow(1);
                    Grid.SetRow(view, 1);
                    Dialog.Children.Add(view);
                }
            }
        }

        /// <summary>
        /// Buttons are placed right-aligned, 8 apart, in list order. extraMargin is added to a top
        /// gap of 24, so a top of 4 gives 28.
        /// </summary>
        internal virtual void AddFooterOptions(List<Button> buttons, Thickness extraMargin = default)
        {
            HorizontalStackLayout buttonLayout = new HorizontalStackLayout
            {
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0 + extraMargin.Left, 24 + extraMargin.Top, 0 + extraMargin.Right, 0 + extraMargin.Bottom),
                Spacing = 8
            };
            for(int i = 0; i < buttons.Count; i ++)
            {
                buttonLayout.Children.Add(buttons[i]);
            }
            // Any earlier footer in row 2 is removed first, so calling this again swaps the footer
            // instead of stacking layouts.
            if (this.Dialog != null)
            {
                RemoveChildAtRow(2);
                Grid.SetRow(buttonLayout, 2);
                Dialog.Children.Add(buttonLayout);
            }
        }

        protected void ResetButtonStyleOnClose(object? button)
        {
            // Senders that are not MaterialButton are ignored.
            if (button is MaterialButton materialButton)
                materialButton.ResetStyleOnDisappearing();
        }

        /// <summary>
        /// Hook for subclasses, run before CloseRequested is raised.
        /// </summary>
        protected virtual void OnClose()
        {
        }

        /// <summary>
        /// Close the DialogBase.
        /// </summary>
        protected internal void Close()
        {
            OnClose();
            // Without a subscriber, closing has no visible effect, since the dialog never removes
            // itself.
            CloseRequested?.Invoke(this, EventArgs.Empty);
        }

        internal Button CreateTextButton(string text)
        {
            Button button = new MaterialTextButton
            {
                Text =  text,
                FontSize = 14,
                FontFamily = "Roboto",
            };
            // Clears the accessibility values for the button, since all three arguments are empty
            // or None.
            button.SetAccessibility("", "", SemanticHeadingLevel.None);
            return button;
        }

        /// <summary>
        /// Keyboard input is accepted but ignored here.
        /// </summary>
        public void OnKeyDown(KeyEventArgs args)
        {
        }

        public void OnKeyUp(KeyEventArgs args)
        {
        }
    }
}
