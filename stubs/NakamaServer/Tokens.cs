// Stand-in for the Nakama server's session tokens: HS256-signed JWTs carrying the claims the
// NakamaClient package reads from them (uid, usn, vrs, iat, exp). Checking a token needs only the
// signing key, so a token stays valid for as long as its exp says, across server restarts.
using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace NakamaServer
{
    public class TokenClaims
    {
        public string UserId;
        public string Username;
    }

    public class Tokens
    {
        private readonly byte[] m_Key;

        public Tokens(string signingKey)
        {
            m_Key = Encoding.UTF8.GetBytes(signingKey);
        }

        public string Issue(string userId, string username, int lifetimeSec)
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            var payload = new JsonObject
            {
                ["uid"] = userId,
                ["usn"] = username,
                ["vrs"] = new JsonObject(),
                ["iat"] = now,
                ["exp"] = now + lifetimeSec,
            };
            string head = Base64Url(Encoding.UTF8.GetBytes("{\"alg\":\"HS256\",\"typ\":\"JWT\"}"));
            string body = Base64Url(Encoding.UTF8.GetBytes(payload.ToJsonString()));
            return head + "." + body + "." + Sign(head + "." + body);
        }

        /// <summary>The token's claims, or null when it is malformed, wrongly signed or expired.</summary>
        public TokenClaims Check(string token)
        {
            string[] parts = (token ?? "").Split('.');
            if (parts.Length != 3 || Sign(parts[0] + "." + parts[1]) != parts[2])
                return null;
            try
            {
                JsonNode payload = JsonNode.Parse(FromBase64Url(parts[1]));
                if ((long)payload["exp"] <= DateTimeOffset.UtcNow.ToUnixTimeSeconds())
                    return null;
                return new TokenClaims { UserId = (string)payload["uid"], Username = (string)payload["usn"] };
            }
            catch (Exception e) when (e is JsonException || e is FormatException || e is InvalidOperationException)
            {
                return null;
            }
        }

        private string Sign(string data)
        {
            return Base64Url(HMACSHA256.HashData(m_Key, Encoding.UTF8.GetBytes(data)));
        }

        private static string Base64Url(byte[] bytes)
        {
            return Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        private static byte[] FromBase64Url(string text)
        {
            string s = text.Replace('-', '+').Replace('_', '/');
            return Convert.FromBase64String(s.PadRight(s.Length + (4 - s.Length % 4) % 4, '='));
        }
    }
}
