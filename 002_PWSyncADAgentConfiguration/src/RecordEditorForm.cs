/// <summary>
/// MainForm2's route editors: the selected entry's record. The mode says whether new attributes
/// may be added.
/// </summary>
public sealed class RecordEditorForm : ObjectEditorForm
{
    public void SetMode(bool value)
    {
        grdAttributes.AllowUserToAddRows = value;
    }

    public void LoadRecord(string path)
    {
        LoadObject(path);
    }
}
