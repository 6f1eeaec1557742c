// Stand-in for Syncfusion.Maui.Core's SfEffectsView (the maker's touch and hover effects): it draws a hover highlight and a
// touch ripple over its bounds; the ripple runs on the dispatcher and raises AnimationCompleted when it ends.
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.Core
{
    /// <summary>Shows hover and touch effects over its bounds.</summary>
    public class SfEffectsView : SfView, ITouchListener
    {
        private static readonly TimeSpan RippleDuration = TimeSpan.FromMilliseconds(250);
        private int ripple;

        public SfEffectsView()
        {
            this.DrawingOrder = DrawingOrder.BelowContent;
            this.AddTouchListener(this);
        }

        /// <summary>Occurs when a touch ripple ends.</summary>
        public event EventHandler? AnimationCompleted;

        /// <summary>Gets or sets a value indicating whether the view leaves touches to its owner.</summary>
        public bool ShouldIgnoreTouches { get; set; }

        /// <summary>Gets or sets the effects a press shows.</summary>
        public SfEffects TouchDownEffects { get; set; } = SfEffects.None;

        /// <summary>Gets the effects shown now.</summary>
        public SfEffects AppliedEffects { get; private set; }

        /// <summary>Shows effects.</summary>
        public void ApplyEffects(SfEffects effects, RippleStartPosition position)
        {
            // This stub ignores the start position; Syncfusion's touch ripple spreads out from it.
            this.AppliedEffects |= effects;
            this.InvalidateDrawable();
            if ((effects & SfEffects.Touch) != 0)
            {
                int run = ++this.ripple;
                this.Dispatcher.DispatchDelayed(RippleDuration, () =>
                {
                    if (run == this.ripple && (this.AppliedEffects & SfEffects.Touch) != 0)
                    {
                        this.AppliedEffects &= ~SfEffects.Touch;
                        this.AnimationCompleted?.Invoke(this, EventArgs.Empty);
                    }
                });
            }
        }

        /// <summary>Removes every effect.</summary>
        public void Reset()
        {
            this.AppliedEffects = SfEffects.None;
            this.InvalidateDrawable();
        }

        void ITouchListener.OnTouch(PointerEventArgs e)
        {
            if (!this.ShouldIgnoreTouches && e.Action == PointerActions.Pressed && this.TouchDownEffects != SfEffects.None)
            {
                this.ApplyEffects(this.TouchDownEffects, RippleStartPosition.Pressed);
            }
        }

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            if ((this.AppliedEffects & SfEffects.Hover) != 0)
            {
                canvas.FillColor = Color.FromArgb("#14000000");
                canvas.FillRectangle(dirtyRect);
            }

            if ((this.AppliedEffects & SfEffects.Touch) != 0)
            {
                canvas.FillColor = Color.FromArgb("#29000000");
                canvas.FillCircle(dirtyRect.Center, Math.Max(dirtyRect.Width, dirtyRect.Height) / 2);
            }
        }
    }
}
