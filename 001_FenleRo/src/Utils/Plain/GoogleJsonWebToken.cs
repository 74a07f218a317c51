/*
 * Gets an OAuth access token for a service account by building a JWT assertion, signing it with
 * the RSA private key from a PKCS#12 file, and posting it to the token endpoint. GetAccessToken
 * does the whole exchange in one call. It sets iat to now and exp one hour later,
 * Base64Url-encodes the header and claims, and signs their ASCII form with RS256. It then sends a
 * form-encoded POST and reads the JSON reply into TokenResponse. ApiBase reads the environment on
 * every access, so a changed variable takes effect on the next token request.
 */
using System;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Utils.Plain
{
    /// <summary>
    /// Google service-account access token: a JWT signed RS256 with the key in the .p12 file,
    /// exchanged at the OAuth token endpoint. The base URL comes from env var PWSYNC_GOOGLE_API,
    /// default https://www.googleapis.com.
    /// </summary>
    public class GoogleJsonWebToken
    {
        public static string ApiBase
        {
            get
            {
                string sBase = Environment.GetEnvironmentVariable("PWSYNC_GOOGLE_API");
                // TrimEnd('/') lets the variable end with a slash, so a base with and without a
                // trailing '/' give the same token endpoint.
                return (string.IsNullOrEmpty(sBase) ? "https://www.googleapis.com" : sBase).TrimEnd('/');
            }
        }

        /// <summary>
        /// Returns "Bearer &lt;token&gt;", sent whole as the Authorization header.
        /// </summary>
        public static string GetAccessToken(string email, string keyFilePath, string certPassword, string adminID)
        {
            string sTokenURI = ApiBase + "/oauth2/v4/token";
            // Whole seconds since the Unix epoch; the cast drops the fraction.
            long iat = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;

            string sHeader = "{\"alg\":\"RS256\",\"typ\":\"JWT\"}";
            // aud reuses sTokenURI because the audience must equal the endpoint the assertion is
            // posted to. sub is the account acted for, and exp is iat plus 3600, one hour.
            string sClaims = string.Format("{{\"iss\":\"{0}\",\"scope\":\"https://www.googleapis.com/auth/admin.directory.user\",\"aud\":\"{1}\",\"exp\":{2},\"iat\":{3},\"sub\":\"{4}\"}}",
                email, sTokenURI, iat + 3600, iat, adminID);
            string sInput = Base64Url(Encoding.UTF8.GetBytes(sHeader)) + "." + Base64Url(Encoding.UTF8.GetBytes(sClaims));

            // certPassword opens the PKCS#12 file; a wrong password makes this constructor throw
            // CryptographicException.
            X509Certificate2 oCert = new X509Certificate2(keyFilePath, certPassword, X509KeyStorageFlags.Exportable);
            RSA oKey = oCert.GetRSAPrivateKey();
            // RS256 means SHA-256 with PKCS#1 v1.5 padding. Base64Url output is ASCII only, so
            // ASCII and UTF-8 give the same bytes here.
            byte[] signature = oKey.SignData(Encoding.ASCII.GetBytes(sInput), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            string sAssertion = sInput + "." + Base64Url(signature);

            // The assertion needs no escaping, because Base64Url text holds only letters, digits,
            // '-', '_' and the '.' separators.
            string sBody = "grant_type=" + Uri.EscapeDataString("urn:ietf:params:oauth:grant-type:jwt-bearer") + "&assertion=" + sAssertion;
            byte[] bytes = Encoding.ASCII.GetBytes(sBody);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(sTokenURI);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            request.ContentLength = bytes.Length;
            using (Stream writeStream = request.GetRequestStream())
            {
                writeStream.Write(bytes, 0, bytes.Length);
            }
            // GetResponse throws WebException on a non-success status, so an error reply never
            // reaches the deserializer.
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (Stream responseStream = response.GetResponseStream())
            {
                TokenResponse oToken = (TokenResponse)new DataContractJsonSerializer(typeof(TokenResponse)).ReadObject(responseStream);
                // If the reply has no access_token, the field stays null and the result is just
                // "Bearer ".
                return "Bearer " + oToken.access_token;
            }
        }

        /// <summary>
        /// Wraps the UTF-8 bytes of str in a MemoryStream positioned at 0; the caller owns the
        /// stream and disposes it.
        /// </summary>
        public static Stream ToStream(string str)
        {
            MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(str));
            return ms;
        }

        private static string Base64Url(byte[] data)
        {
            // Example: base64 "ab+/cd==" becomes "ab-_cd". The padding is dropped and the two
            // characters that are unsafe in URLs are replaced.
            return Convert.ToBase64String(data).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        /// <summary>
        /// Only access_token is mapped, so the serializer ignores other fields in the reply, such
        /// as the expiry.
        /// </summary>
        [DataContract]
        private class TokenResponse
        {
            [DataMember]
            public string access_token;
        }
    }
}
