// Stand-in for BestHTTP: requests go out through System.Net.Http.HttpClient; callbacks run on the engine stand-in's frame loop.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public enum HTTPMethods
    {
        Get,
        Post
    }

    public enum HTTPRequestStates
    {
        Initial,
        Processing,
        Finished,
        Error,
        Aborted,
        ConnectionTimedOut,
        TimedOut
    }

    public class HTTPResponse
    {
        internal int StatusCode;
        public string DataAsText { get; internal set; }

        public bool IsSuccess
        {
            // Only a 2xx status counts as success here, whereas BestHTTP also counts a 304 Not
            // Modified reply as success.
            get { return StatusCode >= 200 && StatusCode < 300; }
        }
    }

    public class HTTPRequest
    {
        private static readonly HttpClient client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
        private static readonly ConcurrentQueue<(HTTPRequest request, HTTPRequestStates state, HTTPResponse response, int generation)> answered = new ConcurrentQueue<(HTTPRequest, HTTPRequestStates, HTTPResponse, int)>();
        private static int generation;
        private readonly Uri uri;
        private readonly OnRequestFinishedDelegate callback;
        private readonly List<(string name, string value)> headers = new List<(string, string)>();

        public HTTPMethods MethodType;
        public byte[] RawData;
        /// <summary>
        /// This one limit runs from sending through reading the body, and running out of it reports
        /// TimedOut; there is no ConnectTimeout here, so ConnectionTimedOut, which BestHTTP reports
        /// when connecting takes too long, never occurs.
        /// </summary>
        public TimeSpan Timeout = TimeSpan.FromSeconds(60);
        public bool DisableCache;
        public HTTPRequestStates State { get; private set; }

        // Host: requests sent whose callback has not run yet.
        public static int InFlight { get; private set; }

        static HTTPRequest()
        {
            EngineLoop.BeforeUpdate += Deliver;
            EngineLoop.AfterReset += () =>
            {
                generation++;
                InFlight = 0;
            };
        }

        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback)
        {
            this.uri = uri;
            this.callback = callback;
        }

        public void AddHeader(string name, string value)
        {
            headers.Add((name, value));
        }

        public HTTPRequest Send()
        {
            InFlight++;
            State = HTTPRequestStates.Processing;
            HttpRequestMessage message = new HttpRequestMessage(MethodType == HTTPMethods.Post ? HttpMethod.Post : HttpMethod.Get, uri);
            if (RawData != null)
                message.Content = new ByteArrayContent(RawData);
            foreach ((string name, string value) in headers)
            {
                if (message.Content != null && name.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                    message.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(value);
                else
                    message.Headers.TryAddWithoutValidation(name, value);
            }
            if (DisableCache)
                message.Headers.CacheControl = new CacheControlHeaderValue { NoCache = true };
            int sentIn = generation;
            _ = Task.Run(async () =>
            {
                HTTPResponse response = null;
                HTTPRequestStates state;
                using (CancellationTokenSource timeout = new CancellationTokenSource(Timeout))
                {
                    try
                    {
                        HttpResponseMessage reply = await client.SendAsync(message, timeout.Token);
                        response = new HTTPResponse { StatusCode = (int)reply.StatusCode, DataAsText = await reply.Content.ReadAsStringAsync(timeout.Token) };
                        state = HTTPRequestStates.Finished;
                    }
                    catch (OperationCanceledException)
                    {
                        state = HTTPRequestStates.TimedOut;
                    }
                    catch (Exception)
                    {
                        state = HTTPRequestStates.Error;
                    }
                }
                answered.Enqueue((this, state, response, sentIn));
            });
            return this;
        }

        private static void Deliver()
        {
            while (answered.TryDequeue(out var done))
            {
                if (done.generation != generation)
                    continue;
                InFlight--;
                done.request.State = done.state;
                try
                {
                    done.request.callback?.Invoke(done.request, done.response);
                }
                catch (Exception e)
                {
                    EngineLoop.LogException(e);
                }
            }
        }
    }
}
