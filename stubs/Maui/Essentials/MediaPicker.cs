// Stand-in for .NET MAUI Essentials' Microsoft.Maui.Media.MediaPicker (the platform's photo picker). There is no user
// here: the host names the file the user would pick in PickedPhoto; null is a cancelled pick.
using Microsoft.Maui.Storage;

namespace Microsoft.Maui.Media
{
    /// <summary>Lets the user pick a photo.</summary>
    public static class MediaPicker
    {
        /// <summary>Gets or sets the file the user picks, as the host plays the user.</summary>
        internal static string? PickedPhoto { get; set; }

        /// <summary>Lets the user pick a photo; gives null when the pick is cancelled.</summary>
        public static Task<FileResult?> PickPhotoAsync()
        {
            // Shows no picker, unlike MAUI; gives PickedPhoto at once.
            return Task.FromResult(PickedPhoto == null ? null : new FileResult(PickedPhoto));
        }
    }
}
