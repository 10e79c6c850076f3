// Stand-in of Unity's WWW and WWWForm: real HTTP and HTTPS through HttpClient. The STUDIO_SERVER setting
// ("host:port") points every connection at this machine's server stand-in, and STUDIO_CERT names the certificate
// file that HTTPS then trusts as its root. A coroutine that yields a WWW resumes once it is done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }

    public class WWW : IDisposable
    {
        /// <summary>Settings: the address that every connection goes to (none: the URL's host), and the root that HTTPS trusts (none: the machine's).</summary>
        public static string Server = Environment.GetEnvironmentVariable("STUDIO_SERVER");
        public static X509Certificate2 Trusted = Environment.GetEnvironmentVariable("STUDIO_CERT") is string path && File.Exists(path) ? X509CertificateLoader.LoadCertificateFromFile(path) : null;

        readonly Task request;
        byte[] bytes = new byte[0];

        public WWW(string url, WWWForm form = null)
        {
            request = Fetch(url, form);
        }

        async Task Fetch(string url, WWWForm form)
        {
            try
            {
                var handler = new SocketsHttpHandler { UseProxy = false };
                if (Server != null)
                    handler.ConnectCallback = async (context, token) =>
                    {
                        var socket = new Socket(SocketType.Stream, ProtocolType.Tcp);
                        await socket.ConnectAsync(IPEndPoint.Parse(Server), token);
                        return new NetworkStream(socket, true);
                    };
                if (Trusted != null)
                    handler.SslOptions.CertificateChainPolicy = new X509ChainPolicy { TrustMode = X509ChainTrustMode.CustomRootTrust, CustomTrustStore = { Trusted } };
                using var client = new HttpClient(handler);
                using var response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                bytes = await response.Content.ReadAsByteArrayAsync();
                if (!response.IsSuccessStatusCode)
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public void Dispose() => bytes = new byte[0];

        public bool isDone => request.IsCompleted;
        public string error { get; private set; }
        public string text => Encoding.UTF8.GetString(bytes);

        public Texture2D texture
        {
            get
            {
                var texture = new Texture2D(8, 8, TextureFormat.ETC2_RGBA8, false);
                LoadImageIntoTexture(texture);
                return texture;
            }
        }

        /// <summary>Takes a PNG's width and height from its header; other data leaves the texture as it is.</summary>
        public void LoadImageIntoTexture(Texture2D texture)
        {
            if (bytes.Length < 24 || Encoding.ASCII.GetString(bytes, 1, 3) != "PNG")
                return;
            texture.width = bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19];
            texture.height = bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23];
        }
    }
}
