/*
 * Tests of the MailMessage sending extensions against an in-process SMTP server from the
 * SmtpServer library. Each test instance takes a free loopback port, starts a server on it and
 * stops the server on Dispose. Store records the sender, recipient and raw data of every message
 * in a thread-safe queue. WaitFor polls that queue for asynchronous sends.
 */
using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Adviser.NetStd.Library.Extensions;
using Adviser.NetStd.Library.Factory;
using SmtpServer;
using SmtpServer.Mail;
using SmtpServer.Protocol;
using SmtpServer.Storage;
using Xunit;

namespace Adviser.NetStd.Library.Tests
{
    [Collection("Static state")]
    public class MailTests : IDisposable
    {
        readonly ConcurrentQueue<(string From, string To, string Data)> received = new();
        readonly CancellationTokenSource stop = new();
        readonly int port;

        public MailTests()
        {
            // Port 0 lets the operating system choose a free port, and the listener is stopped at
            // once so the SMTP server can bind to it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var options = new SmtpServerOptionsBuilder().ServerName("localhost")
                .Endpoint(e => e.Endpoint(new IPEndPoint(IPAddress.Loopback, port))).Build();
            var services = new SmtpServer.ComponentModel.ServiceProvider();
            services.Add(new Store(received));
            // Not awaited: the server keeps running in the background until the token is
            // cancelled.
            _ = new SmtpServer.SmtpServer(options, services).StartAsync(stop.Token);
        }

        public void Dispose() => stop.Cancel();

        (string From, string To, string Data)[] WaitFor(int count)
        {
            // Polls at most 100 times, 100 ms apart, so it gives up after about ten seconds and
            // returns whatever arrived; the asserts then fail instead of hanging.
            for (var i = 0; i < 100 && received.Count < count; i++)
                Thread.Sleep(100);
            return received.ToArray();
        }

        class Store(ConcurrentQueue<(string From, string To, string Data)> received) : MessageStore
        {
            public override Task<SmtpResponse> SaveAsync(ISessionContext context, IMessageTransaction transaction, ReadOnlySequence<byte> buffer, CancellationToken cancellationToken)
            {
                // Single() expects exactly one recipient per message.
                received.Enqueue((transaction.From.AsAddress(), transaction.To.Single().AsAddress(), Encoding.UTF8.GetString(buffer.ToArray())));
                return Task.FromResult(SmtpResponse.Ok);
            }
        }

        [Fact]
        public void SendsWithTheConfigurationDefaults()
        {
            var config = AdviserConfigurationFactory.GetAdviserConfig();
            config.SmtpServer = "127.0.0.1";
            config.SmtpPort = port;
            config.SmtpUser = string.Empty;
            AdviserConfigurationFactory.SaveAdviserConfig(config);

            var message = new MailMessage { Subject = "Hello", Body = "Bonjour" };
            message.ToUTF8Encoding();
            Assert.Equal(Encoding.UTF8, message.BodyEncoding);
            Assert.Equal(Encoding.UTF8, message.SubjectEncoding);
            message.Send();

            // Send is synchronous, so the message is already stored when Assert.Single checks.
            var sent = Assert.Single(received);
            Assert.Equal(config.DefaultMailMessageFrom, sent.From);
            Assert.Equal(config.DefaultMailMessageTo, sent.To);
            Assert.Contains("charset=utf-8", sent.Data);

            new MailMessage { Subject = "Later" }.SendAsync();
            // SendAsync returns before delivery, so the test waits for the second message.
            Assert.Contains("Later", WaitFor(2).Last().Data);
        }

        [Fact]
        public void SendsWithTheGivenSettings()
        {
            new MailMessage { Subject = "Given" }.Send("from@example.org", "to@example.org", "127.0.0.1", "", "", port);
            new MailMessage("me@example.org", "you@example.org", "Given async", "body")
                .SendAsync("from@example.org", "to@example.org", "127.0.0.1", "", "", port);

            var messages = WaitFor(2);
            Assert.Equal(("from@example.org", "to@example.org"), (messages[0].From, messages[0].To));
            // The synchronous send finishes before the asynchronous one starts, so it is first.
            // The given addresses fill a message that has none, while the second message keeps its
            // own sender and recipient.
            Assert.Equal(("me@example.org", "you@example.org"), (messages[1].From, messages[1].To));
        }
    }
}
