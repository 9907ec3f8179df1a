/*
 * Asks the update server for the latest release as a Unity coroutine, polling each pending task
 * with WaitUntil so the caller's frame loop is not blocked. A 200 response is parsed as JSON into
 * version, link and changelog, compared with the running app's version, and passed to the
 * callback. Failed requests, non-200 statuses and parse errors go to the error delegate instead.
 */
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Collections;
using UnityEngine;

namespace Brilemex
{
    public static class UpdateChecker
    {
        public static IEnumerator CheckForUpdates(System.Action<UpdateNotification> callback, System.Action<System.Exception> error)
        {
            using var task = new HttpRequestMessage(HttpMethod.Get, Hosts.Updates + "/");
            // Characters other than letters, digits and dots are stripped from the version, so
            // e.g. "1.2.0 (beta)" is sent as "1.2.0beta", keeping the product token valid.
            task.Headers.UserAgent.Add(new ProductInfoHeaderValue("Brilemex",
                Regex.Replace(Application.version, @"[^a-zA-Z0-9.]", "")));

            using var client = new HttpClient();
            var waiter = client.SendAsync(task);
            yield return new WaitUntil(() => waiter.IsCompleted);

            if (waiter.IsCompletedSuccessfully)
            {
                var response = waiter.Result;

                // The body is read before the status check so the non-200 error can include the
                // server's reply.
                var responseBodyTask = response.Content.ReadAsStringAsync();
                yield return new WaitUntil(() => responseBodyTask.IsCompleted);

                if ((int)response.StatusCode == 200)
                {
                    try
                    {
                        // Missing properties or wrong JSON types throw here and are reported
                        // through error; an exception raised inside callback also lands there,
                        // since that call sits in the same try.
                        var json = JsonDocument.Parse(responseBodyTask.Result);

                        // Parse the version field into an int[] and fetch changelog and link strings from the JsonDocument.
                        int[] data = (json.RootElement.GetProperty("version")).EnumerateArray().Select(v => v.GetInt32()).ToArray();
                        string link = json.RootElement.GetProperty("link").GetString();
                        string changelog = json.RootElement.GetProperty("changelog").GetString();

                        // Check if the application version is less than the release version
                        var app_version = VersionUtility.GetAppVersion();
                        // A null app version yields no update rather than an error.
                        bool has_update = app_version != null && VersionUtility.CompareVersions(app_version, data) < 0;

                        callback(new UpdateNotification(has_update, data, link, changelog));
                    }
                    catch (System.Exception e)
                    {
                        error(e);
                    }
                }
                else
                {
                    error(new System.Exception("Failed to communicate with the update server: " + responseBodyTask.Result));
                }
            }
            else
            {
                // Transport failures reach error as the task's exception, which wraps the
                // underlying one.
                error(waiter.Exception);
            }
        }

        public record UpdateNotification(bool HasUpdate, int[] Version, string Link, string Changelog);
    }
}
