/*
 * Data contract for one instant-messaging entry of a user. Only the [DataMember] properties are
 * serialized, each under the JSON key given in Name.
 */
using System;
using System.Runtime.Serialization;

namespace PWSyncEntity
{
    [DataContract]
    public class Im
    {

        string _customProtocol;
        [DataMember(Name = "customProtocol")]
        public string customProtocol
        {
            get { return _customProtocol; }
            set { _customProtocol = value; }
        }

        string _customType;
        [DataMember(Name = "customType")]
        public string customType
        {
            get { return _customType; }
            set { _customType = value; }
        }

        string _im;
        [DataMember(Name = "im")]
        public string im
        {
            get { return _im; }
            set { _im = value; }
        }

        /// <summary>
        /// Nullable so that a missing "primary" key stays null and can be told apart from an
        /// explicit false.
        /// </summary>
        bool? _primary = null;
        [DataMember(Name = "primary")]
        public Nullable<bool> primary
        {
            get { return _primary; }
            set { _primary = value; }
        }

        string _protocol;
        [DataMember(Name = "protocol")]
        public string protocol
        {
            get { return _protocol; }
            set { _protocol = value; }
        }

        /// <summary>
        /// Kept as free text, so the serializer checks no set of allowed values here.
        /// </summary>
        string _type;
        [DataMember(Name = "type")]
        public string type
        {
            get { return _type; }
            set { _type = value; }
        }
        /*
    "customProtocol": string,
    "customType": string,
    "im": string,
    "primary": boolean,
    "protocol": string,
    "type": string
        */
    }
}
