/*
 * Data contract for a user's name parts. Each property maps to the JSON key given in its
 * DataMember Name, and keys missing from the JSON leave the property null.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using Utils.Plain;
using FenleRo.Utils;

namespace PWSyncEntity
{
    [DataContract]
    public class Name
    {
        string _givenName;
        [DataMember(Name = "givenName")]
        public string givenName
        {
            get { return _givenName; }
            set { _givenName = value; }
        }

        string _familyName;
        [DataMember(Name = "familyName")]
        public string familyName
        {
            get { return _familyName; }
            set { _familyName = value; }
        }

        string _fullName;
        [DataMember(Name = "fullName")]
        public string fullName
        {
            get { return _fullName; }
            set { _fullName = value; }
        }
    }
}
