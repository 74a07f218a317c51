namespace PW.Business
{
    /// <summary>
    /// Names that ActivationForm and ServiceEntryForm read. No licence value is held here.
    /// </summary>
    public static class Constants
    {
        // ActivationForm stores the licence key text under KEY_PW + KEY_LICENSE_TYPE, value KEY_LICENSE_NAME.
        public const string KEY_PW = "SOFTWARE\\FenleRo\\PWSync\\";
        public const string KEY_LICENSE_TYPE = "Server";
        public const string KEY_LICENSE_NAME = "License";

        // ServiceEntryForm: the attributes read from a template entry (';'-separated), and the
        // filter clause ({0} = owner) that finds the owner's entries, named "<name>-<owner>".
        public const string ASP_APPLICATION_KEYS_REQUIRED = "objectClass;objectCategory;ipServicePort;ipServiceProtocol";
        public const string DOMAIN_GROUP_KEYS_REQUIRED = "ipServiceName=*-{0}";
        public const string ADS_PROPERTY_OBJECTCLASS = "objectClass";
        public const string ADS_PROPERTY_OBJECTCATEGORY = "objectCategory";
        public const string DIALOG_TITLE_SERVICE_PARAMETERS = "Service Parameters";
    }
}
