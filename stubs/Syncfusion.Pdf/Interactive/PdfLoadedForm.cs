// Stand-in for the maker's PDF library (Syncfusion.Pdf.Interactive): the interactive form of a loaded document, read through PdfPig; Save takes fields out through PDFsharp.
using System.Globalization;
using System.Text;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Parsing;
using UglyToad.PdfPig.Actions;
using UglyToad.PdfPig.AcroForms;
using UglyToad.PdfPig.AcroForms.Fields;
using UglyToad.PdfPig.Annotations;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Tokens;
using PdfItem = PdfSharp.Pdf.PdfItem;
using SharpArray = PdfSharp.Pdf.PdfArray;
using SharpDictionary = PdfSharp.Pdf.PdfDictionary;
using SharpDocument = PdfSharp.Pdf.PdfDocument;
using SharpPage = PdfSharp.Pdf.PdfPage;
using SharpReference = PdfSharp.Pdf.Advanced.PdfReference;

namespace Syncfusion.Pdf.Interactive
{
    /// <summary>The form of a document: its fields, one for each terminal field of the AcroForm; a field removed from Fields is gone from the file that Save writes.</summary>
    public class PdfLoadedForm
    {
        #region Constructor

        /// <summary>Reads the fields of a document's AcroForm.</summary>
        internal PdfLoadedForm(PdfLoadedDocument document, AcroForm form)
        {
            foreach (AcroFieldBase field in form.Fields)
            {
                this.AddField(document, form.Dictionary, field, string.Empty);
            }
        }

        #endregion

        #region Properties

        /// <summary>Gets the fields.</summary>
        public List<PdfLoadedField> Fields { get; } = new List<PdfLoadedField>();

        #endregion

        #region Methods

        /// <summary>Writes the values of the fields to a stream in a data format, the form named as given (XFDF and FDF say it).</summary>
        public void ExportData(Stream stream, DataFormat format, string formName)
        {
            PdfFormData.Export(this.Fields, stream, format, formName);
        }

        /// <summary>Reads field values in a data format from a stream into the fields of those names; a name that is no field, or a value that its field does not take, throws unless the import goes on past errors.</summary>
        public void ImportData(Stream stream, DataFormat format, bool continueImportOnError)
        {
            PdfFormData.Import(this.Fields, stream, format, continueImportOnError);
        }

        /// <summary>Takes fields out of the copy that Save writes: out of the AcroForm, and their widgets out of their pages; a signature field set to flatten is first drawn into its pages.</summary>
        internal static void RemoveFields(SharpDocument target, List<PdfLoadedField> fields)
        {
            SharpArray? roots = target.Internals.Catalog.Elements.GetDictionary("/AcroForm")?.Elements.GetArray("/Fields");
            if (roots == null || fields.Count == 0)
            {
                return;
            }

            Dictionary<string, (SharpDictionary Field, SharpArray Parent, PdfItem Item)> terminals = new Dictionary<string, (SharpDictionary, SharpArray, PdfItem)>();
            CollectFields(roots, string.Empty, terminals);
            Dictionary<SharpDictionary, (SharpPage Page, SharpArray Annots, PdfItem Item)> widgetPlaces = new Dictionary<SharpDictionary, (SharpPage, SharpArray, PdfItem)>(ReferenceEqualityComparer.Instance);
            foreach (SharpPage page in target.Pages)
            {
                SharpArray? annots = page.Elements.GetArray("/Annots");
                foreach (PdfItem item in annots?.Elements.ToList() ?? new List<PdfItem>())
                {
                    if (GetDictionary(item) is SharpDictionary widget)
                    {
                        widgetPlaces[widget] = (page, annots!, item);
                    }
                }
            }

            foreach (PdfLoadedField field in fields)
            {
                if (terminals.TryGetValue(field.Name, out var terminal))
                {
                    SharpArray? kids = terminal.Field.Elements.GetArray("/Kids");
                    IEnumerable<SharpDictionary> widgets = kids == null ? new[] { terminal.Field } : kids.Elements.Select(GetDictionary).OfType<SharpDictionary>();
                    foreach (SharpDictionary widget in widgets.ToList())
                    {
                        if (widgetPlaces.TryGetValue(widget, out var place))
                        {
                            if (field is PdfLoadedSignatureField { Flatten: true })
                            {
                                DrawAppearance(target, place.Page, widget);
                            }

                            place.Annots.Elements.Remove(place.Item);
                        }
                    }

                    terminal.Parent.Elements.Remove(terminal.Item);
                }
            }
        }

        /// <summary>Gets the dictionary that an item is or refers to.</summary>
        internal static SharpDictionary? GetDictionary(PdfItem? item)
        {
            return item is SharpReference reference ? reference.Value as SharpDictionary : item as SharpDictionary;
        }

        /// <summary>Maps the full names of the terminal fields under an array of fields to the field, its parent array and its item there.</summary>
        internal static void CollectFields(SharpArray fields, string parentName, Dictionary<string, (SharpDictionary, SharpArray, PdfItem)> terminals)
        {
            foreach (PdfItem item in fields.Elements)
            {
                if (GetDictionary(item) is SharpDictionary field)
                {
                    string name = JoinName(parentName, field.Elements.GetString("/T"));
                    SharpArray? kids = field.Elements.GetArray("/Kids");
                    if (kids != null && kids.Elements.Any(kid => GetDictionary(kid)?.Elements.ContainsKey("/T") == true))
                    {
                        CollectFields(kids, name, terminals);
                    }
                    else
                    {
                        terminals[name] = (field, fields, item);
                    }
                }
            }
        }

        /// <summary>Draws the normal appearance of a visible widget into its page, its bounding box fitted to the widget's /Rect.</summary>
        private static void DrawAppearance(SharpDocument target, SharpPage page, SharpDictionary widget)
        {
            SharpDictionary? appearance = GetDictionary(widget.Elements.GetDictionary("/AP")?.Elements["/N"]);
            if (appearance != null && appearance.Stream == null)
            {
                appearance = GetDictionary(appearance.Elements[widget.Elements.GetName("/AS")]);
            }

            if (appearance?.Stream == null || (widget.Elements.GetInteger("/F") & (2 | 32)) != 0)
            {
                return;
            }

            PdfSharp.Pdf.PdfRectangle rect = widget.Elements.GetRectangle("/Rect");
            PdfSharp.Pdf.PdfRectangle box = appearance.Elements.GetRectangle("/BBox");
            SharpArray? matrix = appearance.Elements.GetArray("/Matrix");
            double[] m = matrix?.Elements.Count == 6 ? Enumerable.Range(0, 6).Select(matrix.Elements.GetReal).ToArray() : new double[] { 1, 0, 0, 1, 0, 0 };
            (double X, double Y)[] corners = new[] { (box.X1, box.Y1), (box.X2, box.Y1), (box.X1, box.Y2), (box.X2, box.Y2) }
                .Select(point => ((m[0] * point.Item1) + (m[2] * point.Item2) + m[4], (m[1] * point.Item1) + (m[3] * point.Item2) + m[5])).ToArray();
            double left = corners.Min(point => point.X);
            double bottom = corners.Min(point => point.Y);
            double width = corners.Max(point => point.X) - left;
            double height = corners.Max(point => point.Y) - bottom;
            double scaleX = width > 0 ? rect.Width / width : 1;
            double scaleY = height > 0 ? rect.Height / height : 1;
            if (appearance.Reference == null)
            {
                target.Internals.AddObject(appearance);
            }

            SharpDictionary xObjects = page.Resources.Elements.GetDictionary("/XObject") ?? new SharpDictionary(target);
            page.Resources.Elements["/XObject"] = xObjects;
            string name = "/Flattened" + xObjects.Elements.Count;
            for (int i = xObjects.Elements.Count; xObjects.Elements.ContainsKey(name); i++)
            {
                name = "/Flattened" + i;
            }

            xObjects.Elements[name] = appearance.Reference;
            page.Contents.PrependContent().CreateStream(Encoding.ASCII.GetBytes("q\n"));
            string draw = string.Format(CultureInfo.InvariantCulture, "\nQ q {0} 0 0 {1} {2} {3} cm {4} Do Q\n", scaleX, scaleY, rect.X1 - (left * scaleX), rect.Y1 - (bottom * scaleY), name);
            page.Contents.AppendContent().CreateStream(Encoding.ASCII.GetBytes(draw));
        }

        /// <summary>Joins a parent's full name and a partial name.</summary>
        private static string JoinName(string parentName, string partialName)
        {
            return parentName.Length == 0 ? partialName : partialName.Length == 0 ? parentName : parentName + "." + partialName;
        }

        /// <summary>Adds a field, or the terminal fields under a field that only groups others.</summary>
        private void AddField(PdfLoadedDocument document, DictionaryToken form, AcroFieldBase field, string parentName)
        {
            string name = JoinName(parentName, field.Information.PartialName ?? string.Empty);
            PdfLoadedField? loaded = field switch
            {
                AcroTextField text => new PdfLoadedTextBoxField(name, text, CreateWidgets(document, form, text), ReadQuadding(document, form, text), ReadFontSize(document, form, text)),
                AcroCheckboxField box => new PdfLoadedCheckBoxField(name, box, CreateWidgets(document, form, box), box.IsChecked ? 0 : -1, ReadStyle(document, box)),
                AcroRadioButtonField radio => new PdfLoadedRadioButtonListField(name, radio, CreateWidgets(document, form, radio), radio.IsSelected ? 0 : -1),
                AcroCheckboxesField boxes => new PdfLoadedCheckBoxField(name, boxes, CreateWidgets(document, form, boxes.Children.ToArray()), IndexOfOn(boxes.Children), ReadStyle(document, boxes.Children[0])),
                AcroRadioButtonsField radios => new PdfLoadedRadioButtonListField(name, radios, CreateWidgets(document, form, radios.Children.ToArray()), IndexOfOn(radios.Children)),
                AcroComboBoxField combo => new PdfLoadedComboBoxField(name, combo, CreateWidgets(document, form, combo)),
                AcroListBoxField list => new PdfLoadedListBoxField(name, list, CreateWidgets(document, form, list)),
                AcroPushButtonField button => CreateButton(document, form, name, button),
                AcroSignatureField signature => new PdfLoadedSignatureField(name, signature, CreateWidgets(document, form, signature), document.Resolve<DictionaryToken>(signature.Dictionary.Data.GetValueOrDefault("V")) != null),
                _ => null,
            };
            if (loaded != null)
            {
                this.Fields.Add(loaded);
            }
            else if (field is AcroNonTerminalField group)
            {
                foreach (AcroFieldBase child in group.Children)
                {
                    this.AddField(document, form, child, name);
                }
            }
        }

        /// <summary>Gets the index of the first check box or radio button that is on, or -1.</summary>
        private static int IndexOfOn(IReadOnlyList<AcroFieldBase> widgets)
        {
            return widgets.ToList().FindIndex(widget => widget is AcroCheckboxField { IsChecked: true } || widget is AcroRadioButtonField { IsSelected: true });
        }

        /// <summary>Makes a widget of each field dictionary that is one: its page, bounds, on-state name, hidden flag, colours (/MK, and the text colour of the /DA of it, its parent or the form) and border width (/BS /W).</summary>
        private static List<PdfLoadedWidget> CreateWidgets(PdfLoadedDocument document, DictionaryToken form, params AcroFieldBase[] fields)
        {
            List<PdfLoadedWidget> widgets = new List<PdfLoadedWidget>();
            foreach (AcroFieldBase field in fields)
            {
                int pageIndex = field.PageNumber is int number && number >= 1 && number <= document.PageCount ? number - 1 : -1;
                Drawing.RectangleF bounds = pageIndex >= 0 ? document.Pages[pageIndex].ToPageBounds(document.ReadRectangle(field.Dictionary)) : default;
                DictionaryToken? appearance = document.Resolve<DictionaryToken>(document.Resolve<DictionaryToken>(field.Dictionary.Data.GetValueOrDefault("AP"))?.Data.GetValueOrDefault("N"));
                string value = appearance?.Data.Keys.FirstOrDefault(key => key != "Off") ?? string.Empty;
                int flags = document.Resolve<NumericToken>(field.Dictionary.Data.GetValueOrDefault("F"))?.Int ?? 0;
                DictionaryToken? look = document.Resolve<DictionaryToken>(field.Dictionary.Data.GetValueOrDefault("MK"));
                DictionaryToken? parent = document.Resolve<DictionaryToken>(field.Dictionary.Data.GetValueOrDefault("Parent"));
                string[] textAppearance = ReadAppearance(document, field.Dictionary.Data.GetValueOrDefault("DA") ?? parent?.Data.GetValueOrDefault("DA") ?? form.Data.GetValueOrDefault("DA"));
                int colorOperator = Array.FindLastIndex(textAppearance, part => part == "g" || part == "rg" || part == "k");
                int colorCount = colorOperator < 0 ? 0 : textAppearance[colorOperator] == "g" ? 1 : textAppearance[colorOperator] == "rg" ? 3 : 4;
                double[] textColor = colorOperator >= colorCount ? textAppearance[(colorOperator - colorCount)..colorOperator].Select(part => double.TryParse(part, NumberStyles.Float, CultureInfo.InvariantCulture, out double component) ? component : 0).ToArray() : Array.Empty<double>();
                widgets.Add(new PdfLoadedWidget(pageIndex, bounds, value, (flags & (2 | 32)) != 0)
                {
                    BackColor = ReadColor(document, look?.Data.GetValueOrDefault("BG")),
                    BorderColor = ReadColor(document, look?.Data.GetValueOrDefault("BC")),
                    ForeColor = PdfColor.FromComponents(textColor),
                    BorderWidth = (float)(document.Resolve<NumericToken>(document.Resolve<DictionaryToken>(field.Dictionary.Data.GetValueOrDefault("BS"))?.Data.GetValueOrDefault("W"))?.Double ?? 1),
                });
            }

            return widgets;
        }

        /// <summary>Reads a colour array (gray, RGB or CMYK); none or an empty array gives an empty colour.</summary>
        private static PdfColor ReadColor(PdfLoadedDocument document, IToken? token)
        {
            return PdfColor.FromComponents(document.Resolve<ArrayToken>(token)?.Data.Select(item => document.Resolve<NumericToken>(item)?.Double ?? 0).ToList() ?? new List<double>());
        }

        /// <summary>Reads the mark of a check box from the ZapfDingbats character of its /MK /CA.</summary>
        private static PdfCheckBoxStyle ReadStyle(PdfLoadedDocument document, AcroFieldBase box)
        {
            string character = document.Resolve<StringToken>(document.Resolve<DictionaryToken>(box.Dictionary.Data.GetValueOrDefault("MK"))?.Data.GetValueOrDefault("CA"))?.Data ?? "4";
            return character switch
            {
                "l" => PdfCheckBoxStyle.Circle,
                "8" => PdfCheckBoxStyle.Cross,
                "u" => PdfCheckBoxStyle.Diamond,
                "n" => PdfCheckBoxStyle.Square,
                "H" => PdfCheckBoxStyle.Star,
                _ => PdfCheckBoxStyle.Check,
            };
        }

        /// <summary>Makes a button field with its caption and background from its /MK, and the place its go-to action leads to.</summary>
        private static PdfLoadedButtonField CreateButton(PdfLoadedDocument document, DictionaryToken form, string name, AcroPushButtonField button)
        {
            DictionaryToken? look = document.Resolve<DictionaryToken>(button.Dictionary.Data.GetValueOrDefault("MK"));
            string text = document.Resolve<StringToken>(look?.Data.GetValueOrDefault("CA"))?.Data ?? string.Empty;
            bool hasBackground = document.Resolve<ArrayToken>(look?.Data.GetValueOrDefault("BG"))?.Length > 0;
            PdfDestination? destination = null;
            if (button.PageNumber is int pageNumber && pageNumber >= 1 && pageNumber <= document.PageCount)
            {
                PdfRectangle rectangle = document.ReadRectangle(button.Dictionary);
                destination = document.Read(pig => pig.GetPage(pageNumber).GetAnnotations()
                    .Where(widget => widget.Type == AnnotationType.Widget && widget.Rectangle.Left == rectangle.Left && widget.Rectangle.Bottom == rectangle.Bottom)
                    .Select(widget => document.ToDestination((widget.Action as GoToAction)?.Destination)).FirstOrDefault(place => place != null));
            }

            return new PdfLoadedButtonField(name, button, CreateWidgets(document, form, button), text, hasBackground) { Destination = destination };
        }

        /// <summary>Reads the quadding of a text field: its /Q, else the form's.</summary>
        private static int ReadQuadding(PdfLoadedDocument document, DictionaryToken form, AcroFieldBase field)
        {
            IToken? quadding = field.Dictionary.Data.GetValueOrDefault("Q") ?? form.Data.GetValueOrDefault("Q");
            return document.Resolve<NumericToken>(quadding)?.Int ?? 0;
        }

        /// <summary>Reads the font size of a text field from the operand of Tf in its /DA, else in the form's; 0 sizes the text to fit.</summary>
        private static float ReadFontSize(PdfLoadedDocument document, DictionaryToken form, AcroFieldBase field)
        {
            string[] parts = ReadAppearance(document, field.Dictionary.Data.GetValueOrDefault("DA") ?? form.Data.GetValueOrDefault("DA"));
            int operatorIndex = Array.IndexOf(parts, "Tf");
            return operatorIndex >= 1 && float.TryParse(parts[operatorIndex - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out float size) ? size : 0;
        }

        /// <summary>Splits a default appearance string (/DA) into its operands and operators.</summary>
        private static string[] ReadAppearance(PdfLoadedDocument document, IToken? token)
        {
            return (document.Resolve<StringToken>(token)?.Data ?? string.Empty).Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries);
        }

        #endregion
    }
}
