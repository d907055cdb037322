using System.Text;
using Microsoft.OpenApi.Models;

namespace APIUtils.Docgen;

/// <summary>
/// Fills only what is empty, so summaries and descriptions already set in code always win over the
/// files.
/// </summary>
public class OpenApiDocumentTransformer(string markdownFolder)
{
    /// <summary>
    /// Apply Markdown description to OpenAPI document.
    /// </summary>
    /// <remarks>
    /// Endpoint documentation can be loaded from files placed in Markdown folder.
    /// The first line is the Summary and the remaining lines are description.
    /// File with name "{operationId}.md" contains documentation for the
    /// operation with that id.
    /// </remarks>
    public void ApplyMarkdown(OpenApiDocument document)
    {
        if (!Directory.Exists(markdownFolder))
        {
            return;
        }

        // A missing folder, an operation without an id, and a missing file are each skipped
        // silently.
        foreach (var path in document.Paths)
        {
            foreach (var operation in path.Value.Operations)
            {
                var operationId = operation.Value.OperationId;
                if (string.IsNullOrWhiteSpace(operationId))
                {
                    continue;
                }

                var filename = Path.Combine(markdownFolder, $"{operationId}.md");
                if (!File.Exists(filename))
                {
                    continue;
                }

                var mdFile = File.ReadAllText(filename, Encoding.UTF8);

                if (string.IsNullOrWhiteSpace(operation.Value.Summary))
                    operation.Value.Summary = mdFile.Split("\n")[0];

                if (string.IsNullOrWhiteSpace(operation.Value.Description))
                {
                    var newline = mdFile.IndexOf('\n');
                    // The description starts at the newline itself, so it begins with a line
                    // break. A single-line file yields an empty description.
                    operation.Value.Description = newline >= 0 ? mdFile[newline..] : "";
                }
            }
        }
    }
}
