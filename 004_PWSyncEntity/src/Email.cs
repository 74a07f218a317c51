/*
 * Holds one email entry, its address, kind labels and primary flag, for DataContract serialization
 * under the keys named in each DataMember attribute; the properties only wrap their fields.
 */
using System;
using System.Runtime.Serialization;

namespace PWSyncEntity
{
    /// <summary>
    /// One email entry of a directory user, mapped to the service's JSON keys.
    /// </summary>
    [DataContract]
    public class Email
    {

        string _address;
        [DataMember(Name = "address")]
        public string address
        {
            get { return _address; }
            set { _address = value; }
        }

        string _customType;
        [DataMember(Name = "customType")]
        public string customType
        {
            get { return _customType; }
            set { _customType = value; }
        }

        /// <summary>
        /// Null when the entry carries no primary key, kept apart from an explicit false.
        /// </summary>
        bool? _primary;
        [DataMember(Name = "primary")]
        public Nullable<bool> primary
        {
            get { return _primary; }
            set { _primary = value; }
        }

        string _type;
        [DataMember(Name = "type")]
        public string type
        {
            get { return _type; }
            set { _type = value; }
        }
    }
}
