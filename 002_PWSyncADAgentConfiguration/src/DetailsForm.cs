/// <summary>
/// MainForm2's "details": the selected entry's attributes, read only.
/// </summary>
public sealed class DetailsForm : ObjectEditorForm
{
    public DetailsForm()
    {
        grdAttributes.ReadOnly = true;
        grdAttributes.AllowUserToAddRows = false;
        btnSave.Visible = false;
        Text = "Details";
    }

    public void LoadEntry(string name)
    {
        LoadObject(name);
    }
}
