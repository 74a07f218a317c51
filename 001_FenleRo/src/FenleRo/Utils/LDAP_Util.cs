using System;

namespace FenleRo.Utils
{
    /// <summary>
    /// Names of Active Directory attributes.
    /// </summary>
    public class LDAP_Util
    {
        public const string AD_Property_ObjectGuid = "objectGUID";
        public const string AD_Property_SIDHistory = "sIDHistory";
        public const string AD_Property_UserPrincipalName = "userPrincipalName";
    }
}
