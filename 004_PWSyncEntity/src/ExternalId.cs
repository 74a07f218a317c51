using System;
using System.Runtime.Serialization;

namespace PWSyncEntity
{
    /// <summary>
    /// One external ID entry of a directory user, mapped to the service's JSON keys.
    /// </summary>
    [DataContract]
    public class ExternalId
    {

        string _customType;
        [DataMember(Name = "customType")]
        public string customType
        {
            get { return _customType; }
            set { _customType = value; }
        }

        string _type;
        [DataMember(Name = "type")]
        public string type
        {
            get { return _type; }
            set { _type = value; }
        }

        string _value;
        [DataMember(Name = "value")]
        public string value
        {
            get { return _value; }
            set { _value = value; }
        }
    }
}
