// Stand-in for the maker's PDF library (Syncfusion.Pdf.Parsing): an existing PDF, read through PdfPig and written through PDFsharp.
using PdfSharp.Pdf.IO;
using Syncfusion.Pdf.Interactive;
using Syncfusion.Pdf.Security;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Exceptions;
using UglyToad.PdfPig.Outline;
using UglyToad.PdfPig.Outline.Destinations;
using UglyToad.PdfPig.Tokens;
using UglyToad.PdfPig.Writer;
using PigDocument = UglyToad.PdfPig.PdfDocument;
using SharpDocument = PdfSharp.Pdf.PdfDocument;

namespace Syncfusion.Pdf.Parsing
{
    /// <summary>A PDF file loaded from bytes, with or without its password; Save writes it with the changes made to its pages and fields.</summary>
    public class PdfLoadedDocument : IDisposable
    {
        #region Fields

        /// <summary>The message of the exception thrown when an encrypted file gets no password or a wrong one.</summary>
        private const string InvalidPasswordMessage = "Can't open an encrypted document. The password is invalid.";

        /// <summary>The permission bits of the /P entry: print, modify, copy, annotate, fill forms, extract, assemble, print at full quality.</summary>
        private const int PermissionBits = 4 | 8 | 16 | 32 | 256 | 512 | 1024 | 2048;

        /// <summary>The bytes of the file as loaded.</summary>
        private readonly byte[] data;

        /// <summary>The password that opened the file, if any.</summary>
        private readonly string? password;

        /// <summary>The file as PdfPig reads it.</summary>
        private readonly PigDocument document;

        /// <summary>Guards the PdfPig document, which the viewer reads from several tasks at once.</summary>
        private readonly object syncRoot = new object();

        /// <summary>The fields as loaded, to find on Save the ones removed from the form since.</summary>
        private readonly List<PdfLoadedField> loadedFields = new List<PdfLoadedField>();

        /// <summary>The bookmarks, read on first use.</summary>
        private PdfBookmarkBase? bookmarks;

        /// <summary>Whether the document is closed.</summary>
        private bool isClosed;

        #endregion

        #region Constructors

        /// <summary>Loads the PDF that a stream holds (read from its start).</summary>
        public PdfLoadedDocument(Stream file)
            : this(ReadAll(file), null)
        {
        }

        /// <summary>Loads the encrypted PDF that a stream holds, with its user or owner password.</summary>
        public PdfLoadedDocument(Stream file, string password)
            : this(ReadAll(file), password)
        {
        }

        /// <summary>Loads the PDF of the given bytes.</summary>
        public PdfLoadedDocument(byte[] file)
            : this(file, null)
        {
        }

        /// <summary>Loads the encrypted PDF of the given bytes, with its user or owner password; a wrong or missing password throws.</summary>
        public PdfLoadedDocument(byte[] file, string? password)
        {
            this.data = file;
            this.password = password;
            try
            {
                this.document = PigDocument.Open(file, new ParsingOptions { Password = password ?? string.Empty });
            }
            catch (PdfDocumentEncryptedException exception)
            {
                throw new Exception(InvalidPasswordMessage, exception);
            }

            this.IsEncrypted = this.document.IsEncrypted;
            this.Security = new PdfSecurity((PdfPermissionsFlags)(this.IsEncrypted ? this.ReadPermissions() : PermissionBits));
            this.Pages = Enumerable.Range(0, this.document.NumberOfPages).Select(index => (PdfPageBase)new PdfLoadedPage(this, index)).ToList();
            if (this.document.TryGetForm(out UglyToad.PdfPig.AcroForms.AcroForm form))
            {
                this.Form = new PdfLoadedForm(this, form);
                this.loadedFields.AddRange(this.Form.Fields);
                this.IsXFAForm = form.Dictionary.Data.ContainsKey("XFA");
            }
        }

        #endregion

        #region Properties

        /// <summary>Gets whether the file is encrypted.</summary>
        public bool IsEncrypted { get; }

        /// <summary>Gets whether the form of the file is an XFA form (its AcroForm has an /XFA entry).</summary>
        public bool IsXFAForm { get; }

        /// <summary>Gets the security settings: the permissions that Save writes into an encrypted copy.</summary>
        public PdfSecurity Security { get; }

        /// <summary>Gets the number of pages.</summary>
        public int PageCount => this.Pages.Count;

        /// <summary>Gets the pages, the first at index 0.</summary>
        public IReadOnlyList<PdfPageBase> Pages { get; }

        /// <summary>Gets the interactive form, or null when the file has none.</summary>
        public PdfLoadedForm? Form { get; }

        /// <summary>Gets the bookmarks (the document outline) at the top level; each holds its own children.</summary>
        public PdfBookmarkBase Bookmarks
        {
            get
            {
                if (this.bookmarks == null)
                {
                    List<PdfBookmark> roots = this.Read(document => document.TryGetBookmarks(out var outline)
                        ? outline.Roots.Select(this.CreateBookmark).ToList()
                        : new List<PdfBookmark>());
                    this.bookmarks = new PdfBookmarkBase(roots);
                }

                return this.bookmarks;
            }
        }

        #endregion

        #region Methods

        /// <summary>Writes the document to a stream: the original file with the annotation flags set, the fields removed from the form taken out, the signature fields to flatten drawn into their pages, the field values written, and, when a password opened it, encrypted again with that password and the permissions set.</summary>
        public void Save(Stream stream)
        {
            byte[] source = this.IsEncrypted ? this.Read(this.Decrypt) : this.data;
            using MemoryStream input = new MemoryStream(source);
            using SharpDocument target = PdfReader.Open(input, PdfDocumentOpenMode.Modify);
            foreach (PdfPageBase page in this.Pages)
            {
                page.SaveAnnotationFlags(target.Pages[page.Index]);
            }

            if (this.Form != null)
            {
                List<PdfLoadedField> removed = this.loadedFields.Where(field => !this.Form.Fields.Contains(field)).ToList();
                removed.AddRange(this.Form.Fields.OfType<PdfLoadedSignatureField>().Where(field => field.Flatten));
                PdfLoadedForm.RemoveFields(target, removed);
                PdfFormValueWriter.WriteValues(target, this.Form.Fields);
            }

            if (this.IsEncrypted && !string.IsNullOrEmpty(this.password))
            {
                int permissions = (int)this.Security.Permissions;
                target.SecuritySettings.UserPassword = this.password;
                target.SecuritySettings.OwnerPassword = this.password;
                target.SecuritySettings.PermitPrint = (permissions & 4) != 0;
                target.SecuritySettings.PermitModifyDocument = (permissions & 8) != 0;
                target.SecuritySettings.PermitExtractContent = (permissions & 16) != 0;
                target.SecuritySettings.PermitAnnotations = (permissions & 32) != 0;
                target.SecuritySettings.PermitFormsFill = (permissions & 256) != 0;
                target.SecuritySettings.PermitAssembleDocument = (permissions & 1024) != 0;
                target.SecuritySettings.PermitFullQualityPrint = (permissions & 2048) != 0;
            }

            target.Save(stream, false);
        }

        /// <summary>Closes the document and releases the file it read.</summary>
        public void Close(bool completely)
        {
            lock (this.syncRoot)
            {
                if (!this.isClosed)
                {
                    this.isClosed = true;
                    this.document.Dispose();
                }
            }
        }

        /// <summary>Closes the document.</summary>
        public void Dispose()
        {
            this.Close(true);
        }

        /// <summary>Runs a read of the PdfPig document, one at a time.</summary>
        internal T Read<T>(Func<PigDocument, T> read)
        {
            lock (this.syncRoot)
            {
                ObjectDisposedException.ThrowIf(this.isClosed, this);
                return read(this.document);
            }
        }

        /// <summary>Gets the object that a token is, or refers to, when it is of the given kind.</summary>
        internal T? Resolve<T>(IToken? token)
            where T : class, IToken
        {
            if (token is IndirectReferenceToken reference)
            {
                token = this.document.Structure.GetObject(reference.Data)?.Data;
            }

            return token as T;
        }

        /// <summary>Reads the /Rect entry of a dictionary, in default user space; none gives an empty rectangle.</summary>
        internal PdfRectangle ReadRectangle(DictionaryToken dictionary)
        {
            ArrayToken? rect = this.Resolve<ArrayToken>(dictionary.Data.GetValueOrDefault("Rect"));
            double[] values = rect?.Data.Select(item => this.Resolve<NumericToken>(item)?.Double ?? 0).ToArray() ?? Array.Empty<double>();
            return values.Length == 4
                ? new PdfRectangle(Math.Min(values[0], values[2]), Math.Min(values[1], values[3]), Math.Max(values[0], values[2]), Math.Max(values[1], values[3]))
                : default;
        }

        /// <summary>Gets the page and point (from the page's top left; the page's top left corner where the destination gives none) of a destination, or null when it leads to no page of this file.</summary>
        internal PdfDestination? ToDestination(ExplicitDestination? destination)
        {
            if (destination == null || destination.PageNumber < 1 || destination.PageNumber > this.Pages.Count)
            {
                return null;
            }

            PdfPageBase page = this.Pages[destination.PageNumber - 1];
            return new PdfDestination(destination.PageNumber - 1, page.ToPagePoint(destination.Coordinates.Left ?? page.CropBox.Left, destination.Coordinates.Top ?? page.CropBox.Top));
        }

        /// <summary>Reads a whole stream from its start and puts it back at its start, so that it can be read again.</summary>
        private static byte[] ReadAll(Stream file)
        {
            using MemoryStream copy = new MemoryStream();
            file.Position = 0;
            file.CopyTo(copy);
            file.Position = 0;
            return copy.ToArray();
        }

        /// <summary>Reads the permission bits of the /P entry of the encryption dictionary.</summary>
        private int ReadPermissions()
        {
            DictionaryToken? encryption = this.Resolve<DictionaryToken>(this.document.Structure.Trailer.EncryptionToken);
            return encryption != null && encryption.TryGet(NameToken.P, out NumericToken permissions) ? permissions.Int & PermissionBits : 0;
        }

        /// <summary>Makes a bookmark of an outline item; one that leads to no page of this file has the page index -1.</summary>
        private PdfBookmark CreateBookmark(BookmarkNode node)
        {
            List<PdfBookmark> children = node.Children.Select(this.CreateBookmark).ToList();
            if (node is DocumentBookmarkNode target && target.PageNumber >= 1 && target.PageNumber <= this.Pages.Count)
            {
                PdfPageBase page = this.Pages[target.PageNumber - 1];
                double left = target.Destination.Coordinates.Left ?? page.CropBox.Left;
                double top = target.Destination.Coordinates.Top ?? page.CropBox.Top;
                return new PdfBookmark(node.Title, children, target.PageNumber - 1, page.ToPagePoint(left, top));
            }

            return new PdfBookmark(node.Title, children, -1, default);
        }

        /// <summary>Writes the file again with every object decrypted, for PDFsharp, which modifies an encrypted file only with its owner password.</summary>
        private byte[] Decrypt(PigDocument document)
        {
            using MemoryStream output = new MemoryStream();
            output.Write("%PDF-1.7\n"u8);
            Dictionary<IndirectReference, long> offsets = new Dictionary<IndirectReference, long>();
            foreach (IndirectReference reference in document.Structure.CrossReferenceTable.ObjectOffsets.Keys)
            {
                IToken? token = document.Structure.GetObject(reference)?.Data;
                if (token is StreamToken stream)
                {
                    if (stream.StreamDictionary.TryGet(NameToken.Type, out NameToken type) && (type == NameToken.Xref || type == NameToken.ObjStm))
                    {
                        continue;
                    }

                    token = new StreamToken(stream.StreamDictionary.With(NameToken.Length, new NumericToken(stream.Data.Length)), stream.Data);
                }

                if (token == null)
                {
                    continue;
                }

                using MemoryStream body = new MemoryStream();
                TokenWriter.Instance.WriteToken(token, body);
                offsets[reference] = output.Position;
                TokenWriter.Instance.WriteObject(reference.ObjectNumber, reference.Generation, body.ToArray(), output);
            }

            IndirectReference? information = (document.Structure.Trailer.Info as IndirectReferenceToken)?.Data;
            TokenWriter.Instance.WriteCrossReferenceTable(offsets, document.Structure.Trailer.Root, output, information, null);
            return output.ToArray();
        }

        #endregion
    }
}
