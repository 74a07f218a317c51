/*
 * Sends one HTTP request built from the endpoint, verb, content type and body properties, and
 * returns the response body as a string. Callers set the properties first and then call a
 * MakeRequest overload. Each call creates a fresh HttpWebRequest from the current fields, so one
 * instance can be reused after its settings change. The overloads differ only in how the
 * Authorization header is formed: Basic credentials built from an ID and password, or a header
 * value supplied whole by the caller.
 */
using System;
using System.Text;

using System.IO;
using System.Net;

namespace FenleRo.Utils
{
    public class RestClient
    {
        private string _endPoint = "";
        private HttpVerb _method = HttpVerb.GET;
        private string _contentType = "TEXT/XML";
        /// <summary>
        /// The body is sent only when it is non-empty and the verb is POST, PUT or DELETE, so a GET
        /// never carries it.
        /// </summary>
        private string _postData = "";
        public string EndPoint
        {
            get { return _endPoint; }
            set { _endPoint = value; }
        }
        public HttpVerb Method
        {
            get { return _method; }
            set { _method = value; }
        }
        public string ContentType
        {
            get { return _contentType; }
            set { _contentType = value; }
        }
        public string PostData
        {
            get { return _postData; }
            set { _postData = value; }
        }
        public string MakeRequest()
        {
            try
            {
                // Empty credentials still produce an Authorization header, which is the Base64
                // encoding of ":".
                return MakeRequest(string.Empty, string.Empty, string.Empty);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public string MakeRequest(string parameters, string ID, string PW)
        {
            try
            {
                // parameters is appended to EndPoint as it stands, so it must include its own
                // separator, such as "?" or "/".
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(_endPoint + parameters);
                request.Method = _method.ToString();
                request.ContentType = _contentType;
                //Set basic authentication
                string encoded = Convert.ToBase64String(Encoding.ASCII.GetBytes(ID + ":" + PW));
                
                // ID and PW are joined as ID:PW and Base64-encoded from ASCII bytes. For example,
                // ID "a" and PW "b" give "a:b" and the header "Basic YTpi". Non-ASCII characters
                // in either become '?' before encoding.
                request.Headers.Add("Authorization", "Basic " + encoded);
                if (!string.IsNullOrEmpty(_postData) && (Method == HttpVerb.POST || Method == HttpVerb.PUT || Method == HttpVerb.DELETE))
                {
                    var bytes = System.Text.Encoding.UTF8.GetBytes(_postData);
                    // ContentLength must be set before the request stream is opened. It is counted
                    // in UTF-8 bytes, which matches the StreamWriter's default UTF-8 output, so
                    // multi-byte characters are counted correctly.
                    request.ContentLength = bytes.Length;
                    using (var writeStream = new StreamWriter(request.GetRequestStream()))
                    {
                        writeStream.Write(_postData);
                    }
                }
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    // Any status other than 200 is rejected here, so a 201 or 204 response still
                    // raises ApplicationException.
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        var message = String.Format("Request failed. Received HTTP {0}", response.StatusCode);
                        throw new ApplicationException(message);
                    }
                    // grab the response
                    using (var responseStream = response.GetResponseStream())
                    {
                        if (responseStream != null)
                            using (var reader = new StreamReader(responseStream))
                            {
                                return reader.ReadToEnd();
                            }
                    }
                    // Reached only when the response supplies no stream.
                    return "";
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public string MakeRequest(string parameters, string header)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(_endPoint + parameters);
                request.Method = _method.ToString();
                request.ContentType = _contentType;

                // The value is passed unchanged, so the caller must supply the full scheme and
                // credentials, for example "Bearer " followed by a token.
                request.Headers.Add("Authorization", header);
                if (!string.IsNullOrEmpty(_postData) && (Method == HttpVerb.POST || Method == HttpVerb.PUT || Method == HttpVerb.DELETE))
                {
                    var bytes = System.Text.Encoding.UTF8.GetBytes(_postData);
                    request.ContentLength = bytes.Length;
                    using (var writeStream = new StreamWriter(request.GetRequestStream()))
                    {
                        writeStream.Write(_postData);
                    }
                }
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    // Unlike the Basic overload, this one also accepts 204 No Content, and
                    // ReadToEnd then returns an empty string.
                    if (response.StatusCode != HttpStatusCode.OK && response.StatusCode != HttpStatusCode.NoContent && response.StatusCode.ToString().ToLower() != "fault")
                    {
                        var message = String.Format("Request failed. Received HTTP {0}", response.StatusCode);
                        throw new ApplicationException(message);
                    }
                    // grab the response
                    using (var responseStream = response.GetResponseStream())
                    {
                        if (responseStream != null)
                            using (var reader = new StreamReader(responseStream))
                            {
                                return reader.ReadToEnd();
                            }
                    }
                    return "";
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
               
           }
    }
}

public enum HttpVerb
{
    GET,
    POST,
    PUT,
    DELETE
}
