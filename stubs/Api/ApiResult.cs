// Stand-in for the LanneVan server: the {Success, Status, StatusDesc, <Payload>} answer and the route helper.
using System;
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LanneVan.Api
{
    public class ApiResult
    {
        public JObject Body { get; } = new JObject();

        public static ApiResult Ok(string payloadName = null, object payload = null)
        {
            var res = new ApiResult();
            res.Body["Success"] = true;
            res.Body["Status"] = 0;
            res.Body["StatusDesc"] = "OK";
            if (payloadName != null)
                res.Body[payloadName] = payload == null ? JValue.CreateNull() : JToken.FromObject(payload, JsonSerializer.Create(ApiRoutes.JsonSettings));
            return res;
        }

        public static ApiResult Fail(string statusDesc, short status = 1)
        {
            var res = new ApiResult();
            res.Body["Success"] = false;
            res.Body["Status"] = status;
            res.Body["StatusDesc"] = statusDesc;
            return res;
        }
    }

    public static class ApiRoutes
    {
        public static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings() { NullValueHandling = NullValueHandling.Include };

        // Maps /api/{route} for POST (JSON body of TRequest) and GET (no body); the handler runs under the store's lock.
        public static void Map<TRequest>(WebApplication app, string route, Func<TRequest, Store, HttpContext, ApiResult> handler) where TRequest : class, new()
        {
            var mapped = app.Services.GetRequiredService<Store>().Routes;
            if (!mapped.Add(route.ToLowerInvariant()))
                throw new InvalidOperationException("The route /api/" + route + " is mapped twice.");
            app.MapMethods("/api/" + route, new[] { "GET", "POST" }, async (HttpContext context) =>
            {
                var store = context.RequestServices.GetRequiredService<Store>();
                string body;
                using (var reader = new StreamReader(context.Request.Body))
                    body = await reader.ReadToEndAsync();
                ApiResult result;
                try
                {
                    var request = string.IsNullOrWhiteSpace(body) ? null : JsonConvert.DeserializeObject<TRequest>(body, JsonSettings);
                    lock (store.Sync)
                        result = handler(request ?? new TRequest(), store, context);
                }
                catch (JsonException ex)
                {
                    result = ApiResult.Fail("BadRequest: " + ex.Message, 400);
                }
                context.Response.ContentType = "application/json; charset=utf-8";
                await context.Response.WriteAsync(result.Body.ToString(Formatting.None));
            });
        }

        public static void Map(WebApplication app, string route, Func<Store, HttpContext, ApiResult> handler) =>
            Map<JObject>(app, route, (request, store, context) => handler(store, context));
    }
}
