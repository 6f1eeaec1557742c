namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// The editor of a multi-line item: an editor of several lines of text, set up and committed as the text editor's entry.
    /// </summary>
    internal class DataFormMultilineTextEditor : DataFormTextEditor
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormMultilineTextEditor"/> class.
        /// </summary>
        internal DataFormMultilineTextEditor(IDataFormItemInfo dataFormInfo) : base(dataFormInfo)
        {
        }

        #endregion

        #region Properties

        /// <inheritdoc />
        internal override string StyleKey => "DataFormMultilineTextEditor";

        #endregion

        #region Methods

        /// <inheritdoc />
        internal override InputView CreateInputView()
        {
            // Editor instead of the base class's Entry gives several lines of text; the base class
            // still sets it up, validates and commits its Text like any other input view.
            return new Editor();
        }

        #endregion
    }
}
