// Stands in for Torsavex.Export's WordFile: a Word report is filled from a template through
// DocumentFormat.OpenXml and turned into PDF by LibreOffice headless (Debian's
// libreoffice-writer-nogui, `soffice` on the PATH).
using System.Diagnostics;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace Torsavex.Export;

public class WordFile
{
    /// <summary>The text in the template that the title replaces; the table follows its paragraph.</summary>
    public const string TitlePlaceholder = "{{Title}}";

    /// <summary>
    /// Fills a copy of the template with the title and a two-column table of the rows, the first
    /// row being the header. Backslashes in the path are read as folder separators.
    /// </summary>
    public byte[] Generate(string templatePath, string title, List<Tuple<string, string>> rows)
    {
        using var stream = new MemoryStream();
        using (var template = File.OpenRead(templatePath.Replace('\\', Path.DirectorySeparatorChar)))
            template.CopyTo(stream);

        using (var document = WordprocessingDocument.Open(stream, true))
        {
            var text = document.MainDocumentPart.Document.Body.Descendants<Text>().First(t => t.Text.Contains(TitlePlaceholder));
            text.Text = text.Text.Replace(TitlePlaceholder, title);

            var table = new Table(new TableProperties(
                new TableStyle { Val = "TableGrid" },
                new TableWidth { Width = "5000", Type = TableWidthUnitValues.Pct }));
            for (int i = 0; i < rows.Count; i++)
                table.Append(new TableRow(Cell(rows[i].Item1, i == 0), Cell(rows[i].Item2, i == 0)));
            text.Ancestors<Paragraph>().First().InsertAfterSelf(table);
        }
        return stream.ToArray();
    }

    private static TableCell Cell(string value, bool header)
        => new(new Paragraph(new Run(header ? new RunProperties(new Bold()) : new RunProperties(), new Text(value ?? string.Empty))));

    /// <summary>Converts a Word document to PDF with LibreOffice headless.</summary>
    public static byte[] ExportToPDF(byte[] document)
    {
        var folder = Directory.CreateTempSubdirectory("wordfile-");
        try
        {
            var source = Path.Combine(folder.FullName, "document.docx");
            File.WriteAllBytes(source, document);

            // Its own LibreOffice profile, so that conversions may run side by side.
            using var process = Process.Start(new ProcessStartInfo("soffice",
                new[] { $"-env:UserInstallation=file://{folder.FullName}/profile", "--headless", "--convert-to", "pdf", "--outdir", folder.FullName, source })
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            var output = process.StandardOutput.ReadToEndAsync();
            var error = process.StandardError.ReadToEnd();
            process.WaitForExit();

            var pdf = Path.ChangeExtension(source, ".pdf");
            if (!File.Exists(pdf))
                throw new InvalidOperationException($"LibreOffice did not convert the document: {output.Result} {error}");
            return File.ReadAllBytes(pdf);
        }
        finally
        {
            folder.Delete(true);
        }
    }
}
