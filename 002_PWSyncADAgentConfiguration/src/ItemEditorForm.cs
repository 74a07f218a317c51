/// <summary>
/// MainForm2's item editor: the selected entry's attributes.
/// </summary>
public sealed class ItemEditorForm : ObjectEditorForm
{
    public void LoadItem(string name)
    {
        LoadObject(name);
    }
}
