namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// What the editor asks of a toolbar layout.
    /// </summary>
    internal interface IToolbarLayoutActions
    {
        /// <summary>Enables or disables the reset item.</summary>
        void EnableReset(bool isEnable);

        /// <summary>Enables or disables the undo or redo item.</summary>
        void EnableUndoRedo(bool isEnable, string name);

        /// <summary>Gets the thickness of the toolbar.</summary>
        double GetToolbarSize();

        /// <summary>Updates the toolbar after an edit is saved.</summary>
        void SaveEditActions(ToolbarAction? editorAction);

        /// <summary>Brings the toolbar back to its first state.</summary>
        void Reset();

        /// <summary>Updates the toolbar after an edit is cancelled.</summary>
        void CancelEditActions(ToolbarAction? editorAction);

        /// <summary>Gets a value indicating whether the toolbar has an item of the name.</summary>
        bool ContainsToolbarItem(string name);

        /// <summary>Shows the items of the selected annotation, or the main items when none is selected.</summary>
        void UpdateSelectedAnnotation(IAnnotationView? selectedShape, ImageEditorAnnotationSettings? annotationSettings);

        /// <summary>Sets the editor's actions and the header's actions.</summary>
        void SetDependentInterfaces(IToolbarActions toolbarActions, IHeaderToolbarActions headerToolbarActions);

        /// <summary>Gets the toolbar the layout shows.</summary>
        ImageEditorToolbar? GetImageEditorToolbar();

        /// <summary>Enables or disables the zoom items by the zoom level.</summary>
        void EnableDisableHeaderZoomIcons();

        /// <summary>Sets whether the toolbar takes keyboard focus.</summary>
        void SetKeyboardFocus(bool isFocus);

        /// <summary>Taps the keyboard-focused item; returns whether it did.</summary>
        bool HandleEnter();

        /// <summary>Lets the toolbar take keyboard focus again.</summary>
        void ResetFocus();

        /// <summary>Moves the keyboard focus to the next or previous item; returns false past the last.</summary>
        bool SetKeyboardSelectedItem(bool isShiftKeyPressed);

        /// <summary>Updates the items after a toolbar setting changed.</summary>
        void UpdateToolbarSettingsChange(string name);
    }
}
