/*
 * Holds one page of the directory user list: kind, etag, the users and the token for the next
 * page. load fills this instance from JSON text. The class has no [DataContract], so the
 * serializer maps public properties by their own names, and the lower-case property names must
 * match the JSON keys.
 */
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using Utils.Plain;
using FenleRo.Utils;

namespace PWSyncEntity {
    public class GoogleUsers {

        string _kind;
        public string kind {
            get { return _kind; }
            set { _kind = value; }
        }

        string _etag;
        public string etag {
            get { return _etag; }
            set { _etag = value; }
        }

        /// <summary>
        /// Null or empty on the last page, which is what ends the paging loop in getGoogleUsers.
        /// </summary>
        string _nextPageToken;
        public string nextPageToken {
            get { return _nextPageToken; }
            set { _nextPageToken = value; }
        }

        List<GoogleUser> _users;
        public List<GoogleUser> users {
            get { return _users; }
            set { _users = value; }
        }
        /// <summary>
        /// Any parse failure is swallowed, leaving this object's properties unchanged.
        /// </summary>
        public void load(string json) {
            Stream s = null;
            try {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(GoogleUsers));
                s = toStream(json);
                GoogleUsers googleUsers = (GoogleUsers)serializer.ReadObject(s);
                this.kind = googleUsers.kind;
                this.etag = googleUsers.etag;
                this.nextPageToken = googleUsers.nextPageToken;
                // The deserialized list is taken by reference and is not copied.
                this.users = googleUsers.users;
                if(s != null) {
                    s.Close();
                    s = null;
                }
            }
            catch {
            }
        }

        /// <summary>
        /// Writes the text with StreamWriter's default UTF-8 encoding, then rewinds to position 0
        /// so the reader starts at the first byte. The writer is not disposed, because disposing it
        /// would close the MemoryStream.
        /// </summary>
        private Stream toStream(string str) {
            MemoryStream ms = new MemoryStream();
            StreamWriter sw = new StreamWriter(ms);
            sw.Write(str);
            sw.Flush();
            ms.Position = 0;
            return ms;
        }
    }
}
