// Stands in for the CI.HttpClient plug-in: real requests over System.Net.Http, callbacks delivered on the player loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Net = System.Net.Http;

namespace CI.HttpClient
{
    public enum HttpCompletionOption { AllResponseContent }

    public enum ContentReadAction { Single }

    public interface IHttpContent
    {
        ContentReadAction ContentReadAction { get; }
        long GetContentLength();
        string GetContentType();
        Stream ReadAsStream();
    }

    public class HttpResponseMessage
    {
        readonly byte[] data;

        internal HttpResponseMessage(HttpStatusCode statusCode, byte[] data, Exception exception)
        {
            StatusCode = statusCode;
            this.data = data;
            Exception = exception;
        }

        public HttpStatusCode StatusCode { get; }
        // Set when the request failed without an answer (no network, refused, timed out).
        public Exception Exception { get; }

        public byte[] ReadAsByteArray() { return data; }
        public string ReadAsString() { return data == null ? string.Empty : Encoding.UTF8.GetString(data); }
    }

    public class UploadStatusMessage
    {
        public long ContentLength { get; internal set; }
        public long TotalContentUploaded { get; internal set; }
    }

    public class HttpClient
    {
        static readonly Net.HttpClient shared = new Net.HttpClient();

        // Sent with every request; a content header (Content-Type) goes on the request's content.
        public IDictionary<string, string> Headers { get; set; } = new Dictionary<string, string>();

        public void Get(Uri uri, HttpCompletionOption completionOption, Action<HttpResponseMessage> responseCallback)
        {
            Send(new Net.HttpRequestMessage(Net.HttpMethod.Get, uri), responseCallback, null, 0);
        }

        public void Get(string url, Action<HttpResponseMessage> responseCallback)
        {
            Get(new Uri(url), HttpCompletionOption.AllResponseContent, responseCallback);
        }

        public void Post(string url, IHttpContent content, Action<HttpResponseMessage> responseCallback, Action<UploadStatusMessage> uploadStatusCallback)
        {
            var request = new Net.HttpRequestMessage(Net.HttpMethod.Post, url);
            var body = new MemoryStream();
            using (Stream stream = content.ReadAsStream()) stream.CopyTo(body);
            request.Content = new Net.ByteArrayContent(body.ToArray());
            request.Content.Headers.TryAddWithoutValidation("Content-Type", content.GetContentType());
            Send(request, responseCallback, uploadStatusCallback, body.Length);
        }

        void Send(Net.HttpRequestMessage request, Action<HttpResponseMessage> responseCallback, Action<UploadStatusMessage> uploadStatusCallback, long length)
        {
            foreach (var header in Headers)
            {
                if (request.Headers.TryAddWithoutValidation(header.Key, header.Value) || request.Content == null) continue;
                request.Content.Headers.Remove(header.Key);
                request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                var offline = new HttpResponseMessage(0, null, new Net.HttpRequestException("No network: " + request.RequestUri));
                Player.Post(() => responseCallback?.Invoke(offline));
                return;
            }
            Player.Track(Task.Run(async () =>
            {
                HttpResponseMessage response;
                try
                {
                    using (Net.HttpResponseMessage answer = await shared.SendAsync(request))
                    {
                        if (uploadStatusCallback != null)
                        {
                            // In this stub, upload status is reported once, after the answer
                            // arrives, with every byte counted as uploaded. The plug-in reports
                            // progress as the body is sent.
                            var status = new UploadStatusMessage { ContentLength = length, TotalContentUploaded = length };
                            Player.Post(() => uploadStatusCallback(status));
                        }
                        response = new HttpResponseMessage(answer.StatusCode, await answer.Content.ReadAsByteArrayAsync(), null);
                    }
                }
                catch (Exception e)
                {
                    response = new HttpResponseMessage(0, null, e);
                }
                Player.Post(() => responseCallback?.Invoke(response));
            }));
        }
    }
}
