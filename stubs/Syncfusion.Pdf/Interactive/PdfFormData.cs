// Stand-in for the maker's PDF library (Syncfusion.Pdf.Interactive): form data written and read in XFDF, FDF (through PdfPig's
// token writer and scanner), JSON and XML, by field name.
using System.Text.Json;
using System.Xml;
using System.Xml.Linq;
using Syncfusion.Pdf.Parsing;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Tokenization.Scanner;
using UglyToad.PdfPig.Tokens;
using UglyToad.PdfPig.Writer;

namespace Syncfusion.Pdf.Interactive
{
    /// <summary>Exports the values of a form's fields and imports them back. A field's values are texts: a text box's text, the
    /// on-state name of the check box or radio button that is on (Off for none), a combo box's value, a list box's chosen items.</summary>
    internal static class PdfFormData
    {
        #region Fields

        /// <summary>The namespace of XFDF.</summary>
        private static readonly XNamespace Xfdf = "http://ns.adobe.com/xfdf/";

        #endregion

        #region Methods

        /// <summary>Writes the values of the fields that hold one (not buttons or signatures) in the format.</summary>
        internal static void Export(IEnumerable<PdfLoadedField> fields, Stream stream, DataFormat format, string formName)
        {
            List<(PdfLoadedField Field, string Name, List<string> Values)> data = fields.Select(field => (field, field.Name, GetValues(field)!)).Where(entry => entry.Item3 != null).ToList();
            switch (format)
            {
                case DataFormat.Xfdf:
                    new XDocument(new XElement(Xfdf + "xfdf", new XAttribute(XNamespace.Xml + "space", "preserve"), new XElement(Xfdf + "f", new XAttribute("href", formName)), new XElement(
                        Xfdf + "fields", data.Select(entry => new XElement(Xfdf + "field", new XAttribute("name", entry.Name), entry.Values.Select(value => new XElement(Xfdf + "value", value))))))).Save(stream);
                    break;
                case DataFormat.Xml:
                    new XDocument(new XElement("Fields", data.SelectMany(entry => entry.Values.DefaultIfEmpty(string.Empty).Select(value => new XElement(XmlConvert.EncodeLocalName(entry.Name), value))))).Save(stream);
                    break;
                case DataFormat.Json:
                    using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
                    {
                        writer.WriteStartObject();
                        foreach ((PdfLoadedField field, string name, List<string> values) in data)
                        {
                            if (field is PdfLoadedListBoxField)
                            {
                                writer.WriteStartArray(name);
                                values.ForEach(writer.WriteStringValue);
                                writer.WriteEndArray();
                            }
                            else
                            {
                                writer.WriteString(name, values[0]);
                            }
                        }

                        writer.WriteEndObject();
                    }

                    break;
                case DataFormat.Fdf:
                    IToken[] items = data.Select(entry => (IToken)new DictionaryToken(new Dictionary<NameToken, IToken>
                    {
                        [NameToken.T] = new StringToken(entry.Name),
                        [NameToken.V] = entry.Field switch
                        {
                            PdfLoadedListBoxField => new ArrayToken(entry.Values.Select(value => (IToken)new StringToken(value)).ToList()),
                            PdfLoadedCheckBoxField or PdfLoadedRadioButtonListField => NameToken.Create(entry.Values[0]),
                            _ => new StringToken(entry.Values[0]),
                        },
                    })).ToArray();
                    DictionaryToken body = new DictionaryToken(new Dictionary<NameToken, IToken> { [NameToken.F] = new StringToken(formName), [NameToken.Create("Fields")] = new ArrayToken(items) });
                    stream.Write("%FDF-1.2\n1 0 obj\n"u8);
                    TokenWriter.Instance.WriteToken(new DictionaryToken(new Dictionary<NameToken, IToken> { [NameToken.Create("FDF")] = body }), stream);
                    stream.Write("\nendobj\ntrailer\n"u8);
                    TokenWriter.Instance.WriteToken(new DictionaryToken(new Dictionary<NameToken, IToken> { [NameToken.Root] = new IndirectReferenceToken(new IndirectReference(1, 0)) }), stream);
                    stream.Write("\n%%EOF\n"u8);
                    break;
            }
        }

        /// <summary>Reads values in the format and gives them to the fields of those names; a name that is no field, or a value that the field does
        /// not take, throws unless the import goes on past errors (the fields read before the error keep their new values).</summary>
        internal static void Import(IEnumerable<PdfLoadedField> fields, Stream stream, DataFormat format, bool continueImportOnError)
        {
            Dictionary<string, PdfLoadedField> byName = fields.ToDictionary(field => field.Name);
            foreach ((string name, List<string> values) in Read(stream, format))
            {
                if (!byName.TryGetValue(name, out PdfLoadedField? field) || !SetValues(field, values))
                {
                    if (!continueImportOnError)
                    {
                        throw new InvalidDataException($"The form data can't be imported: the form has no field \"{name}\" that takes the value \"{string.Join(", ", values)}\".");
                    }
                }
            }
        }

        /// <summary>Gets the values of a field, or null for a field that holds none.</summary>
        private static List<string>? GetValues(PdfLoadedField field)
        {
            return field switch
            {
                PdfLoadedTextBoxField text => new List<string> { text.Text },
                PdfLoadedCheckBoxField box => new List<string> { box.SelectedIndex >= 0 ? box.Widgets[box.SelectedIndex].Value : "Off" },
                PdfLoadedRadioButtonListField radio => new List<string> { radio.SelectedIndex >= 0 ? radio.Widgets[radio.SelectedIndex].Value : "Off" },
                PdfLoadedComboBoxField combo => new List<string> { combo.SelectedValue },
                PdfLoadedListBoxField list => list.SelectedIndexes.Select(index => list.Items[index]).ToList(),
                _ => null,
            };
        }

        /// <summary>Gives a field values; false when it takes none of them: a check box or radio button that is no on state (nor Off), a combo box
        /// or list box item it does not have (an empty value chooses none), or more than one item for a list box that chooses one.</summary>
        private static bool SetValues(PdfLoadedField field, List<string> values)
        {
            string value = values.FirstOrDefault() ?? string.Empty;
            int state = value == "Off" ? -1 : field.Widgets.ToList().FindIndex(widget => widget.Value == value);
            switch (field)
            {
                case PdfLoadedTextBoxField text:
                    text.Text = value;
                    return true;
                case PdfLoadedCheckBoxField box when value == "Off" || state >= 0:
                    box.SelectedIndex = state;
                    return true;
                case PdfLoadedRadioButtonListField radio when value == "Off" || state >= 0:
                    radio.SelectedIndex = state;
                    return true;
                case PdfLoadedComboBoxField combo when value.Length == 0 || combo.Items.Contains(value):
                    combo.SelectedValue = value;
                    return true;
                case PdfLoadedListBoxField list:
                    int[] indexes = values.Where(item => item.Length > 0).Select(item => Array.IndexOf(list.Items, item)).ToArray();
                    if (indexes.Any(index => index < 0) || (indexes.Length > 1 && !list.MultiSelect))
                    {
                        return false;
                    }

                    list.SelectedIndexes = indexes;
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>Reads the field names and values of form data.</summary>
        private static List<(string Name, List<string> Values)> Read(Stream stream, DataFormat format)
        {
            switch (format)
            {
                case DataFormat.Xfdf:
                    XElement fields = XDocument.Load(stream).Root?.Element(Xfdf + "fields") ?? new XElement(Xfdf + "fields");
                    return fields.Descendants(Xfdf + "field").Where(field => field.Element(Xfdf + "field") == null)
                        .Select(field => (string.Join(".", field.AncestorsAndSelf(Xfdf + "field").Reverse().Select(item => (string?)item.Attribute("name"))), field.Elements(Xfdf + "value").Select(value => value.Value).ToList())).ToList();
                case DataFormat.Xml:
                    return XDocument.Load(stream).Root?.Elements().GroupBy(element => XmlConvert.DecodeName(element.Name.LocalName)).Select(group => (group.Key, group.Select(element => element.Value).ToList())).ToList() ?? new List<(string, List<string>)>();
                case DataFormat.Json:
                    using (JsonDocument document = JsonDocument.Parse(stream))
                    {
                        return document.RootElement.EnumerateObject().Select(member => (member.Name, member.Value.ValueKind == JsonValueKind.Array
                            ? member.Value.EnumerateArray().Select(item => item.GetString() ?? string.Empty).ToList()
                            : new List<string> { member.Value.GetString() ?? string.Empty })).ToList();
                    }

                default:
                    using (MemoryStream copy = new MemoryStream())
                    {
                        stream.CopyTo(copy);
                        CoreTokenScanner scanner = new CoreTokenScanner(new MemoryInputBytes(copy.ToArray()), true, new StackDepthGuard(256));
                        List<(string, List<string>)> result = new List<(string, List<string>)>();
                        while (scanner.MoveNext())
                        {
                            if (scanner.CurrentToken is DictionaryToken root && root.TryGet(NameToken.Create("FDF"), out DictionaryToken body) && body.TryGet(NameToken.Create("Fields"), out ArrayToken items))
                            {
                                ReadFdfFields(items, string.Empty, result);
                            }
                        }

                        return result;
                    }
            }
        }

        /// <summary>Reads the fields of an FDF /Fields (or /Kids) array, their names joined to their parents'.</summary>
        private static void ReadFdfFields(ArrayToken items, string parentName, List<(string, List<string>)> result)
        {
            foreach (DictionaryToken field in items.Data.OfType<DictionaryToken>())
            {
                string partialName = field.TryGet(NameToken.T, out IDataToken<string> title) ? title.Data : string.Empty;
                string name = parentName.Length == 0 ? partialName : parentName + "." + partialName;
                if (field.TryGet(NameToken.Kids, out ArrayToken kids))
                {
                    ReadFdfFields(kids, name, result);
                }
                else if (field.Data.TryGetValue("V", out IToken? value))
                {
                    result.Add((name, value is ArrayToken array ? array.Data.OfType<IDataToken<string>>().Select(item => item.Data).ToList() : new List<string> { (value as IDataToken<string>)?.Data ?? string.Empty }));
                }
            }
        }

        #endregion
    }
}
