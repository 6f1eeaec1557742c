using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.ProgressBar
{
    /// <summary>
    /// A circular progress bar; here only the fills that its theme style sets.
    /// </summary>
    public class SfCircularProgressBar : SfView
    {
        /// <summary>
        /// Identifies the <see cref="TrackFill"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TrackFillProperty =
            BindableProperty.Create(nameof(TrackFill), typeof(Brush), typeof(SfCircularProgressBar), null);

        /// <summary>
        /// Identifies the <see cref="ProgressFill"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ProgressFillProperty =
            BindableProperty.Create(nameof(ProgressFill), typeof(Brush), typeof(SfCircularProgressBar), null);

        /// <summary>
        /// Gets or sets the brush of the track.
        /// </summary>
        public Brush TrackFill
        {
            // Null until it is set or styled. No change callback is registered here, so this class
            // triggers no redraw when the value changes.
            get { return (Brush)this.GetValue(TrackFillProperty); }
            set { this.SetValue(TrackFillProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush of the progress.
        /// </summary>
        public Brush ProgressFill
        {
            // Null until it is set or styled. No change callback is registered here, so this class
            // triggers no redraw when the value changes.
            get { return (Brush)this.GetValue(ProgressFillProperty); }
            set { this.SetValue(ProgressFillProperty, value); }
        }
    }
}
