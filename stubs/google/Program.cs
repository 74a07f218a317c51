// Stand-in for Google's Directory API (admin/directory/v1 users: list with domain, query, paging;
// get, insert, update, delete) and its OAuth token endpoint (service-account JWT bearer grant:
// the RS256 signature is checked against the service account's uploaded certificate and an access
// token is issued). Users and tokens are kept in memory while it runs.
// Service-account certificates: PEM/DER files <email>.pem|.crt|.cer in $PWSYNC_GOOGLE_KEYS, or
// POST /v1/projects/-/serviceAccounts/{email}/keys:upload {"publicKeyData": base64(PEM)} (as IAM).
// usage: mono GoogleStandIn.exe [prefix]   (default http://127.0.0.1:8088/)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Web.Script.Serialization;

class Program
{
    const string UserScope = "https://www.googleapis.com/auth/admin.directory.user";
    static readonly string[] BoolFields = { "isAdmin", "isDelegatedAdmin", "agreedToTerms", "suspended", "changePasswordAtNextLogin",
        "ipWhitelisted", "includeInGlobalAddressList", "isMailboxSetup", "isEnrolledIn2Sv", "isEnforcedIn2Sv", "archived", "primary", "sourceIsStructured" };
    static readonly JavaScriptSerializer Json = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
    static readonly Dictionary<string, List<X509Certificate2>> Keys = new Dictionary<string, List<X509Certificate2>>(StringComparer.OrdinalIgnoreCase);
    static readonly Dictionary<string, DateTime> Tokens = new Dictionary<string, DateTime>();
    static readonly List<Dictionary<string, object>> Users = new List<Dictionary<string, object>>();
    static readonly Random Rnd = new Random();

    static void Main(string[] args)
    {
        string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8088/";
        string keyDir = Environment.GetEnvironmentVariable("PWSYNC_GOOGLE_KEYS");
        if (!string.IsNullOrEmpty(keyDir) && Directory.Exists(keyDir))
            foreach (string f in Directory.GetFiles(keyDir))
                if (f.EndsWith(".pem") || f.EndsWith(".crt") || f.EndsWith(".cer"))
                    AddKey(Path.GetFileNameWithoutExtension(f), File.ReadAllBytes(f));
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        Console.WriteLine("Google stand-in listening on " + prefix);
        while (true)
        {
            HttpListenerContext ctx = listener.GetContext();
            try { Handle(ctx); }
            catch (Exception ex) { Console.WriteLine(ex); try { Send(ctx, 500, Error(500, ex.Message)); } catch { } }
        }
    }

    static void Handle(HttpListenerContext ctx)
    {
        HttpListenerRequest req = ctx.Request;
        string path = req.Url.AbsolutePath.TrimEnd('/');
        string body = new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd();
        Console.WriteLine("{0} {1}", req.HttpMethod, req.Url.PathAndQuery);
        if (req.HttpMethod == "POST" && path == "/oauth2/v4/token")
        { Token(ctx, body); return; }
        // Uploading a key here needs no Authorization header, unlike IAM's keys.upload, which
        // requires an OAuth token. The returned key name ends in a running count rather than IAM's
        // key id.
        if (req.HttpMethod == "POST" && path.StartsWith("/v1/projects/-/serviceAccounts/") && path.EndsWith("/keys:upload"))
        {
            string email = Uri.UnescapeDataString(path.Substring(31, path.Length - 31 - 12));
            var o = (Dictionary<string, object>)Json.DeserializeObject(body);
            AddKey(email, Convert.FromBase64String((string)o["publicKeyData"]));
            Send(ctx, 200, new Dictionary<string, object> { { "name", "projects/-/serviceAccounts/" + email + "/keys/" + Keys[email].Count }, { "keyOrigin", "USER_PROVIDED" } });
            return;
        }
        const string users = "/admin/directory/v1/users";
        if (path != users && !path.StartsWith(users + "/")) { Send(ctx, 404, Error(404, "Not Found")); return; }
        string auth = req.Headers["Authorization"] ?? "";
        DateTime exp;
        if (!auth.StartsWith("Bearer ") || !Tokens.TryGetValue(auth.Substring(7), out exp) || exp < DateTime.UtcNow)
        { Send(ctx, 401, Error(401, "Invalid Credentials")); return; }
        string key = path.Length > users.Length ? Uri.UnescapeDataString(path.Substring(users.Length + 1)) : null;
        if (key == null && req.HttpMethod == "GET") List(ctx, req);
        else if (key == null && req.HttpMethod == "POST") Insert(ctx, body);
        else if (key != null && req.HttpMethod == "GET") { var u = Find(key); if (u == null) Send(ctx, 404, Error(404, "Resource Not Found: userKey")); else Send(ctx, 200, Out(u)); }
        else if (key != null && req.HttpMethod == "PUT") Update(ctx, key, body);
        else if (key != null && req.HttpMethod == "DELETE") { var u = Find(key); if (u == null) Send(ctx, 404, Error(404, "Resource Not Found: userKey")); else { Users.Remove(u); Send(ctx, 204, null); } }
        else Send(ctx, 405, Error(405, "Method Not Allowed"));
    }

    static void AddKey(string email, byte[] data)
    {
        string text = Encoding.ASCII.GetString(data);
        if (text.Contains("-----BEGIN CERTIFICATE-----"))
        {
            int a = text.IndexOf("-----BEGIN CERTIFICATE-----") + 27, b = text.IndexOf("-----END CERTIFICATE-----");
            data = Convert.FromBase64String(text.Substring(a, b - a).Replace("\r", "").Replace("\n", ""));
        }
        if (!Keys.ContainsKey(email)) Keys[email] = new List<X509Certificate2>();
        Keys[email].Add(new X509Certificate2(data));
        Console.WriteLine("key added for " + email);
    }

    // JWT bearer grant (RFC 7523): header.claims.signature, RS256 over "header.claims".
    static void Token(HttpListenerContext ctx, string body)
    {
        var form = body.Split('&').Select(p => p.Split(new[] { '=' }, 2)).ToDictionary(p => Uri.UnescapeDataString(p[0]), p => p.Length > 1 ? Uri.UnescapeDataString(p[1].Replace('+', ' ')) : "");
        string grant, assertion;
        if (!form.TryGetValue("grant_type", out grant) || grant != "urn:ietf:params:oauth:grant-type:jwt-bearer" || !form.TryGetValue("assertion", out assertion))
        { Send(ctx, 400, new Dictionary<string, object> { { "error", "unsupported_grant_type" }, { "error_description", "Invalid grant_type" } }); return; }
        string[] parts = assertion.Split('.');
        Dictionary<string, object> header, claims;
        try
        {
            header = (Dictionary<string, object>)Json.DeserializeObject(Encoding.UTF8.GetString(B64Url(parts[0])));
            claims = (Dictionary<string, object>)Json.DeserializeObject(Encoding.UTF8.GetString(B64Url(parts[1])));
        }
        catch { Send(ctx, 400, Invalid("Invalid JWT")); return; }
        string iss = claims.ContainsKey("iss") ? claims["iss"] as string : null;
        List<X509Certificate2> certs;
        if ((header.ContainsKey("alg") ? header["alg"] as string : null) != "RS256" || parts.Length != 3) { Send(ctx, 400, Invalid("Invalid JWT: alg must be RS256")); return; }
        if (iss == null || !Keys.TryGetValue(iss, out certs)) { Send(ctx, 400, Invalid("Invalid JWT Signature.")); return; }
        byte[] signed = Encoding.ASCII.GetBytes(parts[0] + "." + parts[1]), sig = B64Url(parts[2]);
        if (!certs.Any(c => c.GetRSAPublicKey().VerifyData(signed, sig, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)))
        { Send(ctx, 400, Invalid("Invalid JWT Signature.")); return; }
        long now = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        long iat = Convert.ToInt64(claims.ContainsKey("iat") ? claims["iat"] : 0), exp = Convert.ToInt64(claims.ContainsKey("exp") ? claims["exp"] : 0);
        if (exp < now || iat > now + 300 || exp - iat > 3600) { Send(ctx, 400, Invalid("Invalid JWT: Token must be a short-lived token (60 minutes) and in a reasonable timeframe.")); return; }
        string aud = claims.ContainsKey("aud") ? claims["aud"] as string : "";
        // Any audience ending in /token is accepted, whereas Google's endpoint accepts only its
        // own token URLs as aud.
        if (aud == null || !aud.EndsWith("/token")) { Send(ctx, 400, Invalid("Invalid JWT: aud is not the token endpoint")); return; }
        string scope = claims.ContainsKey("scope") ? claims["scope"] as string : "";
        if (scope == null || !scope.Split(' ').Contains(UserScope)) { Send(ctx, 400, Invalid("Invalid OAuth scope or ID token audience provided.")); return; }
        if (string.IsNullOrEmpty(claims.ContainsKey("sub") ? claims["sub"] as string : null)) { Send(ctx, 401, new Dictionary<string, object> { { "error", "unauthorized_client" }, { "error_description", "Client is unauthorized to retrieve access tokens using this method." } }); return; }
        string token = "ya29." + Hex(24);
        Tokens[token] = DateTime.UtcNow.AddSeconds(3600);
        Send(ctx, 200, new Dictionary<string, object> { { "access_token", token }, { "expires_in", 3600 }, { "token_type", "Bearer" } });
    }

    static void List(HttpListenerContext ctx, HttpListenerRequest req)
    {
        string domain = req.QueryString["domain"], query = req.QueryString["query"], pageToken = req.QueryString["pageToken"];
        // Only domain is accepted. A request that names customer (such as my_customer) without a
        // domain gets 400 here, while the real API accepts either one.
        if (string.IsNullOrEmpty(domain)) { Send(ctx, 400, Error(400, "Bad Request")); return; }
        int max = 100, start = 0;
        if (!string.IsNullOrEmpty(req.QueryString["maxResults"])) max = Math.Max(1, Math.Min(500, int.Parse(req.QueryString["maxResults"])));
        if (!string.IsNullOrEmpty(pageToken) && !int.TryParse(Encoding.ASCII.GetString(Convert.FromBase64String(pageToken)), out start)) { Send(ctx, 400, Error(400, "Invalid Input: pageToken")); return; }
        // Results are always sorted by primaryEmail, and orderBy, sortOrder, showDeleted and
        // projection are never read, whereas the real API honours them.
        var found = Users.Where(u => ((string)u["primaryEmail"]).EndsWith("@" + domain, StringComparison.OrdinalIgnoreCase))
                         .Where(u => Matches(u, query)).OrderBy(u => (string)u["primaryEmail"]).ToList();
        var page = found.Skip(start).Take(max).Select(Out).ToList();
        var result = new Dictionary<string, object> { { "kind", "admin#directory#users" }, { "etag", "\"" + Hex(8) + "\"" } };
        if (page.Count > 0) result["users"] = page;
        if (start + max < found.Count) result["nextPageToken"] = Convert.ToBase64String(Encoding.ASCII.GetBytes((start + max).ToString()));
        Send(ctx, 200, result);
    }

    // Query terms joined by spaces: field:value (prefix match with a trailing *) or field=value;
    // fields email, givenName, familyName, name, orgUnitPath, isSuspended, isAdmin, externalId;
    // a bare word matches email or name.
    static bool Matches(Dictionary<string, object> u, string query)
    {
        if (string.IsNullOrEmpty(query)) return true;
        var name = u.ContainsKey("name") ? u["name"] as Dictionary<string, object> : null;
        Func<string, string> nameOf = k => name != null && name.ContainsKey(k) ? name[k] as string ?? "" : "";
        foreach (string term in query.Split(' ').Where(t => t.Length > 0))
        {
            int i = term.IndexOfAny(new[] { ':', '=' });
            string field = i < 0 ? "" : term.Substring(0, i), value = (i < 0 ? term : term.Substring(i + 1)).Trim('\'', '"');
            Func<string, bool> eq = s => value.EndsWith("*") ? (s ?? "").StartsWith(value.TrimEnd('*'), StringComparison.OrdinalIgnoreCase) : string.Equals(s ?? "", value, StringComparison.OrdinalIgnoreCase);
            bool ok;
            switch (field)
            {
                case "email": ok = eq(u["primaryEmail"] as string); break;
                case "givenName": ok = eq(nameOf("givenName")); break;
                case "familyName": ok = eq(nameOf("familyName")); break;
                case "name": ok = eq(nameOf("fullName")); break;
                case "orgUnitPath": ok = eq(u.ContainsKey("orgUnitPath") ? u["orgUnitPath"] as string : "/"); break;
                case "isSuspended": ok = eq(u.ContainsKey("suspended") ? u["suspended"].ToString() : "False"); break;
                case "isAdmin": ok = eq(u.ContainsKey("isAdmin") ? u["isAdmin"].ToString() : "False"); break;
                case "externalId": ok = u.ContainsKey("externalIds") && ((IEnumerable)u["externalIds"]).Cast<Dictionary<string, object>>().Any(e => eq(e.ContainsKey("value") ? e["value"] as string : "")); break;
                case "": ok = eq(u["primaryEmail"] as string) || eq(nameOf("givenName")) || eq(nameOf("familyName")) || eq(nameOf("fullName")); break;
                // This exception reaches Main's catch and becomes a 500, where the real API
                // answers 400 for an invalid query field.
                default: throw new ArgumentException("Invalid Input: query field " + field);
            }
            if (!ok) return false;
        }
        return true;
    }

    static void Insert(HttpListenerContext ctx, string body)
    {
        Dictionary<string, object> u;
        string bad = Parse(body, out u);
        if (bad == null)
        {
            var name = u.ContainsKey("name") ? u["name"] as Dictionary<string, object> : null;
            if (!u.ContainsKey("primaryEmail") || string.IsNullOrEmpty(u["primaryEmail"] as string)) bad = "Invalid Input: primary_user_email";
            else if (name == null || string.IsNullOrEmpty(name.ContainsKey("givenName") ? name["givenName"] as string : null)) bad = "Invalid Given/Family Name: GivenName";
            else if (string.IsNullOrEmpty(name.ContainsKey("familyName") ? name["familyName"] as string : null)) bad = "Invalid Given/Family Name: FamilyName";
            else if (!u.ContainsKey("password") || string.IsNullOrEmpty(u["password"] as string)) bad = "Invalid Password";
        }
        if (bad != null) { Send(ctx, 400, Error(400, bad)); return; }
        if (Find((string)u["primaryEmail"]) != null) { Send(ctx, 409, Error(409, "Entity already exists.")); return; }
        var n = (Dictionary<string, object>)u["name"];
        if (!n.ContainsKey("fullName") || string.IsNullOrEmpty(n["fullName"] as string)) n["fullName"] = n["givenName"] + " " + n["familyName"];
        u["kind"] = "admin#directory#user";
        u["id"] = "1" + string.Concat(Enumerable.Range(0, 20).Select(x => Rnd.Next(10)));
        u["creationTime"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");
        u["lastLoginTime"] = "1970-01-01T00:00:00.000Z";
        // Every user gets the same fixed customerId, rather than the account's own customer ID.
        u["customerId"] = "C0standin";
        foreach (string f in new[] { "isAdmin", "isDelegatedAdmin", "agreedToTerms", "suspended", "changePasswordAtNextLogin", "ipWhitelisted", "isMailboxSetup" })
            if (!u.ContainsKey(f)) u[f] = false;
        if (!u.ContainsKey("includeInGlobalAddressList")) u["includeInGlobalAddressList"] = true;
        if (!u.ContainsKey("orgUnitPath")) u["orgUnitPath"] = "/";
        if (!u.ContainsKey("emails")) u["emails"] = new List<object> { new Dictionary<string, object> { { "address", u["primaryEmail"] }, { "primary", true } } };
        Users.Add(u);
        Send(ctx, 200, Out(u));
    }

    static void Update(HttpListenerContext ctx, string key, string body)
    {
        var u = Find(key);
        if (u == null) { Send(ctx, 404, Error(404, "Resource Not Found: userKey")); return; }
        Dictionary<string, object> changes;
        string bad = Parse(body, out changes);
        if (bad != null) { Send(ctx, 400, Error(400, bad)); return; }
        // A new primaryEmail simply replaces the old one. The real API keeps the old address as an
        // alias, and this stub has no aliases at all.
        if (changes.ContainsKey("primaryEmail"))
        {
            var other = Find(changes["primaryEmail"] as string ?? "");
            if (other != null && other != u) { Send(ctx, 409, Error(409, "Entity already exists.")); return; }
        }
        foreach (string f in new[] { "id", "kind", "etag", "creationTime", "lastLoginTime", "customerId", "isAdmin", "isDelegatedAdmin", "isMailboxSetup", "nonEditableAliases" })
            changes.Remove(f);
        foreach (var kv in changes)
        {
            if (kv.Key == "name" && kv.Value is Dictionary<string, object> && u["name"] is Dictionary<string, object>)
                foreach (var nv in (Dictionary<string, object>)kv.Value) { if (!string.IsNullOrEmpty(nv.Value as string)) ((Dictionary<string, object>)u["name"])[nv.Key] = nv.Value; }
            else u[kv.Key] = kv.Value;
        }
        Send(ctx, 200, Out(u));
    }

    // Parses a user body; boolean fields given as "true"/"false" text are read as booleans.
    static string Parse(string body, out Dictionary<string, object> u)
    {
        u = null;
        try { u = Json.DeserializeObject(body) as Dictionary<string, object>; }
        catch (Exception ex) { return "Invalid JSON payload received. " + ex.Message; }
        if (u == null) return "Invalid JSON payload received.";
        return Coerce(u);
    }

    static string Coerce(object o)
    {
        var d = o as Dictionary<string, object>;
        if (d != null)
        {
            foreach (string k in d.Keys.ToList())
            {
                if (BoolFields.Contains(k) && d[k] is string)
                {
                    bool b;
                    if (!bool.TryParse((string)d[k], out b)) return "Invalid value for " + k + ": " + d[k];
                    d[k] = b;
                }
                string bad = Coerce(d[k]);
                if (bad != null) return bad;
            }
        }
        else if (o is object[] || o is ArrayList)
            foreach (object x in (IEnumerable)o) { string bad = Coerce(x); if (bad != null) return bad; }
        return null;
    }

    static Dictionary<string, object> Find(string key)
    {
        // A userKey matches only primaryEmail or id. Alias addresses, which the real API also
        // accepts, find nothing here.
        return Users.FirstOrDefault(u => string.Equals((string)u["primaryEmail"], key, StringComparison.OrdinalIgnoreCase) || (string)u["id"] == key);
    }

    // What the API returns for a user: everything but the password and its hash function.
    static Dictionary<string, object> Out(Dictionary<string, object> u)
    {
        var o = u.Where(kv => kv.Key != "password" && kv.Key != "hashFunction").ToDictionary(kv => kv.Key, kv => kv.Value);
        // Every response gets a fresh random etag, even when the user did not change, while a real
        // etag stays the same until the resource changes.
        o["etag"] = "\"" + Hex(8) + "\"";
        return o;
    }

    static Dictionary<string, object> Error(int code, string message)
    {
        return new Dictionary<string, object> { { "error", new Dictionary<string, object> { { "code", code }, { "message", message },
            { "errors", new[] { new Dictionary<string, object> { { "domain", "global" }, { "reason", code == 401 ? "authError" : code == 404 ? "notFound" : code == 409 ? "duplicate" : "invalid" }, { "message", message } } } } } } };
    }

    static Dictionary<string, object> Invalid(string description)
    {
        return new Dictionary<string, object> { { "error", "invalid_grant" }, { "error_description", description } };
    }

    static void Send(HttpListenerContext ctx, int status, object body)
    {
        ctx.Response.StatusCode = status;
        if (body != null)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(Json.Serialize(body));
            ctx.Response.ContentType = "application/json; charset=UTF-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }
        ctx.Response.Close();
    }

    static byte[] B64Url(string s)
    {
        s = s.Replace('-', '+').Replace('_', '/');
        return Convert.FromBase64String(s + new string('=', (4 - s.Length % 4) % 4));
    }

    static string Hex(int bytes)
    {
        byte[] b = new byte[bytes];
        Rnd.NextBytes(b);
        return BitConverter.ToString(b).Replace("-", "").ToLower();
    }
}
