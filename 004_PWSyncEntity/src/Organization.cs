/*
 * Data contract for one organization entry of a user, with eleven serialized members. Each member
 * maps to the JSON key given in its DataMember Name, and a key missing from the JSON leaves the
 * member null.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using Utils.Plain;
using FenleRo.Utils;

namespace PWSyncEntity
{
    /// <summary>
    /// Under [DataContract], only members marked [DataMember] are read or written. A property added
    /// without the attribute is silently skipped.
    /// </summary>
    [DataContract]
    public class Organization
    {
        string _costCenter;
        [DataMember(Name = "costCenter")]
        public string costCenter
        {
            get { return _costCenter; }
            set { _costCenter = value; }
        }

        string _customType;
        [DataMember(Name = "customType")]
        public string customType
        {
            get { return _customType; }
            set { _customType = value; }
        }

        string _department;
        [DataMember(Name = "department")]
        public string department
        {
            get { return _department; }
            set { _department = value; }
        }

        string _description;
        [DataMember(Name = "description")]
        public string description
        {
            get { return _description; }
            set { _description = value; }
        }

        string _domain;
        [DataMember(Name = "domain")]
        public string domain
        {
            get { return _domain; }
            set { _domain = value; }
        }

        string _location;
        [DataMember(Name = "location")]
        public string location
        {
            get { return _location; }
            set { _location = value; }
        }

        string _name;
        [DataMember(Name = "name")]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Nullable, so a missing "primary" key stays null instead of becoming false, and null is
        /// written back rather than a false the server never sent.
        /// </summary>
        bool? _primary = null;
        [DataMember(Name = "primary")]
        public Nullable<bool> primary
        {
            get { return _primary; }
            set { _primary = value; }
        }

        string _symbol;
        [DataMember(Name = "symbol")]
        public string symbol
        {
            get { return _symbol; }
            set { _symbol = value; }
        }

        string _title;
        [DataMember(Name = "title")]
        public string title
        {
            get { return _title; }
            set { _title = value; }
        }

        /// <summary>
        /// Plain string with no check, so any text the JSON holds is accepted as is.
        /// </summary>
        string _type;
        [DataMember(Name = "type")]
        public string type
        {
            get { return _type; }
            set { _type = value; }
        }

        /*
    "costCenter": string,
    "customType": string,
    "department": string,
    "description": string,
    "domain": string,
    "location": string,
    "name": string,
    "primary": boolean,
    "symbol": string,
    "title": string,
    "type": string
        */
    }
}
