/*
 * Data contract for one phone entry of a user. The fields map to the JSON keys given in their
 * DataMember Name, and "primary" is nullable so that an absent key stays null.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using Utils.Plain;
using FenleRo.Utils;

namespace PWSyncEntity
{
    [DataContract]
    public class Phone
    {

        string _customType;
        [DataMember(Name = "customType")]
        public string customType
        {
            get { return _customType; }
            set { _customType = value; }
        }

        bool? _primary = null;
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

        string _value;
        [DataMember(Name = "value")]
        public string value
        {
            get { return _value; }
            // Inside this setter, value is the implicit setter parameter and not the property, so
            // the incoming value is stored.
            set { _value = value; }
        }
    }
}
