/*
 * Holds one postal address as plain string and nullable flag values so that a DataContract
 * serializer can read and write it under the keys named in each DataMember attribute. Each
 * property only wraps its private field, with no checks or conversion, so whatever the serializer
 * or a caller stores is returned unchanged. Only the properties carry DataMember, so the backing
 * fields are never serialized on their own.
 */
using System;
using System.Runtime.Serialization;

namespace PWSyncEntity
{
    /// <summary>
    /// One address entry of a directory user, mapped to the service's JSON keys.
    /// </summary>
    [DataContract]
    public class Address
    {

        string _country;
        /// <summary>
        /// No Order is given on any member, so the DataContract serializer emits them
        /// alphabetically by name, which is also the order they are declared in here.
        /// </summary>
        [DataMember(Name = "country")]
        public string country
        {
            get { return _country; }
            set { _country = value; }
        }

        string _countryCode;
        [DataMember(Name = "countryCode")]
        public string countryCode
        {
            get { return _countryCode; }
            set { _countryCode = value; }
        }

        string _customType;
        [DataMember(Name = "customType")]
        public string customType
        {
            get { return _customType; }
            set { _customType = value; }
        }

        string _extendedAddress;
        [DataMember(Name = "extendedAddress")]
        public string extendedAddress
        {
            get { return _extendedAddress; }
            set { _extendedAddress = value; }
        }

        string _formatted;
        [DataMember(Name = "formatted")]
        public string formatted
        {
            get { return _formatted; }
            set { _formatted = value; }
        }

        string _locality;
        [DataMember(Name = "locality")]
        public string locality
        {
            get { return _locality; }
            set { _locality = value; }
        }

        string _poBox;
        [DataMember(Name = "poBox")]
        public string poBox
        {
            get { return _poBox; }
            set { _poBox = value; }
        }

        string _postalCode;
        [DataMember(Name = "postalCode")]
        public string postalCode
        {
            get { return _postalCode; }
            set { _postalCode = value; }
        }

        /// <summary>
        /// Nullable so that an entry whose primary key is absent stays null after deserialization
        /// and can be told apart from an explicit false.
        /// </summary>
        bool? _primary;
        [DataMember(Name = "primary")]
        public Nullable<bool> primary
        {
            get { return _primary; }
            set { _primary = value; }
        }

        string _region;
        [DataMember(Name = "region")]
        public string region
        {
            get { return _region; }
            set { _region = value; }
        }

        /// <summary>
        /// Nullable for the same reason as primary: a missing key leaves null, not false.
        /// </summary>
        bool? _sourceIsStructured;
        [DataMember(Name = "sourceIsStructured")]
        public Nullable<bool> sourceIsStructured
        {
            get { return _sourceIsStructured; }
            set { _sourceIsStructured = value; }
        }

        string _streetAddress;
        [DataMember(Name = "streetAddress")]
        public string streetAddress
        {
            get { return _streetAddress; }
            set { _streetAddress = value; }
        }

        /// <summary>
        /// A string, not an enum, so any kind value received, including one not known to this code,
        /// is kept and written back unchanged.
        /// </summary>
        string _type;
        [DataMember(Name = "type")]
        public string type
        {
            get { return _type; }
            set { _type = value; }
        }
    }
}
