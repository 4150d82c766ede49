// Stands in for the outside time addresses of TimerCenter and ExampleTest: the body's last ':'-separated field
// holds the current Unix time in milliseconds.
using System;
using System.Net;

namespace Stubs.Servers
{
    public class TimeServer : StubHttpServer
    {
        /// <summary>The moment it answers: the current one.</summary>
        public Func<DateTimeOffset> Now = () => DateTimeOffset.UtcNow;

        protected override (int status, string type, byte[] body)? Handle(HttpListenerRequest request)
        {
            return Text(200, "application/json", "{\"data\":{\"t\":\"" + Now().ToUnixTimeMilliseconds() + "\"}}");
        }
    }
}
