// Stand-in for the maker's PDF library (Syncfusion.Pdf.Interactive): the annotations of a loaded page, to which
// annotations are added and from which they are removed; Save writes the changes.
using System.Collections;

namespace Syncfusion.Pdf.Interactive
{
    /// <summary>The annotations of a page: those read from the file (widgets aside) and those added since.</summary>
    public class PdfLoadedAnnotationCollection : IEnumerable<PdfAnnotation>
    {
        #region Fields

        /// <summary>The annotations, in the order of the page.</summary>
        private readonly List<PdfAnnotation> annotations;

        #endregion

        #region Constructor

        /// <summary>Creates the collection of the annotations read from the file.</summary>
        internal PdfLoadedAnnotationCollection(IEnumerable<PdfAnnotation> loaded)
        {
            this.annotations = loaded.ToList();
        }

        #endregion

        #region Properties

        /// <summary>Gets the number of annotations.</summary>
        public int Count => this.annotations.Count;

        /// <summary>Gets the annotations read from the file and removed since.</summary>
        internal List<PdfLoadedAnnotation> Removed { get; } = new List<PdfLoadedAnnotation>();

        /// <summary>Gets the annotations that the file does not hold yet.</summary>
        internal IEnumerable<PdfAnnotation> Added => this.annotations.Where(annotation => annotation is not PdfLoadedAnnotation { Position: >= 0 });

        /// <summary>Gets the annotation at an index.</summary>
        public PdfAnnotation this[int index] => this.annotations[index];

        #endregion

        #region Methods

        /// <summary>Adds an annotation to the page.</summary>
        public void Add(PdfAnnotation annotation)
        {
            this.annotations.Add(annotation);
        }

        /// <summary>Removes an annotation from the page.</summary>
        public void Remove(PdfAnnotation annotation)
        {
            if (this.annotations.Remove(annotation) && annotation is PdfLoadedAnnotation { Position: >= 0 } loaded)
            {
                this.Removed.Add(loaded);
            }
        }

        /// <inheritdoc/>
        public IEnumerator<PdfAnnotation> GetEnumerator()
        {
            return this.annotations.GetEnumerator();
        }

        /// <inheritdoc/>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion
    }
}
