/*
 * Drives the game through HostRun, whose Run plays a list of commands (tap, wait, hold, screen)
 * and returns the log as text. The tests then check that log, its screen dumps, the share pictures
 * written to DataDir and the server's user records. Settings entries set before Run change the
 * host's services for that run, and the invite and splash tests run several launches over the same
 * data directory. As the tests use it, HostRun.Screen(output, n) picks the n-th screen dump
 * counted from the end, and leaving out n means the last. CryptoRuleTests instead calls AESHelper,
 * MessageTemplate, AesStringContent and RSA directly in process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;
using QRCoder;
using StbImageSharp;
using Stubs.Servers;
using Xunit;

/// <summary>
/// The invite share and the inviter's credit, the ads, the interstitial after a long idle time, analytics and
/// ExampleTest's requests, played through the host.
/// </summary>
public class ShareAdTests
{
    [Fact]
    public void InvitePictureCarriesTheInviteLinkAsAQrCode()
    {
        using (var game = new HostRun())
        {
            // The invite panel's share button renders the invite picture, which the dump lists at
            // 540x960; its file is read back from DataDir below.
            string output = game.Run("tap mBtnInvite", "wait 1", "tap mBtnShare", "wait 1", "screen");
            Assert.Contains("Canvas/Share/mGOContent/finalImage [picture 540x960]", HostRun.Screen(output));
            // Greyscale loading leaves one byte per pixel, so pixel (px, py) sits at index py *
            // 540 + px.
            var image = ImageResult.FromMemory(File.ReadAllBytes(Path.Combine(game.DataDir, "wechat_share_1.png")), ColorComponents.Grey);
            Assert.Equal((540, 960), (image.Width, image.Height));
            // The 128 px code in the middle holds the download link with the player's uid: each module's centre is dark or light
            var modules = QRCodeGenerator.GenerateQrCode("https://download.example/app.html?10001", QRCodeGenerator.ECCLevel.M).ModuleMatrix;
            // Pixels per module: for a 37-module matrix, size is about 3.46, and module 0's centre
            // lands at 206 + (int)1.73 = 207.
            double size = 128.0 / modules.Count;
            for (int y = 0; y < modules.Count; y++)
                for (int x = 0; x < modules.Count; x++)
                {
                    // 206 and 416 are the corner of a 128 px square centred on the picture: (540 -
                    // 128) / 2 and (960 - 128) / 2. Sampling at module centres keeps the check
                    // away from the edges between modules.
                    int px = 206 + (int)((x + 0.5) * size), py = 416 + (int)((y + 0.5) * size);
                    // A dark module must read below 128 and a light one at or above it; a mismatch
                    // either way fails and names the module.
                    Assert.True(modules[y][x] == image.Data[py * 540 + px] < 128, "module " + x + "," + y);
                }
        }
    }

    [Fact]
    public void WithoutTheQrCodeServiceTheShareEndsWithNoPicture()
    {
        using (var game = new HostRun())
        {
            // The QR-code service points where nothing answers, so the picture can't be built; the
            // game must log its error, share nothing and throw nothing.
            game.Settings["QRCODE_SERVER_URL"] = "http://127.0.0.1:9/";
            string output = game.Run("tap mBtnInvite", "wait 1", "tap mBtnShare", "wait 1");
            Assert.Contains("[Error] 找不到分享的图片:", output);
            Assert.DoesNotContain("[wechat] share image", output);
            Assert.DoesNotContain("[Exception]", output);
        }
    }

    [Fact]
    public void APlayerInstalledFromAnInviteCreditsTheInviterOnceSignedIn()
    {
        using (var game = new HostRun())
        {
            game.Settings["WECHAT_ACCOUNT"] = "alice";
            // The first account's run creates user 10001 on the server, the uid that the later
            // runs credit.
            game.Run("tap mBtnInvite");
            // The invitee's own phone: no saved game, the same server
            File.Delete(Path.Combine(game.DataDir, "PlayerPrefs.json"));
            game.Settings["WECHAT_ACCOUNT"] = "bob";
            // The install now names 10001 as its inviter.
            game.Settings["INSTALL_INVITER"] = "10001";
            // Three launches in turn: the first never signs in, the second signs in through the
            // invite button, and the third comes after. The report must appear only in the second,
            // so the credit is sent once and not at every start.
            string unsigned = game.Run("wait 3");
            string signedIn = game.Run("tap mBtnInvite", "wait 3");
            string later = game.Run("wait 3");
            Assert.DoesNotContain("邀请人:", unsigned);
            Assert.Contains("邀请人:10001 上报结果:True", signedIn);
            Assert.DoesNotContain("邀请人:", later);
            var inviter = game.ServerUser("10001");
            // The new player becomes 10002; only the inviter's list and its ads2 count grow, by
            // one each.
            Assert.Equal(new[] { "10002" }, inviter["invited"].ToObject<string[]>());
            Assert.Equal(1, (int)inviter["ads2"]);
            Assert.Equal(0, (int)game.ServerUser("10002")["ads2"]);
        }
    }

    [Fact]
    public void SplashShowsFromTheSecondLaunch()
    {
        using (var game = new HostRun())
        {
            // The first launch shows no splash; the second, on the same saved data, does.
            Assert.DoesNotContain("[ad] show splash ad", game.Run("wait 1"));
            Assert.Contains("[ad] show splash ad YOUR_SPLASH_AD_SLOT_ID", game.Run("wait 1"));
        }
    }

    [Fact]
    public void AdTestPanelShowsAndClosesTheAdsAndShares()
    {
        using (var game = new HostRun())
        {
            // The steps are: load and show the interstitial, show the banner, dump, close the
            // banner, load and show the feed ad, tap the three share buttons, and dump again.
            string output = game.Run("tap btn_adTest", "tap mBtnLoadChaPing", "tap mBtnShowChaPing", "tap mBtnShowBannerAd", "screen",
                "tap mBtnCloseBannerAd", "tap mBtnLoadFadeAd", "tap mBtnShowFadeAd", "tap mBtnShareImg", "tap mBtnShareWeb",
                "tap mBtnShareText", "screen");
            Assert.Contains("[ad] show express interstitial ad YOUR_INSERT_BANNER_AD_SLOT_ID", output);
            Assert.Contains("[ad] show express banner ad YOUR_BANNER_AD_SLOT_ID", output);
            Assert.Contains("[ad] end express banner ad YOUR_BANNER_AD_SLOT_ID", output);
            Assert.Contains("[ad] show express feed ad YOUR_FEED_AD_SLOT_ID", output);
            // The first dump, with the banner up; each \\n here is a backslash-n pair as it stands
            // in the dump's text.
            Assert.Contains("\\nBanner广告状态:已加载\\n插屏广告状态:已加载\\n", HostRun.Text(HostRun.Screen(output, 2), "AdTest/mTextAdState"));
            // In the last dump the closed banner reads Null, the interstitial stays loaded, and
            // the feed ad's line ends the text.
            Assert.EndsWith("\\nBanner广告状态:Null\\n插屏广告状态:已加载\\n信息流广告状态:已加载", HostRun.Text(HostRun.Screen(output), "AdTest/mTextAdState"));
            // The share buttons: the panel's 500 px picture, a web page and a text
            var shared = ImageResult.FromMemory(File.ReadAllBytes(Path.Combine(game.DataDir, "wechat_share_1.png")), ColorComponents.Grey);
            // The image share writes to the same file name as the invite share, here a 500 px
            // square.
            Assert.Equal((500, 500), (shared.Width, shared.Height));
            Assert.Contains("[wechat] share web page, scene 0: '这个参数是标题' (这个参数是身体部分) http://www.baidu.com/", output);
            Assert.Contains("[wechat] share text, scene 0: '这个参数是标题'", output);
        }
    }

    [Fact]
    public void WithNoFillNoAdShowsAndNoVideoRewardIsGiven()
    {
        using (var game = new HostRun())
        {
            // With no fill, every ad request answers that there is nothing to show.
            game.Settings["AD_NO_FILL"] = "1";
            // Pack1 asks for a reward video; after its panel closes, the ad test's interstitial is
            // asked for too.
            string output = game.Run("tap LimitTip/btn_open", "tap Pack1", "wait 1", "screen", "tap LimitPack/btn_close",
                "tap btn_adTest", "tap mBtnShowChaPing", "wait 1", "screen");
            Assert.DoesNotContain("[ad] show", output);
            Assert.Contains("OnRewardError: no ad to show (no fill)", output);
            // The pack's video count stays at 0 because the failed video gives no credit.
            Assert.Equal("0/10", HostRun.Text(HostRun.Screen(output, 2), "Pack1/tx_conditionState"));
            Assert.Equal("激励视频广告状态:Null\\nBanner广告状态:Null\\n插屏广告状态:Null\\n信息流广告状态:Null", HostRun.Text(HostRun.Screen(output), "AdTest/mTextAdState"));
        }
    }

    // Checking starts at 10 s; 60 s without a touch shows one interstitial, a touch restarts the wait
    [Theory]
    [InlineData(new[] { "wait 75" }, 1)]
    [InlineData(new[] { "wait 40", "tap btn_adTest", "wait 35" }, 0)]
    public void InterstitialAfterALongIdleTime(string[] commands, int shown)
    {
        using (var game = new HostRun())
        {
            string output = game.Run(commands);
            // Splitting on a text gives one more piece than it has matches: one match gives two
            // pieces, and 2 - 1 = 1. In the second case the tap at 40 s restarts the wait, and the
            // 35 s after it stay under 60 s.
            Assert.Equal(shown, output.Split("长时间无操作 ShowExpressInterstitialAd").Length - 1);
            // The game's decision line and the host's ad line must agree, so each decision shows
            // exactly one ad.
            Assert.Equal(shown, output.Split("[ad] show express interstitial ad YOUR_INSERT_BANNER_AD_SLOT_ID").Length - 1);
        }
    }

    [Fact]
    public void AnalyticsStartsAndReportsTheHintEvent()
    {
        using (var game = new HostRun())
        {
            string output = game.Run("tap btn_enterQA", "tap QA/btn_watchVideo");
            Assert.Contains("[Log] Umeng start: appKey YOUR_UMENG_APP_KEY, channel umeng", output);
            // The game's own event line is followed directly by the analytics call for the same
            // event.
            Assert.Contains("[Log] UMengEvent : EliminateAsk\n[Log] Umeng event: EliminateAsk\n", output);
        }
    }

    // The service-time stand-in, noting what each request carried and how it answered
    class RecordingServiceTime : ServiceTimeServer
    {
        /// <summary>
        /// One entry per request: its content type, its AppData header and the status the base
        /// server answered with.
        /// </summary>
        public readonly List<(string type, string appData, int status)> Seen = new List<(string, string, int)>();

        protected override (int status, string type, byte[] body)? Handle(HttpListenerRequest request)
        {
            // The base server decides the answer; this class only records it.
            var reply = base.Handle(request);
            // The listener may call Handle off the test's thread, so adds go under a lock.
            lock (Seen)
                Seen.Add((request.ContentType, request.Headers["AppData"], reply.Value.status));
            return reply;
        }
    }

    [Fact]
    public void ExampleTestsEncryptedRequestIsAnsweredAndRead()
    {
        var server = new RecordingServiceTime();
        using (var game = new HostRun())
        {
            // Start returns the listener's base address, and the request path is appended to it.
            game.Settings["SERVICE_TIME_URL"] = server.Start() + "game/servicetime";
            string output;
            try
            {
                output = game.Run("wait 1");
            }
            finally
            {
                // Stopped in finally, so the listener closes even if Run throws.
                server.Stop();
            }
            // One second of play sends exactly one service-time request.
            var seen = Assert.Single(server.Seen);
            Assert.Equal("application/json; charset=utf-8", seen.type);
            Assert.Matches("^[a-zA-Z0-9]{10}$", seen.appData);
            // 200: the body was encrypted with the key of its AppData header
            Assert.Equal(200, seen.status);
            Assert.DoesNotContain("[Exception]", output);
        }
    }
}

/// <summary>
/// The request encryption that ExampleTest's service-time request rests on: AESHelper, MessageTemplate, AesStringContent, RSA.
/// </summary>
[Collection("InProcess")]
public class CryptoRuleTests : InProcessTest
{
    [Fact]
    public void AesRoundTripsWithTheKeyAndIvOfTheAppDataMd5()
    {
        // AfreshAesEncrypt picks a new ten-character AppData, and Encrypt and Decrypt use the key
        // derived from the latest one, so this call has to come first.
        string appData = AESHelper.AfreshAesEncrypt();
        Assert.Matches("^[a-zA-Z0-9]{10}$", appData);
        const string text = "{\"info\":\"红包 hello\"}";
        string cipher = AESHelper.Encrypt(text);
        Assert.Equal(text, AESHelper.Decrypt(cipher));
        // What the server does with the AppData header: lower-case MD5 hex, the first 16 the key, the last 16 the IV
        string hex = Convert.ToHexString(MD5.HashData(Encoding.ASCII.GetBytes(appData))).ToLowerInvariant();
        using (var aes = Aes.Create())
        {
            aes.Key = Encoding.UTF8.GetBytes(hex.Substring(0, 16));
            // The Base64 cipher decrypts in CBC mode, with the default PKCS7 padding, back to the
            // same UTF-8 text, Chinese characters included.
            Assert.Equal(text, Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(cipher), Encoding.UTF8.GetBytes(hex.Substring(16)))));
        }
        // Every request has a new key
        Assert.NotEqual(appData, AESHelper.AfreshAesEncrypt());
        // Under the new key the same text gives a different cipher.
        Assert.NotEqual(cipher, AESHelper.Encrypt(text));
    }

    [Fact]
    public void MessageDecryptReadsTheEnvelopeAndItsEncryptedData()
    {
        // A key must exist before Encrypt; both layers below use it.
        AESHelper.AfreshAesEncrypt();
        string data = AESHelper.Encrypt("{\"time\":1700000000000}");
        // The envelope is encrypted whole, and its data field holds a second ciphertext;
        // MessageDecrypt opens both, leaving status, msg and the inner plain text in Json.
        var message = MessageTemplate.MessageDecrypt<MessageTemplate>(AESHelper.Encrypt("{\"status\":200,\"data\":\"" + data + "\",\"msg\":\"ok\"}"));
        Assert.Equal(200, message.status);
        Assert.Equal("ok", message.msg);
        Assert.Equal("{\"time\":1700000000000}", message.Json);
    }

    [Fact]
    public void AesStringContentNamesJsonAndCarriesItsKeyHeader()
    {
        var content = new AesStringContent<testPost>(new testPost { info = "hello" });
        // Exactly these two headers, compared in ordinal order.
        Assert.Equal(new[] { "AppData", "Content-Type" }, content.Headers.Keys.OrderBy(k => k, StringComparer.Ordinal));
        Assert.Equal(AESHelper.appData, content.Headers["AppData"]);
        Assert.Equal("application/json; charset=utf-8", content.GetContentType());
        byte[] body = Read(content.ReadAsStream());
        // The reported length matches the bytes the stream gives.
        Assert.Equal(content.GetContentLength(), body.Length);
        Assert.Equal("{\"info\":\"hello\"}", AESHelper.Decrypt(Encoding.UTF8.GetString(body)));
        // Every read starts at the beginning
        Assert.Equal(body, Read(content.ReadAsStream()));
        // Without the header there is no content type
        content.Headers.Remove("Content-Type");
        Assert.Equal("", content.GetContentType());
        // A content that names no media type is JSON too
        Assert.Equal("application/json; charset=utf-8", new PlainContent(new testPost()).GetContentType());
    }

    /// <summary>
    /// A subclass that overrides nothing, so the test reads the base class's default content type.
    /// </summary>
    class PlainContent : HttpContent<testPost>
    {
        public PlainContent(testPost content) : base(content) { }
    }

    [Fact]
    public void RsaRoundTrip()
    {
        string cipher = RSA.RasEncrypt("123456");
        // An RSA cipher is as long as the key's modulus: 256 bytes for a 2048-bit key.
        Assert.Equal(256, Convert.FromBase64String(cipher).Length);
        Assert.Equal("123456", RSA.RsaDecrypt(cipher));
    }

    /// <summary>
    /// Copies the stream from its current position to its end and returns the bytes.
    /// </summary>
    static byte[] Read(Stream stream)
    {
        using (var copy = new MemoryStream())
        {
            stream.CopyTo(copy);
            return copy.ToArray();
        }
    }
}
