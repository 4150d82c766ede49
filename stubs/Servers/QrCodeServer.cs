// Stands in for CodeInfo's outside QR-code API: a page whose <img src=…> points to a PNG of the QR code for
// the given text, served here too.
using System;
using System.Net;
using QRCoder;

namespace Stubs.Servers
{
    public class QrCodeServer : StubHttpServer
    {
        protected override (int status, string type, byte[] body)? Handle(HttpListenerRequest request)
        {
            string text = request.QueryString["text"] ?? "";
            if (request.Url.AbsolutePath.EndsWith("/qr.png"))
            {
                return (200, "image/png", PngByteQRCodeHelper.GetQRCode(text, QRCodeGenerator.ECCLevel.M, 8));
            }
            // CodeInfo reads the address from 12 characters past "<img src=": two spaces and the quote lie between.
            string image = BaseUrl + "qr.png?text=" + Uri.EscapeDataString(text);
            return Text(200, "text/html", "<html><body><img src=  \"" + image + "\"></body></html>");
        }
    }
}
