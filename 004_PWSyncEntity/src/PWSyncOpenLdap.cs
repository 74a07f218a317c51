/*
 * Holds the settings of one OpenLDAP password-sync target in a Hashtable and exposes them as typed
 * properties. Simple values sit under their own keys. The mail-notification flags share one
 * colon-separated string, and the server connection details share one semicolon-separated string.
 * GetConfigValue reads single items from the semicolon string. Each setter for a packed value
 * rebuilds the whole string from the current getters, so a change to one field keeps the others.
 * Passwords and the key are stored in encrypted form and turned back into plain text through
 * EncryptHandle or StringUtil.
 */
using System;
using System.Collections;
using FenleRo.Utils;

namespace PWSyncEntity
{
    public partial class PWSyncOpenLdap
    {
        /// <summary>
        /// 암호화 종류
        /// </summary>
        public enum EncryptionType
        {
            /// <summary>
            /// PWEncryptionType reads these names back from text with Enum.Parse, so renaming a
            /// member makes saved settings that use the old name fail to parse.
            /// </summary>
            MD5,
            SHA1,
            SSHA
        }

        /// <summary>
        /// The constructor seeds this table with every key the properties read. Most getters call
        /// ToString on the entry, so a missing key gives a NullReferenceException.
        /// </summary>
        private Hashtable _Values;
        /// <summary>
        /// Holds the last encrypted server password read or written. ServerPW's setter uses it to
        /// build the configuration string.
        /// </summary>
        private string _ServerPW = string.Empty;

        //Properties

        /// <summary>
        /// 설정 값 목록
        /// </summary>
        internal Hashtable Values
        {
            // A table assigned here must hold all keys seeded by the constructor, with non-null
            // values. It also needs a notify string with at least nine fields, or the getters will
            // fail.
            get { return _Values; }
            set { _Values = value; }
        }

        /// <summary>
        /// Name
        /// </summary>
        public string Name
        {
            // Plain string entries like this one are returned and stored as they are, with no
            // check on the value.
            get { return _Values[_Name].ToString(); }
            set { _Values[_Name] = value; }
        }

        /// <summary>
        /// 표시 이름(Display Name)
        /// </summary>
        public string DisplayName
        {
            get { return _Values[_DisplayName].ToString(); }
            set { _Values[_DisplayName] = value; }
        }

        /// <summary>
        /// 표시 그룹(Target OU)
        /// </summary>
        public string TargetOU
        {
            get { return _Values[_TargetOU].ToString(); }
            set { _Values[_TargetOU] = value; }
        }

        /// <summary>
        /// 메모
        /// </summary>
        public string Notes
        {
            get { return _Values[_Notes].ToString(); }
            set { _Values[_Notes] = value; }
        }
        /// <summary>
        /// 대상 키 속성 정보
        /// </summary>
        public string TargetKeyAttribute
        {
            get { return _Values[_TargetKeyAttribute].ToString(); }
            set { _Values[_TargetKeyAttribute] = value; }
        }

        /// <summary>
        /// 하위 트리 검색 여부
        /// </summary>
        public bool SubTree
        {
            // The flag is stored as _True or _False and read back by comparing with _True, so the
            // empty initial value reads as false.
            get { return _Values[_SubTree].ToString() == _True; }
            set { _Values[_SubTree] = value ? _True : _False; }
        }

        /// <summary>
        /// SMTP 서버 주소
        /// </summary>
        public string SMTPServer
        {
            get { return _Values[_SMTPServer].ToString(); }
            set { _Values[_SMTPServer] = value; }
        }

        /// <summary>
        /// SMTP Port
        /// </summary>
        public int SMTPPort
        {
            // An empty port falls back to parsing _False. The setter stores the int itself, which
            // ToString turns back into digits on the next read.
            get { return int.Parse(string.IsNullOrEmpty(_Values[_SMTPPort].ToString()) ? _False : _Values[_SMTPPort].ToString()); }
            set { _Values[_SMTPPort] = value; }
        }

        /// <summary>
        /// 메일 전송자
        /// </summary>
        public string MailFrom
        {
            get { return _Values[_MailFrom].ToString(); }
            set { _Values[_MailFrom] = value; }
        }

        /// <summary>
        /// 메일 수신인
        /// </summary>
        public string Recipient
        {
            get { return _Values[_Recipient].ToString(); }
            set { _Values[_Recipient] = value; }
        }

        /// <summary>
        /// SSL
        /// </summary>
        public bool SSL
        {
            // The notify string has nine fields separated by ':'. In order they are SSL,
            // Anonymous, Success, Error, CustomBody, Initiator, Partially, Root and SubPosition,
            // and each getter compares its own field with _True.
            get { return _Values[_NotifyConfiguration].ToString().Split(':')[0] == _True; }
            // Every notify setter rebuilds all nine fields. It reads the other eight through their
            // getters and puts only the changed flag into its own slot, so the field order here
            // must match the indexes the getters use.
            set { _Values[_NotifyConfiguration] = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}", new object[] { (value ? _True : _False), Anonymous, Success, Error, CustomBody, Initiator, Partially, Root, SubPosition }); }
        }

        /// <summary>
        /// 메일에 인증없이 전송
        /// </summary>
        public bool Anonymous
        {
            get { return _Values[_NotifyConfiguration].ToString().Split(':')[1] == _True; }
            set { _Values[_NotifyConfiguration] = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}", new object[] { SSL, (value ? _True : _False), Success, Error, CustomBody, Initiator, Partially, Root, SubPosition }); }
        }

        /// <summary>
        /// 메일 성공 상태 전송
        /// </summary>
        public bool Success
        {
            get { return _Values[_NotifyConfiguration].ToString().Split(':')[2] == _True; }
            set { _Values[_NotifyConfiguration] = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}", new object[] { SSL, Anonymous, (value ? _True : _False), Error, CustomBody, Initiator, Partially, Root, SubPosition }); }
        }

        /// <summary>
        /// 에러 발생 시 전송
        /// </summary>
        public bool Error
        {
            get
            {
                char[] seps = { ':' };
                string[] tmp = _Values[_NotifyConfiguration].ToString().Split(seps);
                
                // Field 3 of the notify string. A string with fewer than four fields throws
                // IndexOutOfRangeException here.
                return tmp[3] == _True; 
            }
            set 
            {
                _Values[_NotifyConfiguration] = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}", new object[] { SSL, Anonymous, Success, (value ? _True : _False), CustomBody, Initiator, Partially, Root, SubPosition});
            }
        }

        /// <summary>
        /// 메일 본문 내 custom body 이메일 본문(게시판 내용) 사용
        /// </summary>
        public bool CustomBody
        {
            get { return _Values[_NotifyConfiguration].ToString().Split(':')[4] == _True; }
            set { _Values[_NotifyConfiguration] = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}", new object[] { SSL, Anonymous, Success, Error, (value ? _True : _False), Initiator, Partially, Root, SubPosition }); }
        }

        /// <summary>
        /// 일부반영
        /// </summary>
        private bool Partially
        {
            // Field 6. Partially is private but still takes part in every rebuild of the notify
            // string.
            get { return _Values[_NotifyConfiguration].ToString().Split(':')[6] == _True; }
            set { _Values[_NotifyConfiguration] = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}", new object[] { SSL, Anonymous, Success, Error, CustomBody, Initiator, (value ? _True : _False), Root, SubPosition }); }
        }

        /// <summary>
        /// SMTP 인증 ID
        /// </summary>
        public string SMTPID
        {
            get { return _Values[_SMTPID].ToString(); }
            set { _Values[_SMTPID] = value; }
        }

        /// <summary>
        /// SMTP 인증 PW
        /// </summary>
        public string SMTPPW
        {
            // The value is kept in the form StringUtil.Crypt produces, and Decrypt reverses it on
            // each read.
            get { return StringUtil.Decrypt(_Values[_SMTPPW].ToString()); }
            set { _Values[_SMTPPW] = StringUtil.Crypt(value); }
        }

        /// <summary>
        /// 메일 제목
        /// </summary>
        public string Subject
        {
            get { return _Values[_Subject].ToString(); }
            set { _Values[_Subject] = value; }
        }

        /// <summary>
        /// 시행자 속성
        /// </summary>
        public string InitiatorAttribute
        {
            get { return _Values[_InitiatorAttribute].ToString(); }
            set { _Values[_InitiatorAttribute] = value; }
        }

        /// <summary>
        /// 메일 본문
        /// </summary>
        public string MailBody
        {
            get { return _Values[_MailBody].ToString(); }
            set { _Values[_MailBody] = value; }
        }

        /// <summary>
        /// 초기화 암호 변경
        /// </summary>
        public bool Initiator
        {
            // Field 5 of the notify string, which sits between CustomBody and Partially in the
            // rebuild order.
            get { return _Values[_NotifyConfiguration].ToString().Split(':')[5] == _True; }
            set { _Values[_NotifyConfiguration] = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}", new object[] { SSL, Anonymous, Success, Error, CustomBody, (value ? _True : _False), Partially, Root, SubPosition}); }
        }

        /// <summary>
        /// 어카운트 구조 사용
        /// </summary>
        private bool Root
        {
            // Field 7, kept private like Partially and SubPosition.
            get { return _Values[_NotifyConfiguration].ToString().Split(':')[7] == _True; }
            set { _Values[_NotifyConfiguration] = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}", new object[] { SSL, Anonymous, Success, Error, CustomBody, Initiator, Partially, (value ? _True : _False), SubPosition }); }
        }

        /// <summary>
        /// 고유 값 위치
        /// </summary>
        private bool SubPosition
        {
            // Field 8, the last field. The rebuild format uses nine placeholders to match it.
            get { return _Values[_NotifyConfiguration].ToString().Split(':')[8] == _True; }
            set { _Values[_NotifyConfiguration] = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}:{8}", new object[] { SSL, Anonymous, Success, Error, CustomBody, Initiator, Partially, Root, (value ? _True : _False) }); }
        }

        /// <summary>
        /// 대상 서버 포트
        /// </summary>
        private int ServerPort
        {
            get
            {
                // The port item is looked up twice. An empty or missing item falls back to parsing
                // _False, and non-numeric text throws FormatException.
                return int.Parse(string.IsNullOrEmpty(GetConfigValue(_Values[_ServerConfiguration].ToString().Split(';'), _ServerPortKey)) ? _False : GetConfigValue(_Values[_ServerConfiguration].ToString().Split(';'), _ServerPortKey));
            }
            set
            {
                // Every server setter passes the stored encrypted password straight from the
                // configuration string rather than through ServerPW. Using ServerPW would write
                // back the decrypted text.
                _Values[_ServerConfiguration] = string.Format(_ServerConfigurationFormat, 
                    new object[] { ServerPath, value, ServerID, Filter, SchemaClassName, GetConfigValue(_Values[_ServerConfiguration].ToString().Split(';'), _ServerPWKey), PWEncryptionType, SSHAsaltSize });
            }
        }

        /// <summary>
        /// 대상 서버 경로
        /// </summary>
        public string ServerPath
        {
            // This is empty while the server string is still empty, as it is after construction.
            get { return GetConfigValue(_Values[_ServerConfiguration].ToString().Split(';'), _ServerPathKey); }
            set { _Values[_ServerConfiguration] = string.Format(_ServerConfigurationFormat, new object[] { value, ServerPort, ServerID, Filter, SchemaClassName, GetConfigValue(_Values[_ServerConfiguration].ToString().Split(';'), _ServerPWKey), PWEncryptionType, SSHAsaltSize }); }
        }

        /// <summary>
        /// 대상 서버 ID
        /// </summary>
        public string ServerID
        {
            get { return GetConfigValue(_Values[_ServerConfiguration].ToString().Split(';'), _ServerIDKey); }
            set { _Values[_ServerConfiguration] = string.Format(_ServerConfigurationFormat, new object[] { ServerPath, ServerPort, value, Filter, SchemaClassName, GetConfigValue(_Values[_ServerConfiguration].ToString().Split(';'), _ServerPWKey), PWEncryptionType, SSHAsaltSize }); }
        }

        
        /// <summary>
        /// 필터
        /// </summary>
        public string Filter
        {
            get { return GetConfigValue(_Values[_ServerConfiguration].ToString().Split(';'), _FilterKey); }
            set { _Values[_ServerConfiguration] = string.Format(_ServerConfigurationFormat, new object[] { ServerPath, ServerPort, ServerID, value, SchemaClassName, GetConfigValue(_Values[_ServerConfiguration].ToString().Split(';'), _ServerPWKey), PWEncryptionType, SSHAsaltSize }); }
        }

        /// <summary>
        /// 스키마 구조
        /// </summary>
        public string SchemaClassName
        {
            get { return GetConfigValue(_Values[_ServerConfiguration].ToString().Split(';'), _SchemaClassNameKey); }
            set { _Values[_ServerConfiguration] = string.Format(_ServerConfigurationFormat, new object[] { ServerPath, ServerPort, ServerID, Filter, value, GetConfigValue(_Values[_ServerConfiguration].ToString().Split(';'), _ServerPWKey), PWEncryptionType, SSHAsaltSize }); }
        }

        /// <summary>
        /// 대상 서버 PW
        /// </summary>
        public string ServerPW
        {
            get
            {
                // A new EncryptHandle is created on each access, and the same construction is used
                // in the setter and in Key.
                EncryptHandle handle = new EncryptHandle("ICON");
                // The stored encrypted form, which the other server setters write back as it is.
                _ServerPW = GetConfigValue(_Values[_ServerConfiguration].ToString().Split(';'), _ServerPWKey);

                string temp = _ServerPW;

                if (!string.IsNullOrEmpty(temp))
                {
                    try
                    {
                        // If decryption throws, the text is returned as stored. This way a value
                        // saved as plain text is still readable, while an encrypted value comes
                        // back decrypted.
                        temp = handle.Decrypt(temp, "<ENCRYPTION_KEY>");
                    }
                    catch { } //평문이면 예외발생
                }

                return temp;
            }
            set
            {
                EncryptHandle handle = new EncryptHandle("ICON");
                // The value is encrypted before it is packed, so the server string always holds
                // the encrypted form when the password is set through this property.
                _ServerPW = handle.Encrypt(value, "<ENCRYPTION_KEY>");
                _Values[_ServerConfiguration] = string.Format(_ServerConfigurationFormat, 
                    new object[] { ServerPath, ServerPort, ServerID, Filter, SchemaClassName, _ServerPW, PWEncryptionType, SSHAsaltSize });
            }
        }

        /// <summary>
        /// 암호화 방식
        /// </summary>
        public EncryptionType PWEncryptionType
        {
            get 
            {
                // The encryption item holds a type name, optionally followed by ':' and a salt
                // size. For example "SSHA:8" reads as SSHA here and 8 in SSHAsaltSize, and an
                // empty item gives MD5.
                string type = GetConfigValue(_Values[_ServerConfiguration].ToString().Split(';'), _PWEncryptionTypeKey);
                if (!string.IsNullOrEmpty(type))
                    return (EncryptionType)Enum.Parse(typeof(EncryptionType), type.Split(':')[0]);
                else
                    return EncryptionType.MD5; 
            }
            set 
            { 
                _Values[_ServerConfiguration] = string.Format(_ServerConfigurationFormat,
                    new object[] { ServerPath, ServerPort, ServerID, Filter, SchemaClassName, GetConfigValue(_Values[_ServerConfiguration].ToString().Split(';'), _ServerPWKey), value, SSHAsaltSize });
            }
        }

        /// <summary>
        /// SSHA 방식 일때 Salt 크기
        /// </summary>
        public int SSHAsaltSize
        {
            get
            {
                int size = 10;
                string temp = GetConfigValue(_Values[_ServerConfiguration].ToString().Split(';'), _PWEncryptionTypeKey);

                // The salt size comes from the second part of the encryption item and defaults to
                // 10. "SSHA:8" gives 8, while "MD5" or an empty item gives 10.
                if (!string.IsNullOrEmpty(temp) && temp.Split(':').Length > 1)
                {
                    size = int.Parse(temp.Split(':')[1]);
                }

                return size; 
            }
            set 
            { 
                // The salt size is passed as text while PWEncryptionType passes the enum value.
                // Both go into the format's last two slots.
                _Values[_ServerConfiguration] = string.Format(_ServerConfigurationFormat,
                    new object[] { ServerPath, ServerPort, ServerID, Filter, SchemaClassName, GetConfigValue(_Values[_ServerConfiguration].ToString().Split(';'), _ServerPWKey), PWEncryptionType, value.ToString() });
            }
        }

        /// <summary>
        /// 키 값
        /// </summary>
        public string Key
        {
            get 
            {
                try
                {
                    EncryptHandle handle = new EncryptHandle("ICON");
                    // The table holds the decrypted key, and the getter hands out a newly
                    // encrypted copy. Any failure during encryption returns an empty string.
                    return handle.Encrypt(_Values[_Key].ToString(), "<KEY_ENCRYPTION_KEY>");
                }
                catch { return string.Empty; }
            }
            set 
            { 
                // The incoming value is stored first and then replaced by its decrypted form if
                // decryption succeeds. Setting the text returned by the getter stores the plain
                // key again, while text that cannot be decrypted is kept as it is.
                _Values[_Key] = value; 
                try
                {
                    EncryptHandle handle = new EncryptHandle("ICON");
                    _Values[_Key] = handle.Decrypt(value, "<KEY_ENCRYPTION_KEY>");
                }
                catch
                {
                    _Values[_Key] = value; 
                }
            }
        }

        //Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public PWSyncOpenLdap()
        {
            // Every key starts as an empty string so that ToString in the getters never meets
            // null. Hashtable.Add throws if two of these key constants are equal.
            _Values = new Hashtable();
            _Values.Add(_Name, string.Empty);
            _Values.Add(_Key, string.Empty);
            _Values.Add(_DisplayName, string.Empty);
            _Values.Add(_Notes, string.Empty);
            _Values.Add(_TargetOU, string.Empty);
            _Values.Add(_TargetKeyAttribute, string.Empty);
            _Values.Add(_SubTree, string.Empty);
            // The Extra entries have no property in this code, but they are seeded so the table
            // carries them.
            _Values.Add(_Extra1, string.Empty);
            _Values.Add(_Extra2, string.Empty);
            _Values.Add(_Extra3, string.Empty);
            _Values.Add(_ServerConfiguration, string.Empty);
            _Values.Add(_SMTPServer, string.Empty);
            _Values.Add(_SMTPPort, string.Empty);
            _Values.Add(_MailFrom, string.Empty);
            _Values.Add(_Recipient, string.Empty);
            // The notify string starts from its default rather than empty, because its getters
            // index into nine fields and an empty string would throw.
            _Values.Add(_NotifyConfiguration, _DefaultNotifyConfiguration);
            _Values.Add(_SMTPID, string.Empty);
            _Values.Add(_SMTPPW, string.Empty);
            _Values.Add(_Subject, string.Empty);
            _Values.Add(_InitiatorAttribute, string.Empty);
            _Values.Add(_MailBody, string.Empty);
        }
        //Method

        /// <summary>
        /// 설정 항목 목록에서 키에 해당하는 값 조회
        /// </summary>
        private string GetConfigValue(string[] items, string key)
        {
            string result = string.Empty;
            try
            {
                foreach (string item in items)
                {
                    // The first item containing the formatted pattern anywhere wins, and the loop
                    // stops there. If nothing matches, or an exception is caught, the result is an
                    // empty string.
                    if (item.IndexOf(string.Format(_KeyPattern, key)) > -1)
                    {
                        // Removing the formatted prefix leaves only the item's value. Every
                        // occurrence of the prefix text in the item is removed.
                        result = item.Replace(string.Format(_KeyPrefix, key), string.Empty);
                        break;
                    }
                }
            }
            catch { }
            return result;
        }
    }
}
