using System;
using System.Collections;

namespace PWSyncEntity
{
    public partial class PWSyncOpenLdap
    {
        // Names of the settings in Values, also the attribute names of the directory entry.
        private const string _Name = "name";
        private const string _Key = "msDS-PhotoLocation";
        private const string _DisplayName = "displayName";
        private const string _Notes = "notes";
        private const string _TargetOU = "targetOU";
        private const string _TargetKeyAttribute = "targetKeyAttribute";
        private const string _SubTree = "subtree";
        private const string _Extra1 = "extra1";
        private const string _Extra2 = "extra2";
        private const string _Extra3 = "extra3";
        private const string _ServerConfiguration = "serverConfiguration";
        private const string _SMTPServer = "smtpHost";
        private const string _SMTPPort = "smtpPort";
        private const string _MailFrom = "mailFrom";
        private const string _Recipient = "recipient";
        private const string _NotifyConfiguration = "mailchk";
        private const string _SMTPID = "smtpId";
        private const string _SMTPPW = "smtpPw";
        private const string _Subject = "subject";
        private const string _InitiatorAttribute = "initiatorAttribute";
        private const string _MailBody = "mailBody";

        // Flag texts: a flag is set when its text is _True; the flag setters write the other
        // flags as bool text, so _True is "True". _False also stands for an empty number.
        private const string _True = "True";
        private const string _False = "0";
        // SSL:Anonymous:Success:Error:CustomBody:Initiator:Partially:Root:SubPosition
        private const string _DefaultNotifyConfiguration = "0:0:0:0:0:0:0:0:0";

        // Server record: ';'-separated "key=value" items; the last holds "type:saltSize".
        private const string _KeyPattern = "{0}=";
        private const string _KeyPrefix = "{0}=";
        private const string _ServerPathKey = "ServerPath";
        private const string _ServerPortKey = "ServerPort";
        private const string _ServerIDKey = "ServerID";
        private const string _FilterKey = "Filter";
        private const string _SchemaClassNameKey = "SchemaClassName";
        private const string _ServerPWKey = "ServerPW";
        private const string _PWEncryptionTypeKey = "PWEncryptionType";
        private const string _ServerConfigurationFormat = "ServerPath={0};ServerPort={1};ServerID={2};Filter={3};SchemaClassName={4};ServerPW={5};PWEncryptionType={6}:{7}";

        /// <summary>
        /// The settings table, keyed by attribute name.
        /// </summary>
        internal Hashtable Attributes()
        {
            return _Values;
        }

        /// <summary>
        /// Every attribute name kept in the settings table.
        /// </summary>
        internal string[] GetAttributesAll()
        {
            string[] names = new string[_Values.Count];
            _Values.Keys.CopyTo(names, 0);
            return names;
        }
    }
}
