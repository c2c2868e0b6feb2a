/*
 * Starts a local ASP.NET Core app with fixed replies and points HttpClient's default proxy at it,
 * so WebService calls to Constants.ip reach these routes. IAsyncLifetime starts it before each
 * test and stops it afterwards. The tests check how GetContentApi and PostContentApi turn each
 * reply into a string or null, and which results IsErrorContent treats as errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using CaldeNo.Data;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Xunit;

namespace CaldeNo.Tests
{
    public class WebServiceTests : IAsyncLifetime
    {
        WebApplication replies;

        public async Task InitializeAsync()
        {
            // Port 0 lets the system pick a free port, which Urls reports after start.
            replies = WebApplication.Create(new[] { "--urls", "http://127.0.0.1:0" });
            replies.MapGet("/json", () => Results.Text("{\"a\":1}", "application/json"));
            replies.MapGet("/html", () => Results.Text("<p>a</p>", "text/html"));
            replies.MapGet("/error", () => Results.Text("{}", "application/json", statusCode: 500));
            replies.MapGet("/empty", () => Results.Text("", "application/json"));
            replies.MapGet("/slow", async () => { await Task.Delay(3000); return Results.Text("{}", "application/json"); });
            replies.MapPost("/yes", () => Results.Text("{\"data\":{\"Success\":true}}", "application/json"));
            replies.MapPost("/no", () => Results.Text("{\"data\":{\"Success\":false}}", "application/json"));
            replies.MapPost("/error", () => Results.Text("{}", "application/json", statusCode: 500));
            await replies.StartAsync();
            // Every request through the proxy lands on this app, whatever host it names.
            HttpClient.DefaultProxy = new WebProxy(replies.Urls.First());
            Plugins.PhoneSeam.Network = "wifi";
        }

        public async Task DisposeAsync() => await replies.StopAsync();

        static Task<string> Get(string path, int timeout = 0, bool onlyContent = false) =>
            WebService.GetContentApi(Constants.ip + path, timeout, onlyContent);

        [Fact]
        public async Task A_get_gives_the_json_body_and_marks_every_other_reply_as_an_error()
        {
            Assert.Equal("{\"a\":1}", await Get("/json"));
            // A non-JSON reply gives null unless onlyContent is set, which returns the body as is.
            Assert.Null(await Get("/html"));
            Assert.Null(await Get("/error"));
            // An empty JSON body gives an empty string, not null.
            Assert.Equal("", await Get("/empty"));
            // The reply takes 3000 ms, so the short timeout gives the "taskCanceled" marker.
            Assert.Equal("taskCanceled", await Get("/slow", 1));
            Assert.Equal("<p>a</p>", await Get("/html", onlyContent: true));
            // With the phone's network set to none, the GET gives null.
            Plugins.PhoneSeam.Network = "none";
            Assert.Null(await Get("/json"));

            // Null, empty and "taskCanceled" all count as errors.
            Assert.All(new[] { null, "", "taskCanceled" }, content => Assert.True(WebService.IsErrorContent(content)));
            Assert.False(WebService.IsErrorContent("{\"a\":1}"));
        }

        [Fact]
        public async Task A_post_is_true_only_when_the_server_reports_success()
        {
            Task<string> Post(string path) => new WebService().PostContentApi(Constants.ip + path,
                new FormUrlEncodedContent(new[] { new KeyValuePair<string, string>("deviceid", "d") }));

            // Success true gives "true", false gives an empty string and a 500 reply gives null.
            Assert.Equal("true", await Post("/yes"));
            Assert.Equal("", await Post("/no"));
            Assert.Null(await Post("/error"));
        }
    }
}
