// Stands in for ExampleTest's encrypted service-time address (URL_Table.ts): AES-128-CBC with the key and IV
// that the client derives from its AppData header (MD5 hex of it, lower case: first 16 characters the key,
// last 16 the IV), the answer a MessageTemplate encrypted the same way.
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace Stubs.Servers
{
    public class ServiceTimeServer : StubHttpServer
    {
        protected override (int status, string type, byte[] body)? Handle(HttpListenerRequest request)
        {
            string appData = request.Headers["AppData"];
            if (string.IsNullOrEmpty(appData))
            {
                return Text(400, "text/plain", "no AppData header");
            }
            string hex = Convert.ToHexString(MD5.HashData(Encoding.ASCII.GetBytes(appData))).ToLowerInvariant();
            using (var aes = Aes.Create())
            {
                aes.Key = Encoding.UTF8.GetBytes(hex.Substring(0, 16));
                byte[] iv = Encoding.UTF8.GetBytes(hex.Substring(16));
                string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
                try
                {
                    aes.DecryptCbc(Convert.FromBase64String(body), iv);
                }
                catch (Exception)
                {
                    return Text(400, "text/plain", "body not encrypted with the AppData key");
                }
                Func<string, string> encrypt = text => Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), iv));
                // data is itself encrypted: MessageTemplate.Json decrypts it.
                string time = "{\"time\":" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + "}";
                string message = JsonConvert.SerializeObject(new { status = 200, data = encrypt(time), msg = "ok" });
                return Text(200, "text/plain", encrypt(message));
            }
        }
    }
}
