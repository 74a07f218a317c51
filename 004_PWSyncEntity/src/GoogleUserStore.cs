/*
 * Reads, creates, updates and deletes users through the directory users endpoints under
 * GoogleJsonWebToken.ApiBase, using RestClient and DataContractJsonSerializer. getGoogleUsers
 * pages through the list by calling getGoogleUsersRaw repeatedly. The two methods share state
 * through the PWSyncGoogle object: its nextPageToken selects the page, and its JWTToken is reused
 * across calls. Each method fetches an access token when JWTToken is empty and saves it with
 * PWSyncGoogleStore. If the first attempt throws for any reason, the method gets a new token,
 * saves it and retries once. Update, create and delete turn a failed retry into a plain Exception
 * that carries only the message.
 */
using System;
using System.Net;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using Utils.Plain;
using FenleRo.Utils;

namespace PWSyncEntity { 
    public class GoogleUserStore {

        /// <summary>
        /// Gathers the users from every page into one list. A page whose users list is null adds
        /// nothing, and the loop stops at the first page that has an empty nextPageToken.
        /// </summary>
        public static List<GoogleUser> getGoogleUsers(PWSyncGoogle oPWSyncGoogle) {
            Stream s = null;
            List<GoogleUser> googleUsers = new List<GoogleUser>();
            try {
                GoogleUsers ogoogleUsers = new GoogleUsers();
                do {
                    // Resets the stream and the page object for each request, so a page can never
                    // be read through the previous page's state.
                    s = null;
                    ogoogleUsers = new GoogleUsers();
                    try {
                        // getGoogleUsersRaw reads oPWSyncGoogle.nextPageToken, which the previous
                        // pass set, so each pass asks for the next page.
                        string sResponse = getGoogleUsersRaw(oPWSyncGoogle);
                        DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(GoogleUsers));
                        s = GoogleJsonWebToken.ToStream(sResponse);
                        ogoogleUsers = (GoogleUsers)serializer.ReadObject(s);

                        if(ogoogleUsers != null && ogoogleUsers.users != null)
                        {
                            googleUsers.AddRange(ogoogleUsers.users);
                        }
                        // The last page has no token and empties oPWSyncGoogle.nextPageToken, so
                        // a second call on the same object starts from the first page again.
                        oPWSyncGoogle.nextPageToken = ogoogleUsers.nextPageToken;
                    }catch(Exception ex){
                        throw ex;
                    }
                    finally {
                        // Runs whether or not deserialization threw, so each page's stream is
                        // closed before the next request or before the exception leaves.
                        if (s != null) {
                            s.Close();
                            s = null;
                        }
                    }
                } while (!String.IsNullOrEmpty(ogoogleUsers.nextPageToken));
            }catch (Exception ex){
                throw ex;
            }
            return googleUsers;
        }

        /// <summary>
        /// Returns the raw JSON of one page. Example: DomainName "d.org", Filter "x" and
        /// nextPageToken "T" give ApiBase +
        /// "/admin/directory/v1/users?domain=d.org&amp;maxResults=500&amp;query=x&amp;pageToken=T".
        /// Filter and token are inserted as given.
        /// </summary>
        public static string getGoogleUsersRaw(PWSyncGoogle oPWSyncGoogle) {
            RestClient oRestClient = new RestClient();
            string sURI = GoogleJsonWebToken.ApiBase + "/admin/directory/v1/users?domain={0}&maxResults=500";
            string sResponse = string.Empty;
            try {
                sURI = string.Format(sURI, oPWSyncGoogle.DomainName);
                if (!String.IsNullOrEmpty(oPWSyncGoogle.Filter))
                {
                    sURI = string.Format("{0}&query={1}", sURI, oPWSyncGoogle.Filter);
                }
                if (!String.IsNullOrEmpty(oPWSyncGoogle.nextPageToken))
                {
                    sURI = string.Format("{0}&pageToken={1}", sURI, oPWSyncGoogle.nextPageToken);
                }

                oRestClient.EndPoint = sURI;
                oRestClient.Method = HttpVerb.GET;
                oRestClient.ContentType = "application/json";
                try
                {
                    // A token is fetched only when none is stored. It is persisted so that later
                    // calls and later runs reuse it.
                    if (String.IsNullOrEmpty(oPWSyncGoogle.JWTToken))
                    {
                        oPWSyncGoogle.JWTToken = GoogleJsonWebToken.GetAccessToken(oPWSyncGoogle.ServiceAccountEmail, oPWSyncGoogle.KeyFilePath, oPWSyncGoogle.CertificatePW, oPWSyncGoogle.AdminID);
                        PWSyncGoogleStore oPWSyncGoogleStore = new PWSyncGoogleStore();
                        oPWSyncGoogleStore.updatePWSyncGoogle(oPWSyncGoogle);
                    }
                    sResponse = oRestClient.MakeRequest(string.Empty, oPWSyncGoogle.JWTToken);
                }
                catch
                {
                    // Reached on any exception from the first try, including a failure of the
                    // token fetch itself and not only a rejected token. One fresh token and one
                    // retry are made, and a second failure propagates to the caller.
                    try
                    {
                        oPWSyncGoogle.JWTToken = GoogleJsonWebToken.GetAccessToken(oPWSyncGoogle.ServiceAccountEmail, oPWSyncGoogle.KeyFilePath, oPWSyncGoogle.CertificatePW, oPWSyncGoogle.AdminID);
                        PWSyncGoogleStore oPWSyncGoogleStore = new PWSyncGoogleStore();
                        oPWSyncGoogleStore.updatePWSyncGoogle(oPWSyncGoogle);
                        sResponse = oRestClient.MakeRequest(string.Empty, oPWSyncGoogle.JWTToken);
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }catch (Exception ex){
                throw ex;
            }
            return sResponse;
        }
        /// <summary>
        /// Sends updateJsonString with PUT to users/{targetKeyValue}. It returns the user
        /// deserialized from the response, which is a new object and not the one passed in. On the
        /// success path the response must deserialize as a GoogleUser, or the retry branch runs.
        /// </summary>
        public static GoogleUser updateGoogleUser(PWSyncGoogle oPWSyncGoogle, GoogleUser oGoogleUser) {
            PWSyncGoogleStore oPWSyncGoogleStore = new PWSyncGoogleStore();
            RestClient oRestClient = new RestClient();
            string sURI = GoogleJsonWebToken.ApiBase + "/admin/directory/v1/users/{0}";
            string sMessage = string.Empty;
            string sResponse = string.Empty;
            Stream s = null;

            try
            {
                sURI = string.Format(sURI, oGoogleUser.targetKeyValue);
                oRestClient.EndPoint = sURI;
                oRestClient.Method = HttpVerb.PUT;
                oRestClient.ContentType = "application/json";
                // Only the prepared JSON string is sent, so updateJsonString must already hold the
                // fields to change.
                oRestClient.PostData = oGoogleUser.updateJsonString;

                try
                {
                    if (String.IsNullOrEmpty(oPWSyncGoogle.JWTToken))
                    {
                        oPWSyncGoogle.JWTToken = GoogleJsonWebToken.GetAccessToken(oPWSyncGoogle.ServiceAccountEmail, oPWSyncGoogle.KeyFilePath, oPWSyncGoogle.CertificatePW, oPWSyncGoogle.AdminID);
                        oPWSyncGoogleStore.updatePWSyncGoogle(oPWSyncGoogle);
                    }
                    sResponse = oRestClient.MakeRequest(string.Empty, oPWSyncGoogle.JWTToken);
                    DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(GoogleUser));
                    s = GoogleJsonWebToken.ToStream(sResponse);
                    oGoogleUser = (GoogleUser)serializer.ReadObject(s);
                }
                catch
                {
                    try
                    {
                        oPWSyncGoogle.JWTToken = GoogleJsonWebToken.GetAccessToken(oPWSyncGoogle.ServiceAccountEmail, oPWSyncGoogle.KeyFilePath, oPWSyncGoogle.CertificatePW, oPWSyncGoogle.AdminID);
                        oPWSyncGoogleStore.updatePWSyncGoogle(oPWSyncGoogle);
                        sResponse = oRestClient.MakeRequest(string.Empty, oPWSyncGoogle.JWTToken);
                        DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(GoogleUser));
                        s = GoogleJsonWebToken.ToStream(sResponse);
                        oGoogleUser = (GoogleUser)serializer.ReadObject(s);
                    }
                    catch (Exception ex)
                    {
                        // The message is kept rather than thrown so that the stream below is
                        // closed first.
                        sMessage = ex.Message;
                    }
                }
                // The stream is closed here, after both attempts. It is the one left by the last
                // attempt that reached ToStream.
                if (s != null)
                {
                    s.Close();
                    s = null;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            if (!String.IsNullOrEmpty(sMessage))
            {
                // Rethrows as a new Exception that has only the text, so the original exception
                // type and inner details are not kept.
                throw new Exception(sMessage);
            }
            return oGoogleUser;
        }
        /// <summary>
        /// Same flow as updateGoogleUser, but it POSTs updateJsonString to the users collection
        /// with no key in the URI. It returns the created user as the server sends it back.
        /// </summary>
        public static GoogleUser createGoogleUser(PWSyncGoogle oPWSyncGoogle, GoogleUser oGoogleUser) {
            PWSyncGoogleStore oPWSyncGoogleStore = new PWSyncGoogleStore();
            RestClient oRestClient = new RestClient();
            string sURI = GoogleJsonWebToken.ApiBase + "/admin/directory/v1/users";
            string sMessage = string.Empty;
            string sResponse = string.Empty;
            Stream s = null;
            try
            {
                oRestClient.EndPoint = sURI;
                oRestClient.Method = HttpVerb.POST;
                oRestClient.ContentType = "application/json";
                oRestClient.PostData = oGoogleUser.updateJsonString;

                try
                {
                    if (String.IsNullOrEmpty(oPWSyncGoogle.JWTToken))
                    {
                        oPWSyncGoogle.JWTToken = GoogleJsonWebToken.GetAccessToken(oPWSyncGoogle.ServiceAccountEmail, oPWSyncGoogle.KeyFilePath, oPWSyncGoogle.CertificatePW, oPWSyncGoogle.AdminID);
                        oPWSyncGoogleStore.updatePWSyncGoogle(oPWSyncGoogle);
                    }
                    sResponse = oRestClient.MakeRequest(string.Empty, oPWSyncGoogle.JWTToken);
                    DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(GoogleUser));
                    s = GoogleJsonWebToken.ToStream(sResponse);
                    oGoogleUser = (GoogleUser)serializer.ReadObject(s);
                }
                catch
                {
                    try
                    {
                        oPWSyncGoogle.JWTToken = GoogleJsonWebToken.GetAccessToken(oPWSyncGoogle.ServiceAccountEmail, oPWSyncGoogle.KeyFilePath, oPWSyncGoogle.CertificatePW, oPWSyncGoogle.AdminID);
                        oPWSyncGoogleStore.updatePWSyncGoogle(oPWSyncGoogle);
                        sResponse = oRestClient.MakeRequest(string.Empty, oPWSyncGoogle.JWTToken);
                        DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(GoogleUser));
                        s = GoogleJsonWebToken.ToStream(sResponse);
                        oGoogleUser = (GoogleUser)serializer.ReadObject(s);
                    }
                    catch (Exception ex)
                    {
                        sMessage = ex.Message;
                    }
                }
                if (s != null)
                {
                    s.Close();
                    s = null;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            if (!String.IsNullOrEmpty(sMessage))
            {
                throw new Exception(sMessage);
            }
            return oGoogleUser;
        }
        /// <summary>
        /// Sends DELETE to users/{targetKeyValue} and ignores the response body. It returns true
        /// once either attempt completes without an exception, and throws if the retry fails with a
        /// message.
        /// </summary>
        public static bool deleteGoogleUser(PWSyncGoogle oPWSyncGoogle, GoogleUser oGoogleUser) {
            PWSyncGoogleStore oPWSyncGoogleStore = new PWSyncGoogleStore();
            string sMessage = string.Empty;
            bool bDeleted = false;

            try {
                RestClient oRestClient = new RestClient();
                string sURI = GoogleJsonWebToken.ApiBase + "/admin/directory/v1/users/{0}";
                sURI = string.Format(sURI, oGoogleUser.targetKeyValue);
                oRestClient.EndPoint = sURI;
                oRestClient.Method = HttpVerb.DELETE;
                oRestClient.ContentType = "application/json";

                try
                {
                    if (String.IsNullOrEmpty(oPWSyncGoogle.JWTToken))
                    {
                        oPWSyncGoogle.JWTToken = GoogleJsonWebToken.GetAccessToken(oPWSyncGoogle.ServiceAccountEmail, oPWSyncGoogle.KeyFilePath, oPWSyncGoogle.CertificatePW, oPWSyncGoogle.AdminID);
                        oPWSyncGoogleStore.updatePWSyncGoogle(oPWSyncGoogle);
                    }
                    oRestClient.MakeRequest(string.Empty, oPWSyncGoogle.JWTToken);
                    // Set only after MakeRequest returns, so an exception leaves bDeleted false
                    // and goes to the retry.
                    bDeleted = true;
                }
                catch
                {
                    try
                    {
                        oPWSyncGoogle.JWTToken = GoogleJsonWebToken.GetAccessToken(oPWSyncGoogle.ServiceAccountEmail, oPWSyncGoogle.KeyFilePath, oPWSyncGoogle.CertificatePW, oPWSyncGoogle.AdminID);
                        oPWSyncGoogleStore.updatePWSyncGoogle(oPWSyncGoogle);
                        oRestClient.MakeRequest(string.Empty, oPWSyncGoogle.JWTToken);
                        bDeleted = true;
                    }
                    catch (Exception ex)
                    {
                        sMessage = ex.Message;
                    }
                }
            }catch (Exception ex){
                throw ex;
            }
            if (!string.IsNullOrEmpty(sMessage))
            {
                throw new Exception(sMessage);
            }
            return bDeleted;
        }
    }
}
