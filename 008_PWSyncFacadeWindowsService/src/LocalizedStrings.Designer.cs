using System.ComponentModel;
using System.Windows.Forms;
using System.DirectoryServices;



using System.Diagnostics;
using System.Resources;
using System.Reflection;

using FenleRo.Utils;

using System.Security.Principal;

#region "Class LocalizedStrings"

[global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(), global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
internal sealed class LocalizedStrings
{

    private static global::System.Resources.ResourceManager resourceMan;

    private static global::System.Globalization.CultureInfo resourceCulture;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal LocalizedStrings()
    {
    }
    /// <summary>
    ///   Returns the cached ResourceManager instance used by this class.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager GetResourceManager()
    {
        if (object.ReferenceEquals(resourceMan, null))
        {
            global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CommonDialog.ServiceCheck", typeof(LocalizedStrings).Assembly);
            resourceMan = temp;
        }
        return resourceMan;
    }

    /// <summary>
    ///   Returns the culture used for resource lookups by this strongly typed resource class.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Globalization.CultureInfo GetCulture()
    {
        return resourceCulture;
    }

    /// <summary>
    ///   Overrides the current thread's CurrentUICulture property for all
    ///   resource lookups using this strongly typed resource class.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static void SetCulture(global::System.Globalization.CultureInfo culture)
    {
        resourceCulture = culture;
    }
}
#endregion
