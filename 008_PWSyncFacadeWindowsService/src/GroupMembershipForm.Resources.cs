using System.Resources;

public sealed partial class GroupMembershipForm
{
    /// <summary>
    /// The MembersControl_* texts, from the "CommonDialog.ServiceCheck" resources.
    /// </summary>
    private ResourceManager resManager = LocalizedStrings.GetResourceManager();
}
