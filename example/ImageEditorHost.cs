// The host's hands on SfImageEditor, shared by the example and the tests: it taps toolbar items by name, touches
// views through their listeners, and reads pictures, as the user and the platform would.
using Microsoft.Maui.Dispatching;
using SkiaSharp;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.ImageEditor;
using Syncfusion.Maui.Toolbar;

namespace Example;

/// <summary>Input and output for an SfImageEditor.</summary>
internal static class ImageEditorHost
{
    /// <summary>Runs the dispatcher until it is idle.</summary>
    internal static void Settle() => ((Dispatcher)Dispatcher.GetForCurrentThread()!).Run();

    /// <summary>Gets the shown item of a name in the shown toolbars (the one at an index among those of the name).</summary>
    internal static SfToolbarItem? Item(SfImageEditor editor, string name, int index = 0) =>
        Shown(editor).OfType<SfToolbar>().SelectMany(toolbar => toolbar.Items.OfType<SfToolbarItem>()).Where(item => item.Name == name && item.DefaultView != null && item.View?.IsVisible == true).Skip(index).FirstOrDefault();

    /// <summary>Gets the shown toolbar item views.</summary>
    internal static IEnumerable<IconToolBarItem> Icons(SfImageEditor editor) => Shown(editor).OfType<IconToolBarItem>();

    /// <summary>Gets the names of the shown items.</summary>
    internal static IEnumerable<string> ShownItems(SfImageEditor editor) =>
        Shown(editor).OfType<SfToolbar>().SelectMany(toolbar => toolbar.Items.OfType<SfToolbarItem>()).Where(item => item.DefaultView != null && item.View?.IsVisible == true && item.DefaultView.Parent != null).Select(item => item.Name);

    /// <summary>Taps the shown item of a name, as a finger on its toolbar, and lets the dispatcher run.</summary>
    internal static void Tap(SfImageEditor editor, string name, int index = 0)
    {
        SfToolbarItem item = Item(editor, name, index) ?? throw new InvalidOperationException($"no shown item {name}");
        SfToolbar toolbar = Shown(editor).OfType<SfToolbar>().First(bar => bar.Items.Contains(item) && bar.GetItem(item.DefaultView!) == item);
        toolbar.ToolbarLayout.GetListeners<ITapGestureListener>().Single().OnTap(new TapEventArgs(item.DefaultView!.Bounds.Center, 1));
        Settle();
    }

    /// <summary>Moves the mouse onto the shown item of a name, or presses it.</summary>
    internal static void Point(SfImageEditor editor, string name, PointerActions action)
    {
        SfToolbarItem item = Item(editor, name)!;
        SfToolbar toolbar = Shown(editor).OfType<SfToolbar>().First(bar => bar.GetItem(item.DefaultView!) == item);
        toolbar.ToolbarLayout.GetListeners<ITouchListener>().Single().OnTouch(new PointerEventArgs(1, action, PointerDeviceType.Mouse, item.DefaultView!.Bounds.Center));
    }

    /// <summary>Sends a drag (press, moves, release) to a view's touch listeners.</summary>
    internal static void Drag(View view, params Point[] points)
    {
        for (int index = 0; index < points.Length; index++)
        {
            PointerActions action = index == 0 ? PointerActions.Pressed : index == points.Length - 1 ? PointerActions.Released : PointerActions.Moved;
            foreach (ITouchListener listener in view.GetListeners<ITouchListener>())
            {
                listener.OnTouch(new PointerEventArgs(1, action, points[index]));
            }
        }

        Settle();
    }

    /// <summary>Presses a key on the editor.</summary>
    internal static void Key(SfImageEditor editor, KeyboardKey key, bool shift = false)
    {
        editor.GetListeners<IKeyboardListener>().Single().OnKeyDown(new KeyEventArgs(key) { IsShiftKeyPressed = shift });
        Settle();
    }

    /// <summary>Gets the annotation layer, if any.</summary>
    internal static AnnotationsLayout? Layer(SfImageEditor editor) => editor.ImageLayout.Children.OfType<AnnotationsLayout>().FirstOrDefault();

    /// <summary>Gets the annotations, bottom first.</summary>
    internal static List<AnnotationView> Annotations(SfImageEditor editor) => Layer(editor)?.Children.OfType<AnnotationView>().ToList() ?? new List<AnnotationView>();

    /// <summary>Gets the image view, if any.</summary>
    internal static ImageViewExt? Image(SfImageEditor editor) => editor.ImageLayout.Children.OfType<ImageViewExt>().FirstOrDefault();

    /// <summary>Decodes a picture.</summary>
    internal static SKBitmap Decode(Stream stream)
    {
        stream.Position = 0;
        return SKBitmap.Decode(stream);
    }

    /// <summary>Gets the edited picture as the editor encodes it.</summary>
    internal static SKBitmap Picture(SfImageEditor editor) => Decode(editor.GetImageStream().GetAwaiter().GetResult()!);

    /// <summary>Gets the shown views below an element, depth first.</summary>
    private static IEnumerable<Element> Shown(Element element)
    {
        foreach (Element child in element.LogicalChildrenInternal)
        {
            if (child is VisualElement { IsVisible: false })
            {
                continue;
            }

            yield return child;
            foreach (Element below in Shown(child))
            {
                yield return below;
            }
        }
    }
}
