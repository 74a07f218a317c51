/// <summary>
/// MainForm2's attribute editor: the attributes of the selected entry.
/// </summary>
public sealed class AttributeEditorForm : ObjectEditorForm
{
}
